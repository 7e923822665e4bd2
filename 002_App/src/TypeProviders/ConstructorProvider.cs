namespace TypeProviders
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Services.Container;
    using Services.Resolution;

    /// <summary>
    /// Creates an instance of a type through its public constructor, each argument resolved from
    /// the kernel; an IEnumerable&lt;T&gt; argument gets an instance of every binding of T.
    /// </summary>
    public class ConstructorProvider : global::TypeInfo
    {
        public ConstructorProvider(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        /// <summary>
        /// Of the public constructors, the one with the most parameters that the kernel can all
        /// resolve; when none can, the longest, whose unresolved argument then fails.
        /// </summary>
        public object Create(IContext context)
        {
            ConstructorInfo[] constructors = Type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToArray();
            if (constructors.Length == 0)
            {
                throw new InvalidOperationException("No public constructor of " + Type.FullName + " to activate.");
            }

            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.GetParameters().All(p => CanResolve(context, p.ParameterType))) ?? constructors[0];
            object[] arguments = constructor.GetParameters().Select(p => Resolve(context, p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }

        private static Type GetItemType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool CanResolve(IContext context, Type type)
        {
            return GetItemType(type) != null || context.Kernel.CanResolve(context.Descriptor().Narrow(type, context, null));
        }

        private static object Resolve(IContext context, Type type)
        {
            Type itemType = GetItemType(type);
            ResolutionNode request = context.Descriptor().Narrow(itemType ?? type, context, null);
            if (itemType == null)
            {
                return context.Kernel.Resolve(request).Single();
            }

            request.SetOptional(true);
            request.SetCached(false);
            IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (object item in context.Kernel.Resolve(request))
            {
                items.Add(item);
            }

            return items;
        }
    }
}
