namespace Injection
{
    using System;
    using System.Collections.Generic;
    using App.Settings3;
    using Data.Binding;
    using Services.Container;
    using Services.Resolution;

    /// <summary>
    /// TraceSource names the same members otherwise (Matches alone is named alike).
    /// </summary>
    public partial class BindingConfiguration
    {
        /// <summary>
        /// Each member forwards to a class member under another name; reads and writes reach the
        /// same state.
        /// </summary>
        ISettingsStore TraceSource.Store => Metadata;

        FormatStep TraceSource.Descriptor { get => Target; set => Target = value; }

        bool TraceSource.IsEnabled { get => IsImplicit; set => IsImplicit = value; }

        /// <summary>
        /// No setter here, so this interface cannot change IsConditional.
        /// </summary>
        bool TraceSource.IsSealed => IsConditional;

        Func<ResolutionNode, bool> TraceSource.Filter { get => Condition; set => Condition = value; }

        Func<IContext, TypeInfo> TraceSource.Factory { get => ProviderCallback; set => ProviderCallback = value; }

        Func<IContext, object> TraceSource.Accessor { get => ScopeCallback; set => ScopeCallback = value; }

        ICollection<IMetadataAttribute> TraceSource.Members => Parameters;

        ICollection<Action<IContext, object>> TraceSource.BeforeHandlers => ActivationActions;

        ICollection<Action<IContext, object>> TraceSource.AfterHandlers => DeactivationActions;

        TypeInfo TraceSource.Resolve(IContext context) => GetProvider(context);

        object TraceSource.ReadValue(IContext context) => GetScope(context);
    }
}
