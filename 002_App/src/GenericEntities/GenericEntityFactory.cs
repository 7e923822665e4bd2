using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Content;
using Common;
using Documents;
using Entities2;
using Identity3;

namespace GenericEntities
{
	/// <summary>
	/// Builds entities by reflection for any block type T carrying a shared identifier.
	/// </summary>
	public class GenericEntityFactory<T> : IEntityProvider where T : GuidIdentified<T>
	{
		#region Fields

		/// <summary>
		/// Set by the constructor from the type provider.
		/// </summary>
		private readonly Type entityType;

		#endregion


		/// <summary>
		/// The entity type is the first of the provider's types with a property of type T, or
		/// Entity&lt;T&gt; when none has one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GenericEntityFactory(Reflection.Types.ITypeProvider a)
		{
			this.entityType = a.GetTypes().FirstOrDefault(HasPropertyOfType) ?? typeof(Entities.Entity<T>);
		}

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
