using System;
using Binding.Configuration;
using Hiding;
using Plugins.Kernel;
using Services.Container;
using Syntax;
using Syntax2;

/// <summary>
/// What Bind&lt;T&gt;() returns: the choice of what the service T is bound to.
/// </summary>
public interface IBindingSyntax<T> : IBindable, IBindingSyntax, IHideFromEditor, IKernelHolder
{
    /// <summary>
    /// Bound to a type whose instances are built through its constructor.
    /// </summary>
    BindingOptions<TImplementation> To<TImplementation>() where TImplementation : T;

    BindingOptions<object> To(Type implementation);

    BindingOptions<T> ToSelf();

    BindingOptions<TImplementation> ToMethod<TImplementation>(Func<IContext, TImplementation> method) where TImplementation : T;

    /// <summary>
    /// A constant is one instance, so the binding is in singleton scope.
    /// </summary>
    BindingOptions<TImplementation> ToConstant<TImplementation>(TImplementation value) where TImplementation : T;
}
