using System.Collections.ObjectModel;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using LANRITRO.SoftwareDesign.Infrastructure.Container;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Extensions;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using LANRITRO.SoftwareDesign.Infrastructure.Settings;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>Service which provides navigation methods for the <see cref="Frame"/>.</summary>
    public class NavigationService : BindableBase
    {
        /// <summary>Gets the service provicer to provide the views with the viewmodel properly.</summary>
        protected IServiceProvider ServiceProvicer => ((IApplication)System.Windows.Application.Current).ServiceProvider;

        /// <summary>Initializes a new instance of the <see cref="NavigationService"/> class.</summary>
        /// <param name="serviceCollection">The service collection.</param>
        public NavigationService(IServiceCollection serviceCollection)
        {
            _serviceCollection = serviceCollection;
            ViewDefinitions = new ReadOnlyObservableCollection<ViewDefinition>(_viewDefinitions);
        }

        /// <summary>Gets callback when the navigation processs has been finished.</summary>
        public event EventHandler? Navigated;

        /// <summary>Gets a readonly collection of definitions referring to all registered views.</summary>
        /// <value>The view descriptions.</value>
        public ReadOnlyObservableCollection<ViewDefinition> ViewDefinitions { get; }

        /// <summary>Gets the current view definition.</summary>
        public ViewDefinition ViewDefinition 
        {
            get => _viewDefinition;
            private set
            {
                if (Equals(_viewDefinition, value))
                    return;

                _viewDefinition = value;
                OnPropertyChanged(nameof(ViewDefinition));
            }
        }

        /// <summary>Gets the frame which controls the content of the views we are navigating to.</summary>
        /// <param name="navigationFrame">The navigation frame.</param>
        public void SetupNavigationFrame(Frame navigationFrame)
        {
            // A second call is ignored, so the first frame stays attached and its handler is
            // registered only once.
            if (_navigationFrame != null)
                return;

            // Assign Navigationsframe and Navigated eventhandler
            _navigationFrame = navigationFrame;
            // The handler is attached before the first Navigate so that the first navigation also
            // updates ViewDefinition and the saved view.
            _navigationFrame.Navigated += FrameNavigated;

            // Restore last viewed view or take the first view.
            ViewDefinition = ViewDefinitions.FirstOrDefault(x => x.Type.FullName == UserSettings.Default.ViewTypeName) ?? ViewDefinitions.First();

            // Navigate to it
            Navigate(ViewDefinition.Type);
        }

        /// <summary>Navigates to the specified type if it is different from the current.</summary>
        /// <param name="viewType">Type of the view.</param>
        /// <returns></returns>
        public bool Navigate(Type viewType)
        {
            // Get the current view.
            var currentViewType = _navigationFrame.Content?.GetType();

            // When the current is the same as the navigating to view, we need to leave.
            if (currentViewType == viewType)
                return false;

            // Otherwise call the navigate for the frame with the specified view, but when we are using the serviceprovider specified in ViewDependency with the viewmodel as data context for the view.
            var view = ServiceProvicer.GetViewWithViewModel(viewType);
            // Views are registered as singletons, so returning to a view reuses the same instance,
            // while its view model is created again.
            return _navigationFrame.Navigate(view);
        }

        /// <summary>Registers the specified view.</summary>
        /// <param name="viewType">Type of the view.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="icon">The icon.</param>
        public void Register(Type viewType, string viewName, FontAwesomeEnum icon)
        {
            // Must run before the provider is built, because registration goes into the collection
            // used to build it.
            _serviceCollection.AddSingleton(viewType).AddTransient(viewType.GetViewModelType());

            // Registration order decides the fallback view, which is the first one registered.
            _viewDefinitions.Add(new ViewDefinition(viewType, viewName, icon));
        }

        /// <summary>Event methos which will call when the frame is finished with navigating.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Navigation.NavigationEventArgs" /> instance containing the event data.</param>
        private void FrameNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The navigated content must be a registered view; First throws when no definition has
            // the same type name.
            ViewDefinition = ViewDefinitions.First((viewDefinition) => viewDefinition.Type.FullName == e.Content.GetType().FullName);
            // Saves the type name so that SetupNavigationFrame restores this view on the next
            // start.
            UserSettings.Default.ViewTypeName = ViewDefinition.Type.FullName;
            Navigated?.Invoke(this, null!);
        }

        /// <summary>Field for holding the current view definition</summary>
        private ViewDefinition _viewDefinition;

        /// <summary>The service collection</summary>
        private readonly IServiceCollection _serviceCollection;

        /// <summary>The view descriptions</summary>
        private readonly ObservableCollection<ViewDefinition> _viewDefinitions = new();

        /// <summary>The navigation frame</summary>
        private Frame _navigationFrame;
    }

    /// <summary>Holds all informations about the view</summary>
    public class ViewDefinition
    {
        /// <summary>Initializes a new instance of the <see cref="ViewDefinition"/> class.</summary>
        /// <param name="type">Type of the view.</param>
        /// <param name="name">Name of the view.</param>
        /// <param name="icon">The icon.</param>
        public ViewDefinition(Type type, string name, FontAwesomeEnum icon)
        {
            Type = type;
            Name = name;
            Icon = icon;
        }

        /// <summary>Gets the type of the view.</summary>
        /// <value>The type.</value>
        public Type Type { get; }

        /// <summary>Gets the name of the view.</summary>
        /// <value>The name.</value>
        public string Name { get; }

        /// <summary>Gets the icon.</summary>
        /// <value>The icon.</value>
        public FontAwesomeEnum Icon { get; }
    }

    /// <summary>Extension class for extending the <see cref="NavigationService"/> with a fluent interface.</summary>
    public static class NavigationServiceExtensions
    {
        /// <summary>
        /// Registers the the specified Type as view.
        /// </summary>
        /// <typeparam name="ViewType">Type of the view.</typeparam>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="icon">The icon.</param>
        /// <returns>The same navigation service</returns>
        public static NavigationService Register<ViewType>(this NavigationService navigationService, string viewName, FontAwesomeEnum icon)
        {
            navigationService.Register(typeof(ViewType), viewName, icon);
            return navigationService;
        }
    }
}
