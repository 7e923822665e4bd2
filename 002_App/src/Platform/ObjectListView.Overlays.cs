using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Elements;

namespace Platform
{
    public partial class ObjectListView
    {
        private static TextRenderingHint textRenderingHint = TextRenderingHint.SystemDefault;
        private static SmoothingMode smoothingMode = SmoothingMode.HighQuality;

        /// <summary>How text is drawn over the lists (overlays).</summary>
        public static TextRenderingHint GetTextRenderingHint() => textRenderingHint;

        /// <summary>How lines are drawn over the lists (overlays).</summary>
        public static SmoothingMode GetSmoothingMode() => smoothingMode;

        /// <summary>How opaque overlays are drawn over this list, from 0 (clear) to 255.</summary>
        public int OverlayTransparency { get; set; } = 128;

        /// <summary>The groups the rows are shown in, in order.</summary>
        public IList<Element> RowGroups { get; } = new List<Element>();
    }
}
