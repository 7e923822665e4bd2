using System;
using System.Linq;
using System.Runtime.CompilerServices;
using axDGoPHMK7kuLFBOndt;
using Common;
using Documents;
using Od3MJTSesa7OH0AOYkl;
using xFLImYHtPwnPqLiCseY;

namespace GenericEntities
{
	/// <summary>
	/// Builds entities by reflection for any block type T carrying a shared identifier.
	/// </summary>
	public class GenericEntityFactory<T> : UX8qUcSbj2rqbRS1Yjr where T : GuidIdentified<T>
	{
		#region Fields

		/// <summary>
		/// Never assigned in the code shown, so GetEntity depends on it being set elsewhere.
		/// </summary>
		private readonly Type entityType;

		#endregion


		#region Entity Factory

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			var b = GuidIdentified<T>.SharedGuid;
			return b.Equals(a);
		}

		public bool IsDefferedUnpack { [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			// The entity type needs a public constructor taking (DataBlock, EntityCollection) in
			// this order, or CreateInstance throws.
			return (ContentNode)Activator.CreateInstance(this.entityType, new object[]{a, b});
		}
		/// <summary>
		/// True when any public property of the given type is exactly of type T; subclasses do not
		/// count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool HasPropertyOfType(Type a)
		{
			var b = a.GetProperties();
			return b.Any(IsPropertyOfType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsPropertyOfType(System.Reflection.PropertyInfo a)
		{
			return a.PropertyType == typeof(T);
		}

		#endregion

	}
}
