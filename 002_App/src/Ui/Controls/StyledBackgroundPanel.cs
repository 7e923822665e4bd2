using System;
using System.Drawing;
using System.Collections;
using App.Comparison2;
using GraphicsScopes;
using GridItems;
using GridSheets;
using Measuring;
using Styling3;


namespace Ui.Controls
{
    /// <summary>
    /// A visual style with subtle shading in the background.
    /// </summary>
    [System.Serializable()]
    public partial class StyledBackgroundPanel : ContentElement
    {
        // Defaults
        private Color backColor;
        private App.Borders.CellBorder contentBox;
        private float scale;
        private BrushInfo displayMode;

        /// <summary>
        /// Background fill
        /// </summary>
        private object background;


        #region Constructor and properties
        /// <summary>
        /// The default constructor passes 45 to the float constructor before running Initialize.
        /// </summary>
        public StyledBackgroundPanel() : this(45.0F)
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the background fill color.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
            }
        }

        /// <summary>
        /// Gets the border drawn with this style.
        /// </summary>
        public App.Borders.CellBorder GetContentBox()
        {
            return this.contentBox;
        }

        /// <summary>
        /// Sets the border drawn with this style.
        /// </summary>
        public void SetContentBox(App.Borders.CellBorder value)
        {
            this.contentBox = value;
        }

        /// <summary>
        /// Gets the angle of the background shading.
        /// </summary>
        public float GetScale()
        {
            return this.scale;
        }

        /// <summary>
        /// Sets the angle of the background shading.
        /// </summary>
        public void SetScale(float value)
        {
            this.scale = value;
        }

        /// <summary>
        /// Gets the mode that selects the colors of the background shading.
        /// </summary>
        public BrushInfo GetDisplayMode()
        {
            return this.displayMode;
        }

        /// <summary>
        /// Sets the mode that selects the colors of the background shading.
        /// </summary>
        public void SetDisplayMode(BrushInfo value)
        {
            this.displayMode = value;
        }

        #endregion


        #region IClonable implementation
        /// <summary>
        /// Returns a clone of this object.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone()
        {
            return new StyledBackgroundPanel(this);
        }

        #endregion

        #region Drawing
        /// <summary>
        /// Gets the content rectangle inside specified background rectangle.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="rc"></param>
        /// <returns>Returns the content rectangle inside the border.</returns>
        public override RectangleF GetBackgroundContentRectangle(MeasureContext e, RectangleF rc)
        {
            // Shrinks the rectangle by the border first, so the base class only sees the area
            // inside the border.
            rc = contentBox.GetContentRectangle(rc);

            return base.GetBackgroundContentRectangle(e, rc);
        }

        /// <summary>
        /// Gets the required space for the background in pixels.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="proposedSpace"></param>
        /// <returns>Returns the extent defined by the border line type.</returns>
        public override SizeF GetBackgroundExtent(MeasureContext e, SizeF proposedSpace)
        {
            SizeF sz1;
            SizeF sz2;

            // The base extent is computed and then overwritten, so only the border's extent is
            // returned; the base result is not kept.
            sz1 = base.GetBackgroundExtent(e, proposedSpace);
            sz1 = this.contentBox.GetExtent(proposedSpace);

            sz2 = sz1;

            return sz2;
        }

        /// <summary>
        /// Draws the background and the border of this visual style.
        /// </summary>
        /// <param name="g">The graphics used for drawing.</param>
        /// <param name="rect">The boundaries of the area to draw in.</param>
        protected override void OnDraw(GraphicsScopes.GraphicsScope g, RectangleF rect)
        {
            // The background is drawn before the border so that the border stays visible on top of
            // the fill.
            OnDrawBackground(g, rect);
            DrawContent(g, rect);
        }

        /// <summary>
        /// Draws the border of this visual style.
        /// </summary>
        /// <param name="g">The graphics used for drawing.</param>
        /// <param name="rect">The boundaries of the area to draw in.</param>
        protected virtual void DrawContent(GraphicsScopes.GraphicsScope g, RectangleF rect)
        {
            // contentBox is used without a null check, so a border must be set before drawing or
            // measuring.
            contentBox.Draw(g, rect);
        }

        /// <summary>
        /// Draws the background of this visual style.
        /// </summary>
        /// <param name="g">The graphics used for drawing.</param>
        /// <param name="rect">The boundaries of the area to draw in.</param>
        protected virtual void OnDrawBackground(GraphicsScopes.GraphicsScope g, RectangleF rect)
        {
            Color c;
            Color c2;
            Color c3;

            // Negative amounts darken and positive ones lighten BackColor; the three derived
            // colors are computed on every draw.
            c = Shade(BackColor, -0.200F);
            c2 = Shade(BackColor, 0.500F);
            // c3 is the midpoint between the system highlight color and the lightened back color,
            // so it follows the current system theme.
            c3 = BlendColors(GetKnownColor(System.Drawing.KnownColor.Highlight), c2);

            // Button state wins over display mode: Pressed and Hot shading apply whatever
            // GetDisplayMode returns.
            if (GetStyleOf(this) == ButtonStyle.Pressed)
            {
                // Pressed fills flat with the highlight blend, since start and end colors are the
                // same.
                SetPainterColor(background, c3);
                SetSurfaceColor(background, c3);
            }
            else if (GetStyleOf(this) == ButtonStyle.Hot)
            {
                // Hot runs from the darker shade to the lighter one, the reverse of the Gradient
                // mode order below.
                SetPainterColor(background, c);
                SetSurfaceColor(background, c2);
            }
            else if (GetDisplayMode() == BrushInfo.Gradient)
            {
                // Gradient mode runs from the lighter shade to the darker one.
                SetPainterColor(background, c2);
                SetSurfaceColor(background, c);
            }
            else if (GetDisplayMode() == BrushInfo.Solid)
            {
                SetPainterColor(background, BackColor);
                SetSurfaceColor(background, BackColor);
            }
            else
            {
                SetPainterColor(background, System.Drawing.Color.Empty);
                SetSurfaceColor(background, System.Drawing.Color.Empty);
            }

            // The angle and the draw call apply in every branch, including the empty-color one.
            SetSurfaceScale(background, GetScale());
            DrawWithContext(background, g, rect);
        }

        #endregion
        internal static void Initialize() => Diagnostics2.Bootstrapper.Initialize();
        internal static bool AlwaysTrue() => true;

        internal static bool AlwaysFalse() => false;

        internal static Color GetKnownColor(System.Drawing.KnownColor knownColor) => Color.FromKnownColor(knownColor);
        internal static Color Shade(Color color, float amount) => Rendering.GraphicsHelpers.AdjustColorBrightness(color, amount);
        internal static Color GetBackColorOf(object panel) => ((StyledBackgroundPanel)panel).BackColor;
        internal static App.Borders.CellBorder GetContentBoxOf(object panel) => ((StyledBackgroundPanel)panel).GetContentBox();
        internal static float GetScaleOf(object panel) => ((StyledBackgroundPanel)panel).GetScale();
        internal static void InvokeOnDrawBackground(object panel, object graphics, RectangleF rect) => ((StyledBackgroundPanel)panel).OnDrawBackground((GraphicsScopes.GraphicsScope)graphics, rect);
        internal static void InvokeDrawContent(object panel, object graphics, RectangleF rect) => ((StyledBackgroundPanel)panel).DrawContent((GraphicsScopes.GraphicsScope)graphics, rect);

        internal static Color BlendColors(Color first, Color second) => Rendering.GraphicsHelpers.MidpointColor(first, second);
        internal static ButtonStyle GetStyleOf(object element) => ((ContentElement)element).Style;
        internal static void SetPainterColor(object gradient, System.Drawing.Color color) => ((Rendering.Gradients.GradientBackground)gradient).SetStartColor(color);
        internal static void SetSurfaceColor(object gradient, System.Drawing.Color color) => ((Rendering.Gradients.GradientBackground)gradient).SetEndColor(color);
        internal static void SetSurfaceScale(object gradient, float angle) => ((Rendering.Gradients.GradientBackground)gradient).SetAngle(angle);
        internal static void DrawWithContext(object drawable, object graphics, System.Drawing.RectangleF rect) => ((IDrawable)drawable).Draw((GraphicsScopes.GraphicsScope)graphics, rect);
    }
}

namespace Sorting
{
    public partial class MultiColumnComparer : IComparer
    {
        private object defaultComparer;   // default comparer
        private object secondaryColumns;   // indexes of secondary columns

        /// <summary>
        /// Constructs a new multi-column comparer.
        /// </summary>
        /// <param name="secondarySortColumns">
        /// Column indexes of secondary sorting.
        /// </param>
        public MultiColumnComparer(params int[] secondarySortColumns)
        {
            Unreachable();
            // The default comparer is created before InitializeInstance runs, so it already exists
            // when that call is made.
            defaultComparer = new SortKeyComparer();
            InitializeInstance(this);
            // The params array is stored as given, so a caller changing that array later changes
            // the sort order.
            secondaryColumns = secondarySortColumns;
        }

        /// <summary>
        /// Implements a default comparer for row sorting.
        /// </summary>
        /// <param name="x">First item to compare.</param>
        /// <param name="y">Second item to compare.</param>
        /// <returns>Returns a positive value, zero or a negative value dependent whether x is greater, equal or less than y.</returns>
        public virtual int Compare(object x, object y)
        {
            int n;
            // The secondary columns are compared only when the main comparer reports the two items
            // as equal.
            if (0 == (n = CompareWith(this.defaultComparer, x, y)))
            {
                // Both items are read from the grid of x, so x and y are taken to belong to the
                // same grid.
                GridSheet grid = (GridSheet)GetGrid((GridItem)x);
                RangeModel.TextRange range1 = GetRange((GridItem)x);
                // Only the start row of each item's range is used to find the cells in the
                // secondary columns.
                int i = range1.Start.GetRow();
                RangeModel.TextRange range2 = GetRange((GridItem)y);
                int cnt = range2.Start.GetRow();
                global::Controls.Views.GridCell cell1, cell2;

                // Columns are tried in the order given to the constructor; with no secondary
                // columns, a tie from the main comparison stays 0.
                for (int j = 0; j < ((int[])this.secondaryColumns).Length; j++)
                {
                    cell1 = (global::Controls.Views.GridCell)GetCell2(grid, i, ((int[])this.secondaryColumns)[j]);
                    cell2 = (global::Controls.Views.GridCell)GetCell2(grid, cnt, ((int[])this.secondaryColumns)[j]);

                    // The same comparer that decides the main order also compares the cells of
                    // each secondary column.
                    n = CompareWith(this.defaultComparer, cell1, cell2);
                    if (n != 0)
                    {
                        // The first column that differs decides the result, and later columns are
                        // not looked at.
                        break;
                    }
                }
            }

            // Returns 0 only when the main comparison and every secondary column are equal.
            return n;
        }

        internal static void Unreachable() => Diagnostics2.Bootstrapper.Initialize();
        internal static bool AlwaysTrue() => true;

        internal static bool AlwaysFalse() => false;
        internal static int CompareWith(object comparer, object first, object second) => ((IComparer)comparer).Compare(first, second);
        internal static object GetGrid(object item) => ((GridItem)item).Grid;
        internal static RangeModel.TextRange GetRange(object item) => ((GridItem)item).Range;
        internal static object GetCell2(object grid, int row, int column) => ((GridControls.GridBase2)grid).GetCell(row, column);
        internal static void InitializeInstance(object a) { }
    }
}

namespace Comparers
{
    public partial class DefaultComparer : IComparer
    {
        public DefaultComparer()
        {
            Unreachable();
            InitializeInstance(this);
        }

        /// <summary>
        /// Throws InvalidCastException when first is not IComparable.
        /// </summary>
        internal static int CompareValues(object first, object second) => ((IComparable)first).CompareTo(second);
        internal static object GetGridOf(object item) => ((GridItem)item).Grid;
        /// <summary>
        /// Uses culture-sensitive string ordering; a null first argument throws.
        /// </summary>
        internal static int CompareStrings(object first, object second) => ((string)first).CompareTo((string)second);
        internal static bool AlwaysTrue() => true;
        internal static bool AlwaysFalse() => false;
        internal static void Unreachable() => Diagnostics2.Bootstrapper.Initialize();
        internal static void InitializeInstance(object a) { }
    }
}

namespace Exceptions
{
    /// <summary>
    /// Exception thrown when a problem occured.
    /// </summary>
    [System.Serializable()]
    public partial class ProcessingException : ApplicationException
    {
        internal static void Unreachable() => Diagnostics2.Bootstrapper.Initialize();
        internal static bool AlwaysTrue() => true;
        internal static bool AlwaysFalse() => false;
    }
}

namespace Exceptions.Serializable
{
    [System.Serializable()]
    public class SerializableProcessingException : Exceptions.ProcessingException
    {
        /// <summary>
        /// This constructor restores the exception from serialized data through the base
        /// constructor.
        /// </summary>
        protected SerializableProcessingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            Unreachable2();
        }

        internal static void Unreachable2() => Diagnostics2.Bootstrapper.Initialize();
        internal static object GetMessage(object exception) => ((System.Exception)exception).Message;
        internal static bool AlwaysTrue33() => true;
        internal static bool AlwaysFalse33() => false;
        public SerializableProcessingException(System.Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
