using System;
using System.Globalization;
using System.Reflection;
using Invocation;

namespace DynamicBinding2
{
	/// <summary>Makes call delegates over reflected methods (DynamicCallSites builds the runtime
	/// binder factories with it).</summary>
	internal class BinderFactory
	{
		internal static readonly BinderFactory Instance = new BinderFactory();

		/// <summary>A delegate that invokes the method (or constructor) on the target with the arguments.</summary>
		public CallSiteDelegate<T, object> CreateMethodCall<T>(MethodBase method)
		{
			ConstructorInfo constructor = method as ConstructorInfo;
			if (constructor != null)
				return (target, args) => constructor.Invoke(args);
			return (target, args) => method.Invoke(target, args);
		}
	}

	internal static class SiteProvider
	{
		/// <summary>The factory DynamicCallSites uses.</summary>
		public static BinderFactory GetFactory()
		{
			return BinderFactory.Instance;
		}
	}

	internal static class MessageFormatter
	{
		/// <summary>Formats the message with one argument under the given culture.</summary>
		public static string Format(object format, object provider, object argument)
		{
			return string.Format((IFormatProvider)provider, (string)format, argument);
		}
	}
}
