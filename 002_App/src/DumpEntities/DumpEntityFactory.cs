/*
 * Builds dump buffer entities for data blocks whose type GUID matches the dump data type, and
 * reports that unpacking is not deferred.
 */
using System;
using System.Runtime.CompilerServices;
using App.Dumps;
using Content;
using Common;
using Documents;
using Entities2;
using Identity3;

namespace DumpEntities
{
	public partial class DumpEntityFactory : IEntityProvider
	{
		#region Instance Constructor

		public DumpEntityFactory()
		{
			InitializeInstance(this);
		}

		#endregion

		#region Entity Factory

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			return a.Equals(GuidIdentified<SollaBex.Core.DumpData>.SharedGuid);
		}

		public bool IsDefferedUnpack { [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			// Only the block is passed on and the entity collection is dropped, and the as cast
			// turns a block of another type into null.
			return new DumpBuffer(a as SollaBex.Core.DumpData);
		}

		#endregion

		internal static void InitializeInstance(object a) { }
	}
}
