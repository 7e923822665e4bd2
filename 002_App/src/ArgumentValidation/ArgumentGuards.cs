/*
 * Argument checks that throw ArgumentNullException or ArgumentException, with message text looked
 * up from StringTable by numeric id and the passed name object cast to String as the parameter
 * name.
 */
namespace ArgumentValidation
{
    using System;
    using System.Runtime.CompilerServices;
    using Localization3;

	internal static class ArgumentGuards
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfNull(Object argument, Object argumentName)
		{
			if (argument == null)
				throw new ArgumentNullException((String)argumentName, StringTable.GetFormatName(171490));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfNullOrEmpty(Object argument, Object argumentName)
		{
			// A null argument counts as empty here, so it raises ArgumentException rather than
			// ArgumentNullException, and a non-string argument fails the cast with
			// InvalidCastException.
			if (IsStringEmpty(argument))
				throw new ArgumentException(StringTable.GetFormatName(171522), (String)argumentName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Boolean IsStringEmpty(Object objA) => String.IsNullOrEmpty(
			(String)objA);
	}
}
