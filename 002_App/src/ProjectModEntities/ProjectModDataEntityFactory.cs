using System;
using System.Runtime.CompilerServices;
using axDGoPHMK7kuLFBOndt;
using Common;
using Documents;
using Od3MJTSesa7OH0AOYkl;
using vZr5gVS77YyNqgMWRL9;
using xFLImYHtPwnPqLiCseY;

namespace ProjectModEntities
{
	public partial class ProjectModDataEntityFactory : UX8qUcSbj2rqbRS1Yjr
	{
		#region Instance Constructor

		public ProjectModDataEntityFactory()
		{
			xLIX1lpXHNhVyyinMQ0x(this);
		}

		#endregion

		#region Entity Factory

		/// <summary>
		/// Matches only the shared identifier of project modification blocks.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			return a.Equals(GuidIdentified<SollaBex.Core.ProjectModData>.SharedGuid);
		}

		/// <summary>
		/// Modifications are unpacked on demand rather than immediately.
		/// </summary>
		public bool IsDefferedUnpack { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			return new ItemNode(a as SollaBex.Core.ProjectModData, b);
		}

		#endregion

		internal static void xLIX1lpXHNhVyyinMQ0x(object a) { }
	}
}
