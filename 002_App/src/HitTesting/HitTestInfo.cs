using System.Windows.Forms;
using Cells;
using Columns;
using Platform;

namespace HitTesting
{
    /// <summary>
    /// The part of a list row's cell a hit falls on. The cell's button (a tree row's expand glyph)
    /// also goes by CheckBox.
    /// </summary>
    public enum EditState
    {
        None,
        Text,
        Image,
        Button,
        CheckBox = Button
    }

    /// <summary>Where in the list a hit falls.</summary>
    public enum HitLocation
    {
        Nothing,
        Item,
        Header
    }

    /// <summary>What lies under a point of an object list: the row, its object, the column and the part of the cell.</summary>
    public class HitTestInfo
    {
        private readonly ObjectListView listView;
        private readonly ListViewHitTestInfo hit;

        public HitTestInfo(ObjectListView listView, ListViewHitTestInfo hit)
        {
            this.listView = listView;
            this.hit = hit;
            if (hit == null || hit.Item == null)
            {
                Location = HitLocation.Nothing;
                ElementID = EditState.None;
                return;
            }
            Location = HitLocation.Item;
            if ((hit.Location & ListViewHitTestLocations.Image) != 0)
                ElementID = EditState.Image;
            else
                ElementID = EditState.Text;
        }

        public ObjectListView ListView { get { return listView; } }

        public CellData Item { get { return hit == null ? null : hit.Item as CellData; } }

        public ListColumn Column { get; set; }

        public HitLocation Location { get; set; }

        /// <summary>The part of the cell that was hit.</summary>
        public EditState ElementID { get; set; }

        public EditState State { get { return ElementID; } set { ElementID = value; } }

        /// <summary>The object of the row that was hit, or null.</summary>
        public object GetSource()
        {
            CellData item = Item;
            return item == null ? null : item.GetRowObject();
        }
    }
}
