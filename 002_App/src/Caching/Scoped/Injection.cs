/*
 * Declares, without implementation, the contracts of an injection container, linked through their
 * parameter types. IDependencyResolver.CreateRequest builds a ResolutionNode, which its CanResolve
 * and Resolve overloads then take. IBindingRegistry adds and removes ServiceHolder entries, and
 * IBindingResolver.Resolve picks ServiceHolder entries out of a TypeBindings map keyed by Type.
 * IScopedCache.Remember, IActivationManager.Activate and IActivationManager.Deactivate each take
 * the same IContext and ActivationContext pair. The cache, binding resolver, planner and
 * activation manager all extend IConfigurable and IDisposable.
 */
namespace Caching.Scoped
{
    /// <summary>
    /// TryGet takes only the context, not the ActivationContext that Remember also receives, and
    /// returns object, so callers must cast the result. Clear has two overloads, one taking a scope
    /// object and one taking nothing.
    /// </summary>
    public interface IScopedCache : global::Configuration3.IConfigurable, System.IDisposable, global::Maintenance.Contracts.IPrunable
    {
        int Count { get; }
        void Remember(global::Services.Container.IContext context, global::ActivationContext activationContext);
        object TryGet(global::Services.Container.IContext context);
        bool Release(object instance);
        void Clear(object scope);
        void Clear();
    }
}

namespace Di.Bindings
{
    /// <summary>
    /// Bind and Rebind come in matching overloads for one to four generic service types and for a
    /// params Type array. The four-type forms return IBindingTarget rather than a syntax type.
    /// </summary>
    public interface IBindingRegistry : global::Hiding.IHideFromEditor
    {
        global::IBindingSyntax<T> Bind<T>();
        global::TypedBindings.IBindingSyntax2<T1, T2> Bind<T1, T2>();
        global::Bindings.IBindingSyntax3<T1, T2, T3> Bind<T1, T2, T3>();
        global::App.Injection.Targets.IBindingTarget<T1, T2, T3, T4> Bind<T1, T2, T3, T4>();
        global::IBindingSyntax<object> Bind(params System.Type[] services);
        void Unbind<T>();
        void Unbind(System.Type service);
        global::IBindingSyntax<T1> Rebind<T1>();
        global::TypedBindings.IBindingSyntax2<T1, T2> Rebind<T1, T2>();
        global::Bindings.IBindingSyntax3<T1, T2, T3> Rebind<T1, T2, T3>();
        global::App.Injection.Targets.IBindingTarget<T1, T2, T3, T4> Rebind<T1, T2, T3, T4>();
        global::IBindingSyntax<object> Rebind(params System.Type[] services);
        void AddBinding(global::Di.Configuration.ServiceHolder binding);
        void RemoveBinding(global::Di.Configuration.ServiceHolder binding);
    }
}

namespace Di.Locators
{
    public interface TypeDescriptor2
    {
        global::TypeEntry Locate(System.Type type);
    }
}

namespace Di.Resolution
{
    public interface IDependencyResolver : global::Hiding.IHideFromEditor
    {
        bool CanResolve(global::Services.Resolution.ResolutionNode request);
        /// <summary>
        /// Adds an ignoreImplicitBindings flag to the one-argument signature.
        /// </summary>
        bool CanResolve(global::Services.Resolution.ResolutionNode request, bool ignoreImplicitBindings);
        /// <summary>
        /// Returns a sequence rather than one object, so a single request can yield any number of
        /// instances.
        /// </summary>
        System.Collections.Generic.IEnumerable<object> Resolve(global::Services.Resolution.ResolutionNode request);
        global::Services.Resolution.ResolutionNode CreateRequest(System.Type service, System.Func<global::App.Settings3.ISettingsStore, bool> constraint, System.Collections.Generic.IEnumerable<global::IMetadataAttribute> parameters, bool isOptional, bool isUnique);
    }
}

namespace Di.Configuration
{
    public interface ServiceHolder : global::Data.Binding.TraceSource
    {
        global::Data.Binding.TraceSource BindingConfiguration { get; }
        System.Type Service { get; }
    }
}

namespace Di.BindingResolution
{
    public interface IBindingResolver : global::Configuration3.IConfigurable, System.IDisposable
    {
        System.Collections.Generic.IEnumerable<global::Di.Configuration.ServiceHolder> Resolve(global::TypeBindings<System.Type, global::Di.Configuration.ServiceHolder> bindings, System.Type service);
    }
}

namespace Di.Planning
{
    public interface IBuildPlanner : global::Configuration3.IConfigurable, System.IDisposable
    {
        /// <summary>
        /// Exposed as a mutable IList, so callers can add, remove or reorder the ICommandHandler
        /// entries after construction.
        /// </summary>
        System.Collections.Generic.IList<global::Commands3.ICommandHandler> Strategies { get; }
        global::Directives.IDirectiveCollection GetPlan(System.Type type);
    }
}

namespace Di.Activation
{
    public interface IActivationManager : global::Configuration3.IConfigurable, System.IDisposable
    {
        System.Collections.Generic.IList<global::IPlugin> Strategies { get; }
        void Activate(global::Services.Container.IContext context, global::ActivationContext reference);
        void Deactivate(global::Services.Container.IContext context, global::ActivationContext reference);
    }
}
