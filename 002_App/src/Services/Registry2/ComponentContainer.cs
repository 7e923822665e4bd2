namespace Services.Registry2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using App.Injection.Kernels;
    using Configuration3;

    /// <summary>
    /// The kernel's components by contract. A component added with Add is made once, at its first
    /// request, and disposed when it is removed; one added with AddTransient is made anew for
    /// every request. Each gets the kernel's settings.
    /// </summary>
    public class ComponentContainer : IBindingCollection
    {
        private readonly Dictionary<Type, List<Type>> implementations = new Dictionary<Type, List<Type>>();
        private readonly HashSet<Type> transients = new HashSet<Type>();
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public IKernel Kernel { get; set; }

        public void Add<TComponent, TImplementation>() where TComponent : IConfigurable where TImplementation : TComponent, IConfigurable
        {
            List<Type> types;
            if (!implementations.TryGetValue(typeof(TComponent), out types))
            {
                types = new List<Type>();
                implementations.Add(typeof(TComponent), types);
            }

            // Adding the same implementation twice lists it twice. GetAll then returns its one
            // cached instance twice.
            types.Add(typeof(TImplementation));
        }

        public void AddTransient<TComponent, TImplementation>() where TComponent : IConfigurable where TImplementation : TComponent, IConfigurable
        {
            Add<TComponent, TImplementation>();
            // Transience belongs to the implementation type, so it holds under every contract that
            // lists it. An instance already cached is still returned.
            transients.Add(typeof(TImplementation));
        }

        public void RemoveAll<T>() where T : IConfigurable
        {
            RemoveAll(typeof(T));
        }

        public void RemoveAll(Type type)
        {
            List<Type> types;
            if (!implementations.TryGetValue(type, out types))
            {
                return;
            }

            foreach (Type implementation in types)
            {
                object instance;
                // Every cached instance must implement IDisposable, or this cast throws. Transient
                // instances are never cached, so they are not disposed here.
                if (instances.TryGetValue(implementation, out instance))
                {
                    ((IDisposable)instance).Dispose();
                    instances.Remove(implementation);
                }
            }

            // The transient mark of the removed implementations stays in place.
            implementations.Remove(type);
        }

        public T Get<T>() where T : IConfigurable
        {
            return (T)Get(typeof(T));
        }

        public IEnumerable<T> GetAll<T>() where T : IConfigurable
        {
            return GetAll(typeof(T)).Cast<T>();
        }

        public object Get(Type type)
        {
            // GetAll creates every non-transient implementation under the contract, so Get
            // instantiates them all and returns the one added first.
            object component = GetAll(type).FirstOrDefault();
            if (component == null)
            {
                throw new InvalidOperationException("No component of " + type.FullName + " is added.");
            }

            return component;
        }

        public IEnumerable<object> GetAll(Type type)
        {
            List<Type> types;
            // ToList creates the instances now, not lazily. An unknown contract gives an empty
            // list, not null.
            return implementations.TryGetValue(type, out types) ? types.Select(GetInstance).ToList() : new List<object>();
        }

        public void Dispose()
        {
            foreach (object instance in instances.Values)
            {
                ((IDisposable)instance).Dispose();
            }

            // transients is not cleared.
            instances.Clear();
            implementations.Clear();
        }

        private object GetInstance(Type implementation)
        {
            object instance;
            if (instances.TryGetValue(implementation, out instance))
            {
                return instance;
            }

            // The implementation needs a public parameterless constructor, and Kernel must be set
            // before the first request.
            IConfigurable component = (IConfigurable)Activator.CreateInstance(implementation);
            component.Settings = Kernel.Settings;
            if (!transients.Contains(implementation))
            {
                instances.Add(implementation, component);
            }

            return component;
        }
    }
}
