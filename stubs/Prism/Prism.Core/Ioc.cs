// Stand-in for Prism.Core's container abstraction: what the application and its modules register,
// and how they ask for instances.
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>Every request for type gets this instance.</summary>
        IContainerRegistry RegisterInstance(Type type, object instance);

        /// <summary>Requests for from get one instance of to, created on the first request.</summary>
        IContainerRegistry RegisterSingleton(Type from, Type to);

        /// <summary>Requests for from under name get a new instance of to each time.</summary>
        IContainerRegistry Register(Type from, Type to, string name);
    }

    public interface IContainerProvider
    {
        /// <summary>
        /// The registered instance or type; an unregistered class is created with its dependencies.
        /// </summary>
        object Resolve(Type type);

        object Resolve(Type type, string name);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    public static class ContainerExtensions
    {
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom =>
            containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static T Resolve<T>(this IContainerProvider containerProvider) => (T)containerProvider.Resolve(typeof(T));
    }
}
