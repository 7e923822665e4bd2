/*
 * Holds an address, a parent entity, a depth and a width for a map tree node, with no validation
 * on any setter.
 */
using Addressing;

namespace MapTreeModel
{
	public class MapTreeNodeItem
	{
		private int address;

		public int Address
		{
			get { return this.address; }
			set { this.address = value; }
		}

		private MapEntity parentItem;

		public MapEntity GetParentItem()
		{
			return this.parentItem;
		}

		public void SetParentItem(MapEntity item)
		{
			this.parentItem = item;
		}

		private int depth;

		public int GetDepth()
		{
			return this.depth;
		}

		public void SetDepth(int value)
		{
			this.depth = value;
		}

		private int width;

		public int GetWidth()
		{
			return this.width;
		}

		public void SetWidth(int value)
		{
			this.width = value;
		}

		/// <summary>
		/// Until set, the numeric fields are zero and the parent is null.
		/// </summary>
		public MapTreeNodeItem()
		{
		}
	}

}
