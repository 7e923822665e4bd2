using System.Drawing;
using System.Windows.Forms;

namespace Cells
{
    /// <summary>An item of an object list: one row, holding the object it shows.</summary>
    public class CellData : ListViewItem
    {
        private object rowObject;

        public CellData(object rowObject)
        {
            this.rowObject = rowObject;
        }

        public CellData(object rowObject, string text, object image) : base(text)
        {
            this.rowObject = rowObject;
            if (image is int)
                ImageIndex = (int)image;
            else if (image is string)
                ImageKey = (string)image;
        }

        /// <summary>The object shown in this row.</summary>
        public object GetRowObject()
        {
            return rowObject;
        }

        public object GetSnapshot()
        {
            return rowObject;
        }

        public void SetRowObject(object value)
        {
            rowObject = value;
        }

        /// <summary>The bounds of one cell of this row; empty when the row or the cell is not shown.</summary>
        public Rectangle GetSubItemBounds(int subItemIndex)
        {
            if (ListView == null || subItemIndex < 0 || subItemIndex >= SubItems.Count)
                return Rectangle.Empty;
            return SubItems[subItemIndex].Bounds;
        }
    }
}
