// Stand-in for Prism.Wpf's application start: the container, the region manager and the event
// aggregator, the application's registrations, the module catalogue, the shell, then each module's
// registrations and initialisation, and last OnInitialized, which shows the shell.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        private IContainerExtension container;

        public IContainerProvider Container => container;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Initialize();
            OnInitialized();
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected virtual void OnInitialized() => MainWindow?.Show();

        private void Initialize()
        {
            container = CreateContainerExtension();
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.RegisterInstance(typeof(IContainerRegistry), container);
            container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            container.RegisterSingleton(typeof(IRegionManager), typeof(RegionManager));
            ViewModelLocator.ViewModelFactory = container.Resolve;
            // Created now, so that the regions named in the shell's XAML join it.
            container.Resolve(typeof(IRegionManager));

            var moduleCatalog = CreateModuleCatalog();
            container.RegisterInstance(typeof(IModuleCatalog), moduleCatalog);
            RegisterTypes(container);
            ConfigureModuleCatalog(moduleCatalog);

            var shell = CreateShell();
            if (shell != null)
            {
                ViewModelLocator.AutoWireIfUnset(shell);
                MainWindow = shell;
            }

            moduleCatalog.Initialize();
            foreach (var moduleType in moduleCatalog.Modules.ToList())
            {
                var module = (IModule)container.Resolve(moduleType);
                module.RegisterTypes(container);
                module.OnInitialized(container);
            }
        }
    }
}

namespace Prism.Ioc
{
    public static class ContainerRegistryNavigationExtensions
    {
        /// <summary>Registers the view for region navigation under its type name.</summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry) =>
            containerRegistry.Register(typeof(object), typeof(TView), typeof(TView).Name);
    }
}

namespace Prism.Modularity
{
    /// <summary>
    /// Adds the modules found in the assemblies of a folder to those added in code.
    /// </summary>
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        public string ModulePath { get; set; }

        public override void Initialize()
        {
            var prism = typeof(IModule).Assembly.GetName().Name;
            foreach (var file in Directory.EnumerateFiles(ModulePath, "*.dll").OrderBy(f => f))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue; // a native library
                }

                if (assembly.GetReferencedAssemblies().All(a => a.Name != prism))
                    continue;
                foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IModule).IsAssignableFrom(t)))
                    AddModule(type);
            }
        }
    }
}
