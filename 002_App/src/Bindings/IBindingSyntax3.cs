/*
 * Fluent binding step for three service types at once, where each overload returns BindingOptions
 * for further setup. Generic overloads require TImplementation to be T1, T2 and T3 together, so
 * the compiler rejects a class that lacks any of them. Overloads taking a Type skip that check and
 * yield BindingOptions<object>.
 */
namespace Bindings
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

    public interface IBindingSyntax3<T1, T2, T3> : IBindable, IBindingSyntax, IHideFromEditor, IKernelHolder
    {
        BindingOptions<TImplementation> To<TImplementation>() where TImplementation : T3, T1, T2;

        BindingOptions<object> To(Type implementation);

        BindingOptions<object> ToProvider<TProvider>() where TProvider : TypeInfo;

        BindingOptions<TImplementation> ToProvider<TProvider, TImplementation>() where TProvider : Provider<TImplementation> where TImplementation : T3, T1, T2;

        BindingOptions<object> ToProvider(Type providerType);

        BindingOptions<TImplementation> ToProvider<TImplementation>(Provider<TImplementation> provider) where TImplementation : T3, T1, T2;

        BindingOptions<TImplementation> ToMethod<TImplementation>(Func<IContext, TImplementation> method) where TImplementation : T3, T1, T2;

        BindingOptions<TImplementation> ToConstant<TImplementation>(TImplementation value) where TImplementation : T3, T1, T2;

        /// <summary>
        /// Receives the lambda as an Expression tree rather than a compiled delegate, so the
        /// receiver gets its structure, such as which constructor it calls.
        /// </summary>
        BindingOptions<TImplementation> ToConstructor<TImplementation>(Expression<Func<IResolver, TImplementation>> newExpression) where TImplementation : T1, T3, T2;
    }
}
