/*
 * Builds item nodes for data blocks whose type GUID matches the project mod data type, and reports
 * that their unpacking is deferred.
 */
using System;
using System.Runtime.CompilerServices;
using Content;
using Common;
using Documents;
using Entities2;
using Identity3;

namespace ProjectModEntities
{
	public partial class ProjectModDataEntityFactory : IEntityProvider
	{
		#region Instance Constructor

		public ProjectModDataEntityFactory()
		{
			InitializeInstance(this);
		}

		#endregion

		#region Entity Factory

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			return a.Equals(GuidIdentified<SollaBex.Core.ProjectModData>.SharedGuid);
		}

		public bool IsDefferedUnpack { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			// The as cast turns a block of another type into null before it reaches ItemNode, and
			// the entity collection is passed along with it.
			return new ItemNode(a as SollaBex.Core.ProjectModData, b);
		}

		#endregion

		internal static void InitializeInstance(object a) { }
	}
}
