/*
 * Holds the settings of one binding and answers three questions from them: which provider to use,
 * which scope to use, and whether the binding applies to a request. The constructor runs the
 * runtime bootstrap first and then fills in defaults: a new metadata store, empty parameter and
 * action lists, and the Transient scope callback. GetProvider, GetScope and Matches each reject a
 * null argument before they call the stored delegate. Condition, Target and ProviderCallback start
 * as null and must be set by the caller.
 */
using System;
using System.Collections.Generic;
using Data.Binding;
using Services.Container;
using Services.Resolution;
using IBindingMetadata = App.Settings3.ISettingsStore;
using IParameter = global::IMetadataAttribute;

namespace Injection
{
    public partial class BindingConfiguration : TraceSource
    {
        private IBindingMetadata metadata;

        private bool isImplicit;

        private FormatStep target;

        private Func<ResolutionNode, bool> condition;
        private Func<IContext, TypeInfo> providerCallback;

        private Func<IContext, object> scopeCallback;

        private ICollection<IParameter> parameters;
        private ICollection<Action<IContext, object>> activationActions;
        private ICollection<Action<IContext, object>> deactivationActions;

        /// <summary>
        /// Only the metadata, the three collections and the scope get defaults here, and the
        /// bootstrap call runs before any of them is assigned.
        /// </summary>
        public BindingConfiguration()
        {
            InitializeRuntime();
            InitializeInstance(this);
            Metadata = new BindingMetadata();
            Parameters = new List<IParameter>();
            ActivationActions = new List<Action<IContext, object>>();
            DeactivationActions = new List<Action<IContext, object>>();
            ScopeCallback = StandardScopeCallbacks.Transient;
        }

        public IBindingMetadata Metadata
        {
            get { return metadata; }
            private set { metadata = value; }
        }

        public bool IsImplicit
        {
            get { return isImplicit; }
            set { isImplicit = value; }
        }

        /// <summary>
        /// This is derived from Condition on each read, so setting Condition back to null makes the
        /// binding unconditional again.
        /// </summary>
        public bool IsConditional
        {
            get { return Condition != null; }
        }

        public FormatStep Target
        {
            get { return target; }
            set { target = value; }
        }

        public Func<ResolutionNode, bool> Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        public Func<IContext, TypeInfo> ProviderCallback
        {
            get { return providerCallback; }
            set { providerCallback = value; }
        }

        public Func<IContext, object> ScopeCallback
        {
            get { return scopeCallback; }
            set { scopeCallback = value; }
        }

        /// <summary>
        /// The private setter lets callers add and remove items but not swap out the list made in
        /// the constructor.
        /// </summary>
        public ICollection<IParameter> Parameters
        {
            get { return parameters; }
            private set { parameters = value; }
        }

        public ICollection<Action<IContext, object>> ActivationActions
        {
            get { return activationActions; }
            private set { activationActions = value; }
        }

        public ICollection<Action<IContext, object>> DeactivationActions
        {
            get { return deactivationActions; }
            private set { deactivationActions = value; }
        }

        /// <summary>
        /// The constructor leaves ProviderCallback null, so it must be assigned before this is
        /// called, or invoking the null delegate throws NullReferenceException.
        /// </summary>
        public TypeInfo GetProvider(IContext context)
        {
            EnsureNotNull(context, Localization3.StringTable.GetFormatName(172576));
            return ProviderCallback(context);
        }

        /// <summary>
        /// Unless ScopeCallback has been replaced, this returns whatever
        /// StandardScopeCallbacks.Transient gives for the context.
        /// </summary>
        public object GetScope(IContext context)
        {
            EnsureNotNull(context, Localization3.StringTable.GetFormatName(172594));
            return ScopeCallback(context);
        }

        /// <summary>
        /// With no condition, every non-null request matches, so a newly constructed binding
        /// returns true here for any request.
        /// </summary>
        public bool Matches(ResolutionNode request)
        {
            EnsureNotNull(request, Localization3.StringTable.GetFormatName(172612));
            return Condition == null || Condition(request);
        }

        internal static void InitializeRuntime()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        internal static void EnsureNotNull(object value, object name)
        {
            ArgumentGuards.ThrowIfNull(value, name);
        }
        internal static void InitializeInstance(object a) { }
    }
}
