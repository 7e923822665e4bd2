namespace App.Injection.Kernels
{
    using System;
    using Di.Resolution;
    using Services.Registry2;

    /// <summary>
    /// The container: the bindings made through Bind, the components the kernel works with, and
    /// the resolution of requests (Get and GetAll in App.Injection.Resolution.ResolutionExtensions).
    /// </summary>
    public interface IKernel : IDependencyResolver
    {
        IInjectionSettings Settings { get; }

        IBindingCollection Components { get; }

        IBindingSyntax<T> Bind<T>();

        IBindingSyntax<object> Bind(Type service);
    }
}
