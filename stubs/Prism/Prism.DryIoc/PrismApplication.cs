// Stand-in for Prism.DryIoc: PrismApplication with a small container that keeps the registrations and
// creates classes through their widest public constructor, resolving each parameter in turn.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected override IContainerExtension CreateContainerExtension() => new ReflectionContainer();
    }

    /// <summary>
    /// Registered instances, singletons and named types; a class registered under no name is created
    /// anew on each request.
    /// </summary>
    public sealed class ReflectionContainer : IContainerExtension
    {
        private readonly Dictionary<(Type, string), Func<object>> factories = new();

        public IContainerRegistry RegisterInstance(Type type, object instance) => Set(type, null, () => instance);

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            var instance = new Lazy<object>(() => Create(to));
            return Set(from, null, () => instance.Value);
        }

        public IContainerRegistry Register(Type from, Type to, string name) => Set(from, name, () => Create(to));

        public object Resolve(Type type) => Resolve(type, null);

        public object Resolve(Type type, string name)
        {
            Func<object> factory;
            lock (factories)
                factories.TryGetValue((type, name), out factory);
            if (factory != null)
                return factory();
            if (name == null && type.IsClass && !type.IsAbstract)
                return Create(type);
            throw new InvalidOperationException($"Nothing is registered for {type}{(name == null ? "" : " named " + name)}.");
        }

        private ReflectionContainer Set(Type type, string name, Func<object> factory)
        {
            lock (factories)
                factories[(type, name)] = factory;
            return this;
        }

        private object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                              ?? throw new InvalidOperationException($"{type} has no public constructor.");
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
