namespace App.Injection.Kernels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using App.Settings3;
    using Di.Configuration;
    using Directives;
    using Services.Binding;
    using Services.Container;
    using Services.Resolution;
    using TypeFormatting;

    public partial class BindingBuilder
    {
        /// <summary>
        /// A request for a service. Cached is whether one instance is wanted; Ancestors are the
        /// bindings being activated above it, Container the context of the one it is for.
        /// </summary>
        private sealed class Request : ResolutionNode
        {
            private readonly ResolutionNode parent;
            private readonly IContext parentContext;
            private readonly MemberEntry target;
            private readonly ICollection<IMetadataAttribute> parameters;
            private readonly Stack<ServiceHolder> ancestors = new Stack<ServiceHolder>();
            private bool isOptional;
            private bool isUnique;

            public Request(Type service, Func<ISettingsStore, bool> constraint, IEnumerable<IMetadataAttribute> parameters, ResolutionNode parent, IContext parentContext, MemberEntry target, bool isOptional, bool isUnique)
            {
                Service = service;
                Constraint = constraint;
                // Copied into a list so a lazy Where passed in, as Narrow does, runs only once;
                // null gives an empty list.
                this.parameters = (parameters ?? Enumerable.Empty<IMetadataAttribute>()).ToList();
                this.parent = parent;
                this.parentContext = parentContext;
                this.target = target;
                this.isOptional = isOptional;
                this.isUnique = isUnique;
                if (parent != null)
                {
                    // Stack enumeration goes top first, so pushing in reverse keeps the parent's
                    // order. Example: parent stack C, B (C on top) is rebuilt as C, B, then the
                    // parent's binding D goes over them: D, C, B.
                    foreach (ServiceHolder binding in parent.Ancestors().Reverse())
                    {
                        ancestors.Push(binding);
                    }

                    // A request with a parent needs a parentContext, or this throws.
                    ancestors.Push(parentContext.Registry());
                    Depth = parent.Depth + 1;
                }
            }

            public Type Service { get; }

            public Func<ISettingsStore, bool> Constraint { get; }

            public int Depth { get; }

            public bool IsOptional => isOptional;

            public ResolutionNode Parent() => parent;

            public IContext Container() => parentContext;

            public MemberEntry Injection() => target;

            public ICollection<IMetadataAttribute> Dependencies() => parameters;

            public Stack<ServiceHolder> Ancestors() => ancestors;

            public void SetOptional(bool optional) => isOptional = optional;

            public bool Cached() => isUnique;

            public void SetCached(bool cached) => isUnique = cached;

            /// <summary>
            /// A request without a constraint matches every binding.
            /// </summary>
            public bool Matches(ServiceHolder holder) => Constraint == null || Constraint(holder.Store);

            /// <summary>
            /// A request has no scope of its own; its bindings' scopes decide.
            /// </summary>
            public object ResolveInstance() => null;

            public ResolutionNode Narrow(Type service, IContext context, MemberEntry member)
            {
                // Child requests are never optional and start cached; only parameters marked to
                // inherit are passed down, and the member, when given, supplies the constraint.
                return new Request(service, member?.Constraint, context.Dependencies().Where(p => p.ShouldInherit), this, context, member, false, true);
            }
        }

        /// <summary>
        /// The activation of one binding for one request. Lifetime is the binding's provider,
        /// ResolveInstance its scope, Resolve the instance.
        /// </summary>
        private sealed class Context : IContext
        {
            private readonly BindingBuilder kernel;
            private readonly ResolutionNode request;
            private readonly ServiceHolder binding;
            private IDirectiveCollection plan;

            public Context(BindingBuilder kernel, ResolutionNode request, ServiceHolder binding)
            {
                this.kernel = kernel;
                this.request = request;
                this.binding = binding;
            }

            public IKernel Kernel => kernel;

            public ResolutionNode Descriptor() => request;

            public ServiceHolder Registry() => binding;

            public IDirectiveCollection Owner() => plan;

            public void Owner(IDirectiveCollection owner) => plan = owner;

            /// <summary>
            /// Union drops duplicates; the request's parameters come before the binding's own.
            /// </summary>
            public ICollection<IMetadataAttribute> Dependencies() => request.Dependencies().Union(binding.Members).ToList();

            /// <summary>
            /// The generic arguments of the request when the binding is for an open generic type.
            /// </summary>
            public Type[] ParameterTypes() => Frozen() ? request.Service.GetGenericArguments() : Type.EmptyTypes;

            /// <summary>
            /// True for an open generic binding such as List&lt;&gt;; a request for List&lt;int&gt;
            /// then gives [int] as its parameter types.
            /// </summary>
            public bool Frozen() => binding.Service.IsGenericTypeDefinition;

            public TypeInfo Lifetime() => binding.Resolve(this);

            public object ResolveInstance() => request.ResolveInstance() ?? binding.ReadValue(this);

            /// <summary>
            /// A scoped binding gives the instance it made for the same scope before; a binding
            /// that is already being activated further up fails, as it would never end.
            /// </summary>
            public object Resolve()
            {
                if (request.Ancestors().Contains(binding))
                {
                    throw new InvalidOperationException("Cyclical dependency while activating " + request.Service.TypeDisplayName() + ".\nActivation path:\n" + request.FormatTree());
                }

                // A null scope means no caching: every call creates a new instance.
                object scope = ResolveInstance();
                Tuple<ServiceHolder, object> key = Tuple.Create(binding, scope);
                object instance;
                if (scope != null)
                {
                    lock (kernel.scopedInstances)
                    {
                        if (kernel.scopedInstances.TryGetValue(key, out instance))
                        {
                            return instance;
                        }
                    }
                }

                // Created outside the lock, so a slow or nested activation does not hold it;
                // another thread may meanwhile store an instance for the same key.
                instance = Lifetime().Create(this);
                if (scope != null)
                {
                    lock (kernel.scopedInstances)
                    {
                        object first;
                        // If one was stored during creation it wins, and the instance made here is
                        // dropped without its handlers running.
                        if (kernel.scopedInstances.TryGetValue(key, out first))
                        {
                            return first;
                        }

                        kernel.scopedInstances.Add(key, instance);
                    }
                }

                // Handlers run only for new instances, not for one returned from the scope cache.
                foreach (Action<IContext, object> action in binding.BeforeHandlers)
                {
                    action(this, instance);
                }

                return instance;
            }
        }
    }
}
