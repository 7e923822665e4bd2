namespace Discovery
{
	using Lookup;
	using CatalogStore;
	using Documents;
	using DumpDiffEntities;
	using DumpEntities;
	using Extensions;
	using GenericEntities;
	using Reflection.Types;
	using MapEntities;
	using MapTreeEntities;
	using Entities2;
	using SollaBex.Core;
	using ProjectModEntities;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Creates entity collections of the projects.
	/// </summary>
	/// <seealso cref="Binder" />
	public class EntityCollectionFactory : Binder
	{
		private readonly IEnumerable<IEntityProvider> handlers;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EntityCollectionFactory()
			: base()
		{
			// The constructor takes the first handler that supports a type, so the position in
			// this list sets priority when two handlers accept the same type.
			this.handlers = new List<IEntityProvider>
			{
				new DumpDiffEntityFactory(),
				new DumpEntityFactory(),
				new GenericEntityFactory<SollaBex.Core.ProjectInfo>(new AssemblyTypeSource()),
				new MapTreeNodeEntityFactory(),
				new MapDataEntityFactory(),
				new ProjectModDataEntityFactory(),
			};
		}

		/// <summary>
		/// Creates the entity collection for the specified catalog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EntityCollection CreateCollection(ItemCatalog catalog)
		{
			return new EntityCollection(catalog, this.handlers);
		}

		EntityCollection Binder.Resolve(ItemCatalog catalog) => CreateCollection(catalog);

		private class AssemblyTypeSource : ITypeProvider
		{
			/// <summary>
			/// The type scan is shared by all instances and runs at most once, on the first
			/// GetTypes call.
			/// </summary>
			private static readonly System.Lazy<IEnumerable<System.Type>> types;

			/// <summary>
			/// Lists the types.
			/// </summary>
			/// <returns>
			/// The collection of the supported types.
			/// </returns>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public IEnumerable<System.Type> GetTypes() => types.Value;

			/// <summary>
			/// Initializes a new instance of the <see cref="AssemblyTypeSource" /> class.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public AssemblyTypeSource()
				: base()
			{
			}  // AssemblyTypeSource

			[MethodImpl(MethodImplOptions.NoInlining)]
			static AssemblyTypeSource()
			{
				// Only the types that load from this assembly are listed. ToList fixes the result
				// so that later enumerations do not scan again.
				types = new System.Lazy<IEnumerable<System.Type>>(() => AssemblyTypeExtensions.GetLoadableTypes(typeof(EntityCollectionFactory).Assembly).ToList());
			}  // cctor
		}
	}
}
