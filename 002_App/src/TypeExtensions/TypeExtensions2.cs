using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Reflection.Types;

namespace TypeExtensions 
{
	/// <summary>
	/// Filters the types listed by the given object, which must cast to ITypeProvider or an
	/// InvalidCastException follows.
	/// </summary>
	public static class TypeExtensions2
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Type> GetAssignableTypes<T>(this object a)
		{
			// Includes T itself and anything deriving from or implementing it.
			return ((ITypeProvider)a).GetTypes().Where(typeof(T).IsAssignableFrom);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Type> GetDirectSubtypes<T>(this object a)
		{
			// Only types whose immediate base class is T; interfaces and deeper descendants are
			// excluded.
			return ((ITypeProvider)a).GetTypes().Where(HasBaseType<T>);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool HasBaseType<T>(Type a)
		{
			return a.BaseType == typeof(T);
		}

	}
}
