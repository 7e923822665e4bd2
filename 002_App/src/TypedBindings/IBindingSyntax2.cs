/*
 * Two-type form of the fluent binding step, where each overload returns BindingOptions. Generic
 * overloads require TImplementation to be both T1 and T2, checked at compile time; the order of T1
 * and T2 in the constraints varies but changes nothing. Overloads taking a Type or a TypeInfo
 * provider get no such check and return BindingOptions<object>.
 */
namespace TypedBindings
{
    using System;
    using System.Linq.Expressions;
    using App.Injection.Resolution;
    using Binding.Configuration;
    using Hiding;
    using Plugins.Kernel;
    using Services.Container;
    using Syntax;
    using Syntax2;
    using TypeProviders;

    public interface IBindingSyntax2<T1, T2> : IBindable, IBindingSyntax, IHideFromEditor, IKernelHolder
    {
        BindingOptions<TImplementation> To<TImplementation>() where TImplementation : T2, T1;

        BindingOptions<object> To(Type implementation);

        BindingOptions<object> ToProvider<TProvider>() where TProvider : TypeInfo;

        BindingOptions<TImplementation> ToProvider<TProvider, TImplementation>() where TProvider : Provider<TImplementation> where TImplementation : T2, T1;

        BindingOptions<object> ToProvider(Type providerType);

        BindingOptions<TImplementation> ToProvider<TImplementation>(Provider<TImplementation> provider) where TImplementation : T1, T2;

        BindingOptions<TImplementation> ToMethod<TImplementation>(Func<IContext, TImplementation> method) where TImplementation : T1, T2;

        BindingOptions<TImplementation> ToConstant<TImplementation>(TImplementation value) where TImplementation : T2, T1;

        /// <summary>
        /// Receives an Expression tree rather than a compiled delegate, so the lambda's structure
        /// can be inspected.
        /// </summary>
        BindingOptions<TImplementation> ToConstructor<TImplementation>(Expression<Func<IResolver, TImplementation>> newExpression) where TImplementation : T1, T2;
    }
}
