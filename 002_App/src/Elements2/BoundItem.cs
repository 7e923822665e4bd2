using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Addressing;
using App.Maps;
using ArrayMatrices;
using Axes;
using Children;
using Documents;
using ElementSets;
using Localization3;
using Model2;
using Nodes;
using TuningTables;

namespace Elements2
{
	public partial class BoundItem : ContainerNode
	{
		/// <summary>
		/// How the bound tables are related; kept in the node's tag
		/// </summary>
		public BoundItemKind Type
		{
			// The setter stores an int, so the getter unboxes it as the enum; a tag of any other
			// type throws InvalidCastException.
			get { return (BoundItemKind) Node.Tag; }
			set { Node.Tag = (int) value; }
		}

		/// <summary>
		/// Number of rows a bound table must have
		/// </summary>
		public int Rows { get; private set; }

		/// <summary>
		/// Number of columns a bound table must have
		/// </summary>
		public int Columns { get; private set; }

		public BoundItem(DocumentLink link, EntityCollection collection) : this(link, BoundItemKind.Absolute, collection)
		{
		}

		public override void Add(ItemValue item)
		{
			// Only document links are accepted, because each bound table is reached through its
			// link's entity.
			if (!(item is DocumentLink))
			{
				throw new ArgumentException(StringTable.GetFormatName(188564), StringTable.GetFormatName(188612));
			}

			// Assumes every linked entity is a MapEntity; any other entity type makes this cast
			// throw.
			MapEntity map = (MapEntity) ((DocumentLink) item).GetEntity();
			if (((AxisWrapper) map.GetXAxis()).GetSize() != Columns || ((AxisWrapper) map.GetYAxis()).GetSize() != Rows)
			{
				throw new InvalidDataException(StringTable.GetFormatName(188624));
			}

			(map as MapDataProvider).Owner = this;
			// The owner is set before the link joins the group.
			base.Add(item);
		}

		/// <summary>
		/// Carries the changes of the table at the given address over to all other bound tables
		/// </summary>
		public void PropagateChanges(int address, EntityContext context)
		{
			// An address not in the group leaves every table unchanged.
			DocumentLink source = this.OfType<DocumentLink>().FirstOrDefault(link => ((MapEntity) link.GetEntity()).Address == address);
			if (source == null)
			{
				return;
			}

			MapEntity map = (MapEntity) source.GetEntity();
			// Every table sharing the source's address is excluded, so duplicates never receive
			// the changes.
			List<MapEntity> others = this.OfType<DocumentLink>()
				.Select(link => (MapEntity) link.GetEntity())
				.Where(other => other.Address != address)
				.ToList();
			if (others.Count <= 0)
			{
				return;
			}

			// The changes are built once and applied to every other table.
			ArrayMatrix changes = CreateChanges(context, map);
			others.ForEach(other => ApplyChanges(changes, context, other));
		}

		/// <summary>
		/// Resets every bound table to its original values
		/// </summary>
		public void RevertAll(EntityContext context)
		{
			List<MapEntity> maps = this.OfType<DocumentLink>()
				.Select(link => (MapEntity) link.GetEntity())
				.ToList();
			maps.ForEach(map =>
			{
				// Each table gets its own adapter, so its own original values are written back.
				TableAdapter adapter = new TableAdapter(context, map);
				adapter.SetOriginal(adapter.Original);
			});
		}

		private void AttachOwner(DocumentLink link)
		{
			(link.GetEntity() as MapDataProvider).Owner = this;
		}
	}
}
