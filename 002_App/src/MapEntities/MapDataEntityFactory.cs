/*
 * Creates a map entity whose kind depends on the block's axis sizes, for data blocks whose type
 * GUID matches the map data type.
 */
using System;
using System.Runtime.CompilerServices;
using App.Maps.Derived;
using Content;
using Common;
using Documents;
using MapViewModels;
using Entities2;
using Identity3;

namespace MapEntities
{
	public partial class MapDataEntityFactory : IEntityProvider
	{
		/// <summary>
		/// False by default, and IsDefferedUnpack returns it unless the private setter changes it.
		/// </summary>
		private bool deferredUnpack;


		#region Instance Constructor

		public MapDataEntityFactory()
		{
			InitializeInstance(this);
		}

		#endregion

		#region Entity Factory

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTypeGuidSupported(Guid a)
		{
			return a.Equals(GuidIdentified<SollaBex.Core.Metadata.MapData>.SharedGuid);
		}

		public bool IsDefferedUnpack
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return deferredUnpack; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set{ deferredUnpack = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContentNode GetEntity(DataBlock a, EntityCollection b)
		{
			var md = (a as SollaBex.Core.Metadata.MapData);
			// A 1 by 1 map becomes a single view, and the XOR is true only when exactly one axis
			// has size 1. So 1 by 16 or 16 by 1 gets the derived provider, while 8 by 8 falls
			// through to BlockStartKey. A null md throws here.
			if(md.XAxis.Size == 1 && md.YAxis.Size == 1)
				return new MapEntityView(md);
			else if(md.XAxis.Size == 1 ^ md.YAxis.Size == 1)
				return new DerivedMapDataProvider(md, null);
			return new BlockStartKey(md, null);
		}

		#endregion

		internal static void InitializeInstance(object a) { }
	}
}
