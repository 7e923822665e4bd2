namespace Syntax2
{
    using System;
    using App.Injection.Kernels;
    using Data.Binding;
    using Di.Configuration;
    using Injection;
    using Services.Container;
    using TypeProviders;

    /// <summary>
    /// Sets up one binding: what it is bound to (the IBindingSyntax members) and its scope.
    /// In the binding's configuration, Factory is the provider callback, Descriptor what the
    /// binding is bound to and Accessor the scope callback.
    /// </summary>
    public class BindingOptions<T> : IBindingSyntax<T>
    {
        private readonly ServiceHolder binding;

        public BindingOptions(IKernel kernel, ServiceHolder binding)
        {
            Kernel = kernel;
            this.binding = binding;
        }

        public IKernel Kernel { get; }

        public TraceSource BindingConfiguration => binding.BindingConfiguration;

        public BindingOptions<TImplementation> To<TImplementation>() where TImplementation : T
        {
            return BindTo<TImplementation>(typeof(TImplementation), FormatStep.Typed);
        }

        public BindingOptions<object> To(Type implementation)
        {
            return BindTo<object>(implementation, FormatStep.Typed);
        }

        public BindingOptions<T> ToSelf()
        {
            return BindTo<T>(binding.Service, FormatStep.Default);
        }

        public BindingOptions<TImplementation> ToMethod<TImplementation>(Func<IContext, TImplementation> method) where TImplementation : T
        {
            CallbackProvider<TImplementation> provider = new CallbackProvider<TImplementation>(method);
            binding.Factory = context => provider;
            binding.Descriptor = FormatStep.Unresolved;
            return new BindingOptions<TImplementation>(Kernel, binding);
        }

        public BindingOptions<TImplementation> ToConstant<TImplementation>(TImplementation value) where TImplementation : T
        {
            BindingOptions<TImplementation> options = ToMethod(context => value);
            binding.Descriptor = FormatStep.Recursive;
            return options.InSingletonScope();
        }

        /// <summary>
        /// One instance for the kernel's life, created at the first request.
        /// </summary>
        public BindingOptions<T> InSingletonScope()
        {
            binding.Accessor = StandardScopeCallbacks.Singleton;
            return this;
        }

        private BindingOptions<TImplementation> BindTo<TImplementation>(Type implementation, FormatStep target)
        {
            ConstructorProvider provider = new ConstructorProvider(implementation);
            binding.Factory = context => provider;
            binding.Descriptor = target;
            return new BindingOptions<TImplementation>(Kernel, binding);
        }
    }
}
