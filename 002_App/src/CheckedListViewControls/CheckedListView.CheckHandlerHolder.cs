/*
 * Paints one tree-style row of a checked list view: the row is indented by its depth in
 * fixed-width columns, connector lines run through ancestor columns, items with children get an
 * expand/collapse glyph, and the cell content is drawn after the indent. Render and HandleHitTest
 * use the same column arithmetic, with the glyph column at (depth - 1) * CreatedCount and the
 * content starting at depth * CreatedCount. Because of this, a click on the glyph lands on
 * EditState.Button. The static helpers at the end cast untyped arguments to a pen, the owning view
 * or its check handler.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Rendering.Decorations;
using Cells;
using HitTesting;
using Platform;

namespace CheckedListViewControls
{
    public partial class CheckedListView : CheckedListBase
    {
        public partial class CheckHandlerHolder : DecorationBase
        {
            static CheckHandlerHolder()
            {
                // CreatedCount serves as both the width of each indent column and the side of the
                // glyph square, in pixels.
                CreatedCount = 17;
            }

            public override void Render(Graphics graphics, Rectangle bounds)
            {
                DrawBackground(graphics, bounds);

                var item = GetAdapter();

                var contentBounds = GetContentBounds(bounds);

                var rectangle = contentBounds;
                // The glyph sits one column before the content: depth 3 gives an offset of (3 - 1)
                // * 17 = 34, and depth 1 gives 0.
                rectangle.Offset(((item.GetDepth() - 1) * CreatedCount), 0);
                rectangle.Width = CreatedCount;
                rectangle.Height = CreatedCount;
                rectangle.Y = CenterVertically(contentBounds, rectangle);

                // lineCenter is taken from the centred glyph square, so the horizontal connector
                // meets the middle of the glyph.
                int lineCenter = rectangle.Y + rectangle.Height / 2;

                // Connectors are painted before the glyph, so the glyph covers the line ends where
                // they overlap.
                if (GetIsActive())
                    PaintChildConnectors(graphics, bounds, GetLinePen(), item, lineCenter);

                if (item.HasChildren())
                    PaintGlyph(graphics, rectangle, item.IsOpen());

                // For depth 2 the content moves right by 34 pixels and loses 34 pixels of width,
                // which keeps its right edge fixed.
                int indent = item.GetDepth() * CreatedCount;
                contentBounds.Offset(indent, 0);
                contentBounds.Width -= indent;

                DrawContent(graphics, contentBounds);
            }

            protected virtual void PaintGlyph(Graphics graphics, Rectangle rectangle, bool expanded)
            {
                if (UseVisualStyles)
                    PaintVisualStyleGlyph(graphics, rectangle, expanded);
                else
                    RenderCircleWithoutVisualStyles(graphics, rectangle, expanded);
            }

            protected virtual bool UseVisualStyles { get { return !ForceClassicGlyphs && Application.RenderWithVisualStyles; } }

            protected virtual void PaintVisualStyleGlyph(Graphics graphics, Rectangle rectangle, bool expanded)
            {
                VisualStyleElement element;
                if (expanded)
                    element = VisualStyleElement.TreeView.Glyph.Opened;
                else
                    element = VisualStyleElement.TreeView.Glyph.Closed;

                var renderer = new VisualStyleRenderer(element);
                renderer.DrawBackground(graphics, rectangle);
            }

            protected virtual void RenderCircleWithoutVisualStyles(Graphics graphics, Rectangle rectangle, bool expanded)
            {
                // A fixed 8x8 box, inset 4 pixels from the column's left edge and centred
                // vertically, is drawn with a horizontal stroke. The vertical stroke is added only
                // when the item is collapsed, which turns the minus into a plus.
                int height = 8;
                int width = 8;
                int x = rectangle.X + 4;
                int y = rectangle.Y + rectangle.Height / 2 - 4;

                graphics.DrawRectangle(new Pen(SystemBrushes.ControlDark), x, y, width, height);
                graphics.FillRectangle(Brushes.White, x + 1, y + 1, width - 1, height - 1);
                graphics.DrawLine(Pens.Black, x + 2, y + 4, x + width - 2, y + 4);
                if (!expanded)
                {
                    graphics.DrawLine(Pens.Black, x + 4, y + 2, x + 4, y + height - 2);
                }
            }

            protected virtual void PaintChildConnectors(Graphics graphics, Rectangle bounds, Pen pen, CheckListItem item, int lineCenter)
            {
                // Columns are counted from the row's full bounds, so the first ancestor's column
                // starts at the row's left edge.
                var rectangle = bounds;
                rectangle.Width = CreatedCount;
                int top = rectangle.Top;

                IList<CheckListItem> ancestors = item.GetAncestors();
                foreach (var ancestor in ancestors)
                {
                    // An ancestor's column gets a full-height line only when that ancestor is
                    // not a last sibling.
                    if (!ancestor.IsLastSibling())
                    {
                        int lineX = rectangle.Left + rectangle.Width / 2;
                        graphics.DrawLine(pen, lineX, top, lineX, rectangle.Bottom);
                    }
                    // Each ancestor uses one column whether or not a line was drawn, so after the
                    // loop the rectangle sits on the item's own column.
                    rectangle.Offset(CreatedCount, 0);
                }

                int x = rectangle.Left + rectangle.Width / 2;
                graphics.DrawLine(pen, x, lineCenter, rectangle.Right, lineCenter);

                // Cases for the item's vertical line: a middle sibling gets a full-height line, a
                // last sibling gets top to centre (an elbow), a first child that is not last gets
                // centre to bottom, and an only child gets none.
                if (!item.IsFirstChild())
                {
                    if (!item.IsLastSibling())
                        graphics.DrawLine(pen, x, top, x, rectangle.Bottom);
                    else
                        graphics.DrawLine(pen, x, top, x, lineCenter);
                }
                else if (!item.IsLastSibling())
                {
                    graphics.DrawLine(pen, x, lineCenter, x, rectangle.Bottom);
                }
            }

            protected override void HandleHitTest(Graphics graphics, HitTestInfo hitTestResult, int x, int y)
            {
                var item = GetAdapter();
                var rectangle = CellBounds;

                // Only items with children test the glyph column. Afterwards the rectangle is
                // reset to CellBounds so that the content indent below starts from the cell's left
                // edge.
                if (item.HasChildren())
                {
                    rectangle.Offset(((item.GetDepth() - 1) * CreatedCount), 0);
                    rectangle.Width = CreatedCount;

                    if (rectangle.Contains(x, y))
                    {
                        hitTestResult.ElementID = EditState.Button;
                        return;
                    }

                    rectangle = CellBounds;
                }

                int indent = item.GetDepth() * CreatedCount;
                rectangle.X += indent;
                rectangle.Width -= indent;

                // Points inside the indent area, including the empty glyph column of a childless
                // item, report None. Only points at or right of the content edge go to the
                // standard hit test.
                bool IsButton = x >= rectangle.Left;

                if (IsButton)
                    StandardHitTest(graphics, hitTestResult, rectangle, x, y);
                else
                    hitTestResult.ElementID = EditState.None;
            }

            protected override Rectangle HandleGetEditRectangle(Graphics graphics, Rectangle bounds, CellData cellData, int cellIndex, Size EditSize)
            {
                return AlignEditRectangle(graphics, bounds, EditSize);
            }

            internal static Color GetAccentColor()
            {
                return Color.Blue;
            }

            internal static void SetPenDashStyle(object pen, DashStyle dashStyle)
            {
                ((Pen)pen).DashStyle = dashStyle;
            }

            internal static object GetOwnerContext(object owner)
            {
                // The owner must be a CheckedListView, otherwise the cast throws
                // InvalidCastException.
                return ((CheckedListView)owner).checkHandler;
            }

            internal static object ResolveValue(object handler, object value)
            {
                // The handler argument must be a CheckHandler, and the row lookup is passed to its
                // FindRow.
                return ((CheckHandler)handler).FindRow(value);
            }
        }
    }
}
