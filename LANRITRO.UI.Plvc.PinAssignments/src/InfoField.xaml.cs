/*
 * A user control showing a header and a collection of items, exposed as the dependency properties
 * InfoHeader and Data. The control is its own DataContext, so its XAML can bind directly to these
 * properties. Both change callbacks are empty, so updates reach the view only through bindings.
 * Init returns true for any argument.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;


namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaction logic for InfoField.xaml
    /// </summary>
    public partial class InfoField : UserControl
    {
        private static readonly Type thisType = typeof(InfoField);


        /// <summary>
        /// Until a value is assigned, the header shows the default string "Info".
        /// </summary>
        public static readonly DependencyProperty InfoHeaderProperty = DependencyProperty.Register(
            "InfoHeader",
            typeof(object),
            thisType,
            new PropertyMetadata("Info", OnInfoHeaderChanged)
        );
        public object InfoHeader
        {
            get { return GetValue(InfoHeaderProperty); }
            set { SetValue(InfoHeaderProperty, value); }
        }
        private static void OnInfoHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data",
            typeof(ObservableCollection<object>),
            thisType,
            new PropertyMetadata(OnDataChanged)
        );
        public ObservableCollection<object> Data
        {
            get { return (ObservableCollection<object>)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        public InfoField()
        {
            // Assigned before InitializeComponent so bindings in the XAML see InfoHeader and Data
            // immediately.
            this.DataContext = this;
            this.InitializeComponent();
        }
        /// <summary>
        /// The argument is not read, and the method returns true even for null.
        /// </summary>
        public bool Init(object o)
        {
            return (true);
        }
    }
}
