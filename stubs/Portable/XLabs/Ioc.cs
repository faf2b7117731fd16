// Stands in for XLabs.Ioc (the XLabs IoC container): the global Resolver and the SimpleContainer
// that MainActivity fills with the device, display, container and app object.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public interface IDependencyContainer
    {
    }

    public static class Resolver
    {
        private static IResolver _resolver;

        /// <summary>True once SetResolver was given a resolver; SetResolver(null) clears it.</summary>
        public static bool IsSet
        {
            get { return _resolver != null; }
        }

        public static void SetResolver(IResolver resolver)
        {
            _resolver = resolver;
        }

        /// <summary>Null when no resolver is set or the type is not registered.</summary>
        public static T Resolve<T>() where T : class
        {
            return _resolver == null ? null : _resolver.Resolve<T>();
        }
    }

    public class SimpleContainer : IDependencyContainer, IResolver
    {
        private readonly Dictionary<Type, Func<IResolver, object>> _factories = new Dictionary<Type, Func<IResolver, object>>();

        public void Register<T>(T instance) where T : class
        {
            _factories[typeof(T)] = resolver => instance;
        }

        /// <summary>The factory runs on every Resolve.</summary>
        public void Register<T>(Func<IResolver, T> factory) where T : class
        {
            _factories[typeof(T)] = factory;
        }

        public IResolver GetResolver()
        {
            return this;
        }

        public T Resolve<T>() where T : class
        {
            Func<IResolver, object> factory;
            return _factories.TryGetValue(typeof(T), out factory) ? (T)factory(this) : null;
        }
    }
}
