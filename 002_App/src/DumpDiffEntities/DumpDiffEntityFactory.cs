/*
 * Builds diff entities for data blocks whose type GUID matches the dump-diff data type, creating
 * each one eagerly from the block and its collection.
 */
using System;
using System.Runtime.CompilerServices;
using Content;
using Common;
using Documents;
using DumpDiffBytes;
using Entities2;
using Identity3;

namespace DumpDiffEntities
{
	public partial class DumpDiffEntityFactory : IEntityProvider
	{
		#region Instance Constructor

		public DumpDiffEntityFactory()
		{
			InitializeInstance(this);
		}

		#endregion

		#region Entity Factory

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			return a.Equals(GuidIdentified<SollaBex.Core.DumpDiffData>.SharedGuid);
		}

		public bool IsDefferedUnpack { [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			// The as cast turns a block of another type into null, and that null is passed on
			// rather than rejected here.
			return new DiffRom(a as SollaBex.Core.DumpDiffData, b);
		}

		#endregion

		internal static void InitializeInstance(object a) { }
	}

}
