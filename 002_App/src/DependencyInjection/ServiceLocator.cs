namespace DependencyInjection
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Services built from an owner on request: each registered factory turns the owner into a
    /// service of its type when that type is asked for, so the service reflects the owner's state
    /// at that moment. An unregistered type gives null.
    /// </summary>
    public class ServiceLocator<T> : IServiceProvider
    {
        private readonly T owner;
        private readonly Dictionary<Type, Func<T, object>> factories = new Dictionary<Type, Func<T, object>>();

        public ServiceLocator(T owner)
        {
            this.owner = owner;
        }

        public void RegisterFactory<TService>(Func<T, TService> factory)
        {
            factories[typeof(TService)] = presenter => factory(presenter);
        }

        public object GetService(Type serviceType)
        {
            Func<T, object> factory;
            return factories.TryGetValue(serviceType, out factory) ? factory(owner) : null;
        }
    }
}
