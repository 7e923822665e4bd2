/*
 * Lists a dynamic object's member names through its meta-object, and builds runtime call-site
 * binders from types and methods loaded by name with reflection. The first call to either
 * Create…Binder method runs Initialize, which loads types, builds a one-element and a two-element
 * argument-info array, and turns two static factory methods into delegates. These results are kept
 * in static fields shared by every later call. Each Create…Binder call then invokes its delegate
 * with flags 0, the given name, the context type and its own argument-info array, and casts the
 * result to CallSiteBinder.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Localization3;
using Invocation;

namespace DynamicBinding2
{
	internal static class DynamicMemberExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<string> GetDynamicMemberNames(
			this object target)
		{
			// The cast throws InvalidCastException unless the target implements
			// IDynamicMetaObjectProvider; the meta-object is bound to a constant expression
			// holding the target itself.
			DynamicMetaObject metaObject = ((IDynamicMetaObjectProvider)target).GetMetaObject(Expression.Constant(target));
			return metaObject.GetDynamicMemberNames();
		}
		internal static class DynamicCallSites
		{
			public const string CSharpAssemblyName =
				"Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
			private const string BinderTypeName =
				"Microsoft.CSharp.RuntimeBinder.Binder, Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
			private const string ArgumentInfoTypeName =
				"Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo, Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
			private const string ArgumentInfoFlagsTypeName =
				"Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags, Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
			private const string BinderFlagsTypeName =
				"Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags, Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
			/// <summary>
			/// The two argument-info arrays and the two factory delegates below are filled once by
			/// Initialize and then only read by CreatePrimaryBinder and CreateSecondaryBinder.
			/// </summary>
			private static object
				primaryArgumentInfos;
			private static object
				secondaryArgumentInfos;
			private static CallSiteDelegate<object, object>
				primaryBinderFactory;
			private static CallSiteDelegate<object, object>
				secondaryBinderFactory;
			private static bool
				initialized;
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void Initialize()
			{
				// The flag is set only as the last step of Initialize, so if any step throws it
				// stays false and the next call retries the whole setup.
				if (initialized)
				{
					return;
				}
				// With throwOnError false, Type.GetType returns null when the type can't be
				// loaded, which the check below turns into an InvalidOperationException with an
				// invariant-culture message.
				Type type = GetTypeOrThrow(StringTable.GetFormatName(153396), false);
				if (AreSameType(type, null))
				{
					throw new InvalidOperationException((string)FormatErrorMessage(
						StringTable.GetFormatName(153644),
						GetInvariantCulture(),
						StringTable.GetFormatName(153874)));
				}
				// The number of infos matches the array length: one for the primary binder, two
				// for the secondary binder.
				primaryArgumentInfos = CreateArgumentInfos(new int[1]);
				int[] secondaryFlags = new int[2];
				secondaryFlags[1] = 3;
				secondaryArgumentInfos = CreateArgumentInfos(secondaryFlags);
				ResolveMethodInfosStep();
				initialized = true;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static object CreateArgumentInfos(params int[] values)
			{
				Type infoType = GetTypeByName(StringTable.GetFormatName(154122));
				Type flagsType = GetTypeByName(StringTable.GetFormatName(154394));
				// The array's element type is only known at run time, so it is created with
				// Array.CreateInstance; this lets it be passed where the factory methods expect an
				// IEnumerable of that type.
				Array infos = (Array)CreateArray(infoType, values.Length);
				for (int index = 0; index < values.Length; index++)
				{
					MethodInfo createMethod = infoType.GetMethod(
						StringTable.GetFormatName(154676),
						new Type[] { flagsType, GetTypeFromHandle(typeof(string).TypeHandle) });
					// The create method is static, so it gets a null target; every element is
					// built from the same two arguments, 0 and null.
					object info = InvokeMethod(createMethod, null, new object[] { 0, null });
					SetArrayValue(infos, info, index);
				}
				return infos;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void ResolveBinderFactories()
			{
				// These lookups pass true, so a missing type throws here, whereas the check in
				// Initialize returns null and raises its own error instead.
				Type infoType = GetTypeOrThrow(StringTable.GetFormatName(154692), true);
				Type flagsType = GetTypeOrThrow(StringTable.GetFormatName(154964), true);
				Type ownerType = GetTypeOrThrow(StringTable.GetFormatName(155234), true);
				// The closed IEnumerable type is built at run time so that GetMethod can match the
				// factory's fourth parameter exactly.
				Type infosType = GetTypeFromHandle(typeof(IEnumerable<>).TypeHandle).MakeGenericType(new Type[] { infoType });
				MethodInfo primaryMethod = ownerType.GetMethod(
					StringTable.GetFormatName(155482),
					new Type[]
					{
						flagsType,
						GetTypeFromHandle(typeof(string).TypeHandle),
						GetTypeFromHandle(typeof(Type).TypeHandle),
						infosType,
					});
				// The delegate is later invoked with a null target, and its argument array follows
				// this parameter order: flags, name, context type, infos.
				primaryBinderFactory =
					((BinderFactory)GetFactoryHost()).CreateMethodCall<object>(primaryMethod);
				MethodInfo secondaryMethod = ownerType.GetMethod(
					StringTable.GetFormatName(155504),
					new Type[]
					{
						flagsType,
						GetTypeFromHandle(typeof(string).TypeHandle),
						GetTypeFromHandle(typeof(Type).TypeHandle),
						infosType,
					});
				secondaryBinderFactory =
					((BinderFactory)GetFactoryHost()).CreateMethodCall<object>(secondaryMethod);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static CallSiteBinder CreatePrimaryBinder(
				object name, Type context)
			{
				EnsureInitialized();
				CallSiteDelegate<object, object> factory = primaryBinderFactory;
				// The boxed 0 fills the flags parameter, and the cast assumes the factory returns
				// a CallSiteBinder.
				return (CallSiteBinder)factory.Invoke(null, new object[]
				{
					0, name, context, primaryArgumentInfos,
				});
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static CallSiteBinder CreateSecondaryBinder(
				object name, Type context)
			{
				EnsureInitialized();
				CallSiteDelegate<object, object> factory = secondaryBinderFactory;
				return (CallSiteBinder)factory.Invoke(null, new object[]
				{
					0, name, context, secondaryArgumentInfos,
				});
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type GetTypeOrThrow(
				object typeName, bool throwOnError)
			{
				// The name must be a string or null, or the cast throws InvalidCastException.
				return Type.GetType((string)typeName, throwOnError);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AreSameType(
				Type left, Type right)
			{
				return left == right;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetInvariantCulture()
			{
				return CultureInfo.InvariantCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FormatErrorMessage(
				object format, object provider, object argument)
			{
				return MessageFormatter.Format(format, provider, argument);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ResolveMethodInfosStep()
			{
				ResolveBinderFactories();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type GetTypeByName(
				object typeName)
			{
				return Type.GetType((string)typeName);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CreateArray(
				Type elementType, int length)
			{
				return Array.CreateInstance(elementType, length);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type GetTypeFromHandle(
				RuntimeTypeHandle handle)
			{
				return Type.GetTypeFromHandle(handle);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object InvokeMethod(
				object method, object target, object arguments)
			{
				// Static methods are invoked through this helper with a null target, and the
				// arguments must be an object array.
				return ((MethodBase)method).Invoke(target, (object[])arguments);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetArrayValue(
				object array, object value, int index)
			{
				((Array)array).SetValue(value, index);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetFactoryHost()
			{
				return SiteProvider.
				GetFactory();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void EnsureInitialized()
			{
				Initialize();
			}
		}
	}
}
