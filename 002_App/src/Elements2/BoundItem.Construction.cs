using System;
using Addressing;
using App.Maps;
using ArrayMatrices;
using Children;
using Documents;
using Nodes;
using SollaBex.Core.Metadata;

namespace Elements2
{
	public partial class BoundItem
	{
		/// <summary>
		/// How a change of one bound table is carried over to the others; kept in the group node's
		/// tag. Absolute adds the same difference to each table, every other kind the same change
		/// in percent.
		/// </summary>
		public enum BoundItemKind
		{
			Absolute,
			brj,
			Inner,
			Min,
			Max,
			All
		}

		/// <summary>
		/// A group read from the map tree; its size is that of its first table.
		/// </summary>
		public BoundItem(MapTreeNode node, EntityCollection collection) : base(node, collection)
		{
			foreach (var item in this)
			{
				if (item is DocumentLink)
				{
					TakeSize((DocumentLink)item);
					break;
				}
			}
		}

		/// <summary>
		/// A new group named after the given table, holding it as its first table.
		/// </summary>
		public BoundItem(DocumentLink link, BoundItemKind kind, EntityCollection collection)
			: base(new MapTreeNode { IsGroup = true, Name = link.Name, NodeGuid = Guid.NewGuid() }, collection)
		{
			Type = kind;
			TakeSize(link);
			Add(link);
		}

		private void TakeSize(DocumentLink link)
		{
			MapEntity map = link.GetEntity();
			Columns = map.GetXAxis().GetSize();
			Rows = map.GetYAxis().GetSize();
		}

		private ArrayMatrix CreateChanges(EntityContext context, MapEntity map)
		{
			MapDataProvider provider = (MapDataProvider)map;
			return Type == BoundItemKind.Absolute ? provider.ComputeDifference(context) : provider.ComputeRemainder(context);
		}

		private void ApplyChanges(ArrayMatrix changes, EntityContext context, MapEntity map)
		{
			MapDataProvider provider = (MapDataProvider)map;
			if (Type == BoundItemKind.Absolute)
			{
				provider.WriteValues(context, changes);
			}
			else
			{
				provider.WriteScaledValues(context, changes);
			}
		}
	}
}
