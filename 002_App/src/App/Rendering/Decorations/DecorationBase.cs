using System.Drawing;
using System.Windows.Forms;
using App.Rendering2;
using Cells;
using HitTesting;
using Platform;
using Rendering.ListView;

namespace App.Rendering.Decorations
{
    /// <summary>
    /// Draws a cell of an object list for its column, or something over a row of the list. While
    /// a cell is drawn or hit-tested it knows the list, the row's item and object, the cell and
    /// its bounds.
    /// </summary>
    public class DecorationBase : ItemRenderer, IDocumentEditor
    {
        /// <summary>The list being drawn.</summary>
        public ObjectListView Owner { get; set; }

        /// <summary>The item of the row being drawn.</summary>
        public CellData Document { get; set; }

        /// <summary>The cell being drawn.</summary>
        public DocumentStyle Format { get; set; }

        /// <summary>The object of the row being drawn.</summary>
        public object ItemKey { get; set; }

        /// <summary>The bounds of the cell being drawn.</summary>
        public Rectangle CellBounds { get; set; }

        public CellData ListItem()
        {
            return Document;
        }

        /// <summary>The bounds of the whole row being drawn; empty without a row.</summary>
        public Rectangle RowBounds()
        {
            return Document == null ? Rectangle.Empty : Document.Bounds;
        }

        public virtual bool RenderItem(DrawListViewItemEventArgs e, Graphics g, Rectangle itemBounds, object rowObject)
        {
            return false;
        }

        public virtual bool RenderSubItem(DrawListViewSubItemEventArgs e, Graphics g, Rectangle cellBounds, object rowObject)
        {
            Owner = e.Item == null ? null : e.Item.ListView as ObjectListView;
            Document = e.Item as CellData;
            Format = e.SubItem as DocumentStyle;
            ItemKey = rowObject;
            CellBounds = cellBounds;
            Render(g, cellBounds);
            return true;
        }

        public virtual void HitTest(HitTestInfo hitTestInfo, int x, int y)
        {
            Owner = hitTestInfo.ListView;
            Document = hitTestInfo.Item;
            ItemKey = hitTestInfo.GetSource();
            CellBounds = Document == null || hitTestInfo.Column == null ? Rectangle.Empty : Document.GetSubItemBounds(hitTestInfo.Column.Index);
            using (Graphics g = Owner.CreateGraphics())
                HandleHitTest(g, hitTestInfo, x, y);
        }

        public virtual Rectangle GetEditRectangle(Graphics g, Rectangle cellBounds, CellData item, int subItemIndex, Size preferredSize)
        {
            Document = item;
            ItemKey = item == null ? null : item.GetRowObject();
            CellBounds = cellBounds;
            return HandleGetEditRectangle(g, cellBounds, item, subItemIndex, preferredSize);
        }

        /// <summary>Draws over the list; nothing by default.</summary>
        public virtual void Draw(ObjectListView listView, Graphics graphics, Rectangle area)
        {
        }

        /// <summary>Draws the cell: its background, then its text.</summary>
        public virtual void Render(Graphics graphics, Rectangle bounds)
        {
            DrawBackground(graphics, bounds);
            DrawContent(graphics, GetContentBounds(bounds));
        }

        protected virtual void HandleHitTest(Graphics graphics, HitTestInfo hitTestInfo, int x, int y)
        {
            StandardHitTest(graphics, hitTestInfo, CellBounds, x, y);
        }

        protected virtual Rectangle HandleGetEditRectangle(Graphics graphics, Rectangle cellBounds, CellData item, int subItemIndex, Size preferredSize)
        {
            return AlignEditRectangle(graphics, cellBounds, preferredSize);
        }

        protected bool IsSelected()
        {
            return Document != null && Document.Selected;
        }

        protected virtual void DrawBackground(Graphics graphics, Rectangle bounds)
        {
            Color color = IsSelected() ? SystemColors.Highlight : Document != null ? Document.BackColor : SystemColors.Window;
            using (Brush brush = new SolidBrush(color))
                graphics.FillRectangle(brush, bounds);
        }

        protected virtual void DrawContent(Graphics graphics, Rectangle bounds)
        {
            string text = Format != null ? Format.Text : Document != null ? Document.Text : "";
            Color color = IsSelected() ? SystemColors.HighlightText : Document != null ? Document.ForeColor : SystemColors.WindowText;
            Font font = Document != null ? Document.Font : Control.DefaultFont;
            TextRenderer.DrawText(graphics, text, font, bounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        /// <summary>The cell bounds less the column's cell padding.</summary>
        protected virtual Rectangle GetContentBounds(Rectangle bounds)
        {
            Rectangle? padding = null;
            if (Owner != null && Format != null && Document != null)
            {
                int column = Document.SubItems.IndexOf(Format);
                if (column >= 0 && column < Owner.Columns.Count)
                    padding = Owner.GetColumn(column).CellPadding;
            }
            if (!padding.HasValue)
                return bounds;
            Rectangle p = padding.Value;
            return new Rectangle(bounds.X + p.Left, bounds.Y + p.Top, bounds.Width - p.Left - p.Width, bounds.Height - p.Top - p.Height);
        }

        /// <summary>The top that centres the inner rectangle vertically in the outer one.</summary>
        protected int CenterVertically(Rectangle outer, Rectangle inner)
        {
            return outer.Top + (outer.Height - inner.Height) / 2;
        }

        /// <summary>A hit inside the bounds is a hit on the cell's text.</summary>
        protected void StandardHitTest(Graphics graphics, HitTestInfo hitTestInfo, Rectangle bounds, int x, int y)
        {
            hitTestInfo.ElementID = bounds.Contains(x, y) ? EditState.Text : EditState.None;
        }

        /// <summary>An editor of the preferred size at the left of the bounds, centred vertically.</summary>
        protected Rectangle AlignEditRectangle(Graphics graphics, Rectangle bounds, Size preferredSize)
        {
            int width = preferredSize.Width > 0 ? System.Math.Min(preferredSize.Width, bounds.Width) : bounds.Width;
            int height = System.Math.Min(preferredSize.Height, bounds.Height);
            return new Rectangle(bounds.X, bounds.Y + (bounds.Height - height) / 2, width, height);
        }
    }
}
