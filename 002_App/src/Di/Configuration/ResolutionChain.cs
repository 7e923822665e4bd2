namespace Di.Configuration
{
    using System;
    using System.Collections.Generic;
    using App.Settings3;
    using Data.Binding;
    using Services.Container;
    using Services.Resolution;

    /// <summary>
    /// A binding: the service it answers for and its configuration (a new
    /// Injection.BindingConfiguration), whose members it passes through.
    /// </summary>
    public class ResolutionChain : ServiceHolder
    {
        /// <summary>
        /// Each chain gets its own new configuration, so chains never share settings. service is
        /// stored as given and is not checked for null.
        /// </summary>
        public ResolutionChain(Type service)
        {
            Service = service;
            BindingConfiguration = new Injection.BindingConfiguration();
        }

        public Type Service { get; }

        public TraceSource BindingConfiguration { get; }

        /// <summary>
        /// The members below read and write BindingConfiguration directly, so a change made through
        /// either object is seen by both.
        /// </summary>
        public ISettingsStore Store => BindingConfiguration.Store;

        public FormatStep Descriptor { get => BindingConfiguration.Descriptor; set => BindingConfiguration.Descriptor = value; }

        public bool IsEnabled { get => BindingConfiguration.IsEnabled; set => BindingConfiguration.IsEnabled = value; }

        public bool IsSealed => BindingConfiguration.IsSealed;

        public Func<ResolutionNode, bool> Filter { get => BindingConfiguration.Filter; set => BindingConfiguration.Filter = value; }

        public Func<IContext, TypeInfo> Factory { get => BindingConfiguration.Factory; set => BindingConfiguration.Factory = value; }

        public Func<IContext, object> Accessor { get => BindingConfiguration.Accessor; set => BindingConfiguration.Accessor = value; }

        public ICollection<IMetadataAttribute> Members => BindingConfiguration.Members;

        public ICollection<Action<IContext, object>> BeforeHandlers => BindingConfiguration.BeforeHandlers;

        public ICollection<Action<IContext, object>> AfterHandlers => BindingConfiguration.AfterHandlers;

        /// <summary>
        /// Resolve, ReadValue and Matches also only delegate; the chain adds no logic of its own.
        /// </summary>
        public TypeInfo Resolve(IContext context) => BindingConfiguration.Resolve(context);

        public object ReadValue(IContext context) => BindingConfiguration.ReadValue(context);

        public bool Matches(ResolutionNode request) => BindingConfiguration.Matches(request);
    }
}
