namespace App.Injection.Kernels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using App.Binding;
    using App.Settings3;
    using Di.Configuration;
    using Services.Registry2;
    using Services.Resolution;
    using Syntax2;
    using TypeFormatting;

    /// <summary>
    /// The kernel. A request is answered by the bindings of its service that match it; when there
    /// are none, the IBindingResolver components are asked for bindings, which are kept as
    /// implicit ones. A request for one instance fails when no binding or more than one answers.
    /// </summary>
    public partial class BindingBuilder : IKernel
    {
        private readonly TypeBindings<Type, ServiceHolder> bindings = new TypeBindings<Type, ServiceHolder>();

        /// <summary>
        /// The instances of scoped bindings, by binding and scope (for a singleton, the kernel).
        /// </summary>
        private readonly Dictionary<Tuple<ServiceHolder, object>, object> scopedInstances = new Dictionary<Tuple<ServiceHolder, object>, object>();

        public BindingBuilder(IInjectionSettings settings, params InjectionModules.IPlugin[] modules)
        {
            Settings = settings;
            Components = new ComponentContainer { Kernel = this };
            foreach (InjectionModules.IPlugin module in modules)
            {
                module.OnLoad(this);
            }
        }

        public IInjectionSettings Settings { get; }

        public IBindingCollection Components { get; }

        public IBindingSyntax<T> Bind<T>()
        {
            return new BindingOptions<T>(this, AddBinding(new ResolutionChain(typeof(T))));
        }

        public IBindingSyntax<object> Bind(Type service)
        {
            return new BindingOptions<object>(this, AddBinding(new ResolutionChain(service)));
        }

        public ResolutionNode CreateRequest(Type service, Func<ISettingsStore, bool> constraint, IEnumerable<IMetadataAttribute> parameters, bool isOptional, bool isUnique)
        {
            return new Request(service, constraint, parameters, null, null, null, isOptional, isUnique);
        }

        public bool CanResolve(ResolutionNode request)
        {
            return CanResolve(request, false);
        }

        public bool CanResolve(ResolutionNode request, bool ignoreImplicitBindings)
        {
            // IsEnabled is the binding's implicit flag.
            return GetBindings(request).Any(binding => !(ignoreImplicitBindings && binding.IsEnabled))
                || (!ignoreImplicitBindings && GetMissingBindings(request).Count > 0);
        }

        public IEnumerable<object> Resolve(ResolutionNode request)
        {
            List<ServiceHolder> matching = GetBindings(request);
            if (matching.Count == 0)
            {
                foreach (ServiceHolder binding in GetMissingBindings(request))
                {
                    binding.IsEnabled = true;
                    AddBinding(binding);
                }

                matching = GetBindings(request);
            }

            if (matching.Count == 0)
            {
                if (request.IsOptional)
                {
                    return new object[0];
                }

                throw new InvalidOperationException("No binding of " + request.Service.TypeDisplayName() + " can be used.\nActivation path:\n" + request.FormatTree());
            }

            // Cached is the request's wish for a single instance; an explicit binding then wins
            // over implicit ones.
            if (request.Cached() && matching.Count > 1)
            {
                matching = matching.Where(binding => !binding.IsEnabled).ToList();
                if (matching.Count != 1)
                {
                    throw new InvalidOperationException("More than one binding of " + request.Service.TypeDisplayName() + " can be used.\nActivation path:\n" + request.FormatTree());
                }
            }

            return matching.Select(binding => new Context(this, request, binding).Resolve()).ToList();
        }

        private ServiceHolder AddBinding(ServiceHolder binding)
        {
            lock (bindings)
            {
                bindings.Add(binding.Service, binding);
            }

            return binding;
        }

        private List<ServiceHolder> GetBindings(ResolutionNode request)
        {
            lock (bindings)
            {
                return bindings[request.Service].Where(binding => binding.Matches(request) && request.Matches(binding)).ToList();
            }
        }

        /// <summary>
        /// The bindings of the first IBindingResolver component that has any for the request.
        /// </summary>
        private List<ServiceHolder> GetMissingBindings(ResolutionNode request)
        {
            foreach (IBindingResolver resolver in Components.GetAll<IBindingResolver>())
            {
                List<ServiceHolder> found = resolver.Resolve(bindings, request).ToList();
                if (found.Count > 0)
                {
                    return found;
                }
            }

            return new List<ServiceHolder>();
        }
    }
}
