// Stand-in for Prism.Core's modules: a module registers its types and is initialised once at start,
// in the order the catalogue lists it.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        IEnumerable<Type> Modules { get; }

        IModuleCatalog AddModule(Type moduleType);

        /// <summary>Completes the list before the modules are initialised.</summary>
        void Initialize();
    }

    /// <summary>
    /// Module types in the order they were added; a type added twice is listed once.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> _modules = new();

        public IEnumerable<Type> Modules => _modules;

        public IModuleCatalog AddModule(Type moduleType)
        {
            if (!typeof(IModule).IsAssignableFrom(moduleType))
                throw new ArgumentException($"{moduleType} is no {nameof(IModule)}.", nameof(moduleType));
            if (!_modules.Contains(moduleType))
                _modules.Add(moduleType);
            return this;
        }

        public virtual void Initialize()
        {
        }
    }

    public static class ModuleCatalogExtensions
    {
        public static IModuleCatalog AddModule<T>(this IModuleCatalog moduleCatalog) where T : IModule =>
            moduleCatalog.AddModule(typeof(T));
    }
}
