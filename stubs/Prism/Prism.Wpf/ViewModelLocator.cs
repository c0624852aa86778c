// Stand-in for Prism.Wpf's view-model wiring: a view gets the view model its name points to
// (Namespace.Views.FooView -> Namespace.ViewModels.FooViewModel, MainWindow -> MainWindowViewModel),
// created by the application's container.
using System;
using System.Windows;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool?), typeof(ViewModelLocator), new PropertyMetadata(null, OnAutoWireViewModelChanged));

        /// <summary>Creates the view models; the application hands in its container.</summary>
        internal static Func<Type, object> ViewModelFactory { get; set; } = Activator.CreateInstance;

        public static bool? GetAutoWireViewModel(DependencyObject view) => (bool?)view.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject view, bool? value) => view.SetValue(AutoWireViewModelProperty, value);

        /// <summary>
        /// Wires a view that a region or the application shows, unless it has a data context of its own
        /// or opted out with AutoWireViewModel="False".
        /// </summary>
        internal static void AutoWireIfUnset(object view)
        {
            if (view is FrameworkElement element && GetAutoWireViewModel(element) != false
                && element.ReadLocalValue(FrameworkElement.DataContextProperty) == DependencyProperty.UnsetValue)
                Wire(element);
        }

        private static void OnAutoWireViewModelChanged(DependencyObject view, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is true && view is FrameworkElement element)
                Wire(element);
        }

        private static void Wire(FrameworkElement view)
        {
            var viewType = view.GetType();
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var viewModelType = viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
            if (viewModelType != null)
                view.DataContext = ViewModelFactory(viewModelType);
        }
    }
}
