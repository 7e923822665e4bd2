/*
 * Builds archive entries for data blocks whose type GUID matches the map tree node type, and
 * reports that their unpacking is deferred.
 */
using System;
using System.Runtime.CompilerServices;
using Content;
using Blocks;
using Common;
using Documents;
using Entities2;
using Identity3;

namespace MapTreeEntities
{
	public partial class MapTreeNodeEntityFactory : IEntityProvider
	{
		#region Instance Constructor

		public MapTreeNodeEntityFactory()
		{
			InitializeInstance(this);
		}

		#endregion

		#region Entity Factory

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			return a.Equals(GuidIdentified<SollaBex.Core.Metadata.MapTreeNode>.SharedGuid);
		}

		/// <summary>
		/// Fixed at true, where the dump and diff factories return false.
		/// </summary>
		public bool IsDefferedUnpack { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			// The entity collection goes along with the block, and the as cast turns a block of
			// another type into null.
			return new ArchiveEntry(a as SollaBex.Core.Metadata.MapTreeNode, b);
		}

		#endregion

		internal static void InitializeInstance(object a) { }
	}
}
