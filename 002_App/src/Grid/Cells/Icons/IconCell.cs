/*
 * Wraps a single Icon as a drawable grid cell value. Drawing paints the icon scaled into the given
 * area, measuring reports its natural pixel size, and cloning builds a new cell through the copy
 * constructor. A null icon makes the cell draw nothing and measure as empty. Each internal static
 * helper wraps one cast-and-call on object arguments, such as reading a cell's icon, cloning an
 * icon or drawing onto a Graphics.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using DevAge.Properties;
using GraphicsScopes;
using GraphicsScopes;
using Icons;
using Measuring;

namespace Grid.Cells.Icons
{
    [Serializable]
    public partial class IconCell : IDrawable, IIconHolder, global::Drawing.Anchoring.CellValue, ICloneable
    {
        [DefaultValue(null)]
        public Icon Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cast holds because the field is assigned only from this setter or from
                // another cell's field.
                return (Icon)iconValue;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                iconValue = value;
            }
        }

        /// <summary>
        /// Typed as object, but holds only an Icon or null.
        /// </summary>
        private object iconValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDraw(GraphicsScope scope, RectangleF area)
        {
            // With no icon, the area is left unpainted.
            if (Value == null)
            {
                return;
            }

            // Rectangle.Round rounds each coordinate and dimension to the nearest integer, so
            // (0.4, 1.6, 15.7, 16.2) becomes (0, 2, 16, 16), and DrawIcon scales the icon to fill
            // that rectangle.
            scope.Graphics().DrawIcon(Value, Rectangle.Round(area));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override SizeF OnMeasureContent(MeasureContext context, SizeF maxSize)
        {
            if (Value == null)
            {
                return SizeF.Empty;
            }

            // maxSize is not consulted, so a 32x32 icon reports 32x32 even when less space is
            // offered.
            return (SizeF)Value.Size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Clone()
        {
            return new IconCell(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized()
        {
            global::Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIconValue(object cell)
        {
            return ((IconCell)cell).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CloneIcon(object icon)
        {
            return ((Icon)icon).Clone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphicsFromContext(object scope)
        {
            return ((GraphicsScope)scope).Graphics();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rectangle RoundToRectangle(RectangleF area)
        {
            return Rectangle.Round(area);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawIconOnGraphics(object graphics, object icon, Rectangle bounds)
        {
            ((Graphics)graphics).DrawIcon((Icon)icon, bounds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetIconSize(object icon)
        {
            return ((Icon)icon).Size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SizeF ToSizeF(Size size)
        {
            return (SizeF)size;
        }
        public IconCell()
        {
        }

        public IconCell(IconCell other) : base(other)
        {
        	// Copies the reference, so both cells share one Icon object; CloneIcon is the helper
        	// that makes a separate icon.
        	iconValue = other.iconValue;
        }
    }
}
