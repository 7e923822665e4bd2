/*
 * Finds and builds plugin types in an assembly, queries custom attributes on reflection objects,
 * calls generic Enumerable methods chosen at run time, and adds two small sequence helpers. Most
 * public methods take plain object arguments and cast them inside small internal helpers, so a
 * wrong argument type fails with an InvalidCastException at that cast rather than at the call
 * site. Plugin discovery filters exported types through one predicate and then builds each type
 * that passes with its parameterless constructor. Attribute queries send MemberInfo targets to
 * ReflectionExtensions and every other target to ICustomAttributeProvider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Localization3;
using ReflectionUtilities;

namespace Plugins.Discovery
{
	internal static class PluginDiscovery
	{
		/// <summary>
		/// Set on the first GetPlugins call, so later calls reuse the same delegate instead of
		/// allocating a new one for the method group.
		/// </summary>
		private static Func<Type, IPlugin> pluginFactory;

		/// <summary>
		/// Stops at the first type that qualifies and creates no instances.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool HasPlugins(this object assembly) => ((IEnumerable<Type>)GetExportedTypes2(assembly)).Any(IsPluginType);

		/// <summary>
		/// Lazy: nothing is scanned or built until the result is enumerated, and each enumeration
		/// creates new instances.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IEnumerable<IPlugin> GetPlugins(this object assembly) =>
			((Assembly)assembly).GetExportedTypes().Where(IsPluginType).Select(pluginFactory ??= CreatePlugin);

		/// <summary>
		/// A type qualifies when it implements IPlugin, is neither abstract nor an interface, and
		/// has a public parameterless constructor; that last test is what lets CreatePlugin call
		/// Activator.CreateInstance with no arguments.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool IsPluginType(Type type) =>
			TypeFromHandle(typeof(IPlugin).TypeHandle).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && ConstructorsDiffer(type.GetConstructor(Type.EmptyTypes), null);

		/// <summary>
		/// The as-cast cannot yield null for types that passed IsPluginType; an exception thrown by
		/// the constructor reaches the caller wrapped in a TargetInvocationException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static IPlugin CreatePlugin(Type type) => CreateInstance(type) as IPlugin;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetExportedTypes2(object assembly) => ((Assembly)assembly).GetExportedTypes();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Type TypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		/// <summary>
		/// Uses the ConstructorInfo inequality operator; the only caller passes null as right, so
		/// this is true exactly when a constructor was found.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool ConstructorsDiffer(object left, object right)
		{
			return (ConstructorInfo)left != (ConstructorInfo)right;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateInstance(Type type)
		{
			return Activator.CreateInstance(type);
		}
	}
}

namespace Reflection.Attributes
{
	internal static class AttributeExtensions
	{
		/// <summary>
		/// A null target is not a MemberInfo, so it takes the provider branch, where the interface
		/// call throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool IsAttributeDefined(this object target, Type attributeType)
		{
			MemberInfo member = target as MemberInfo;
			// True when the as-cast succeeded, because right is null here.
			if (IsNotMember(member, null))
				return IsDefinedOnMember(member, attributeType);
			// Non-member targets must implement ICustomAttributeProvider and are always queried
			// with inherit set to true, whatever the caller wants.
			return IsDefinedOnProvider(target, attributeType, true);
		}

		/// <summary>
		/// Routed the same way as IsAttributeDefined, but the caller's inherit flag reaches both
		/// branches; the member branch's result is cast to object[], so it must be an array.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static object[] GetAttributes(this object target, Type attributeType, bool inherit)
		{
			MemberInfo member = target as MemberInfo;
			if (IsNotMember(member, null))
				return (object[])GetMemberAttributes(member, attributeType, inherit);
			return (object[])GetProviderAttributes(target, attributeType, inherit);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsNotMember(object left, object right)
		{
			return (MemberInfo)left != (MemberInfo)right;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsDefinedOnMember(object member, Type attributeType)
		{
			return ReflectionExtensions.HasAttribute(member, attributeType);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsDefinedOnProvider(object provider, Type attributeType, bool inherit) =>
			((ICustomAttributeProvider)provider).IsDefined(attributeType, inherit);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetMemberAttributes(object member, Type attributeType, bool inherit)
		{
			return ReflectionExtensions.GetAttributes(member, attributeType, inherit);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetProviderAttributes(object provider, Type attributeType, bool inherit) =>
			((ICustomAttributeProvider)provider).GetCustomAttributes(attributeType, inherit);
	}
}

namespace ReflectionEnumerables
{
	internal static class EnumerableReflection
	{
		/// <summary>
		/// Looks up a method on Enumerable by a name from StringTable, closes it over elementType,
		/// and invokes it statically with source as its only argument. The as-cast turns a result
		/// of another type into null, and a source that is not IEnumerable throws before the call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IEnumerable CastEnumerable(this object source, Type elementType) =>
			InvokeMethod(MakeGeneric(TypeFromHandle(typeof(Enumerable).TypeHandle).GetMethod(StringTable.GetFormatName(171278)), new[] { elementType }), null, new[] { (IEnumerable)source }) as IEnumerable;

		/// <summary>
		/// Same lookup-and-invoke path with a different name; the result is returned only if it is
		/// an Array.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Array ToArrayOf(this object source, Type elementType) =>
			InvokeMethod(MakeGeneric(TypeFromHandle(typeof(Enumerable).TypeHandle).GetMethod(StringTable.GetFormatName(171290)), new[] { elementType }), null, new[] { (IEnumerable)source }) as Array;

		/// <summary>
		/// Same path again; a result that is not an IList comes back as null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IList ToListOf(this object source, Type elementType) =>
			InvokeMethod(MakeGeneric(TypeFromHandle(typeof(Enumerable).TypeHandle).GetMethod(StringTable.GetFormatName(171308)), new[] { elementType }), null, new[] { (IEnumerable)source }) as IList;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Type TypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		/// <summary>
		/// MakeGenericMethod throws if the method is not a generic definition or the number of type
		/// arguments does not match.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object MakeGeneric(object method, object typeArguments) => ((MethodInfo)method).MakeGenericMethod((Type[])typeArguments);

		/// <summary>
		/// Exceptions thrown inside the invoked method arrive wrapped in a
		/// TargetInvocationException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object InvokeMethod(object method, object target, object arguments) => ((MethodBase)method).Invoke(target, (object[])arguments);
	}
}

namespace Series.Extensions
{
	public static class SeriesExtensions
	{
		/// <summary>
		/// Runs action on each item in order, at once rather than lazily; an empty series does
		/// nothing, and a null series throws when the loop starts.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void ForEach<T>(this IEnumerable<T> series, Action<T> action)
		{
			foreach (var item in series)
				action(item);
		}

		/// <summary>
		/// Returns a deferred projection, not a snapshot: items keep the same references, and the
		/// source is read again on every enumeration of the result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IEnumerable<T> Copy<T>(this IEnumerable<T> series) => series.Select(Identity<T>);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static T Identity<T>(T x) => x;
	}
}
