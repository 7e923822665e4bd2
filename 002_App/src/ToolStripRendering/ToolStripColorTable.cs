/*
 * Supplies tool strip colors to the WinForms professional renderer, reading them from a
 * ThemePalette on every property access rather than caching them. It draws only on the palette's
 * menu strip pair, border and grip colors, so it matches the menu table in those areas. The static
 * helpers take object and cast it, so they throw if given anything but a ThemePalette. The palette
 * can be swapped with SetPalette after construction, and the next read uses the new one.
 */
using System.Drawing;
using Theming;
using System.Windows.Forms;

namespace ToolStripRendering
{
    partial class ToolStripColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// If this is set to null, every overridden property throws NullReferenceException when it
        /// is read.
        /// </summary>
        ThemePalette palette;

        public ThemePalette GetPalette()
        {
            return palette;
        }

        public void SetPalette(ThemePalette a)
        {
            palette = a;
        }

        public override Color ToolStripGradientBegin
        {
            get
            {
                return GetBeginColor(GetPalette());
            }
        }

        public override Color ToolStripGradientEnd
        {
            get
            {
                return GetEndColor(GetPalette());
            }
        }

        /// <summary>
        /// The middle stop repeats the begin color, so the first two gradient stops are identical.
        /// </summary>
        public override Color ToolStripGradientMiddle
        {
            get
            {
                return GetBeginColor(GetPalette());
            }
        }

        public override Color ToolStripBorder
        {
            get
            {
                return GetBorderColor(GetPalette());
            }
        }

        public override Color GripDark
        {
            get
            {
                return GetGripDarkColor(GetPalette());
            }
        }

        public override Color GripLight
        {
            get
            {
                return GetGripLightColor(GetPalette());
            }
        }

        /// <summary>
        /// The content panel and image margin reuse the same begin/end pair as the strip itself.
        /// </summary>
        public override Color ToolStripContentPanelGradientBegin
        {
            get
            {
                return GetBeginColor(GetPalette());
            }
        }

        public override Color ToolStripContentPanelGradientEnd
        {
            get
            {
                return GetEndColor(GetPalette());
            }
        }

        public override Color ImageMarginGradientBegin
        {
            get
            {
                return GetBeginColor(GetPalette());
            }
        }

        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return GetBeginColor(GetPalette());
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return GetEndColor(GetPalette());
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                return GetBeginColor(GetPalette());
            }
        }

        /// <summary>
        /// The given palette is stored by reference. A null argument is accepted here and only
        /// fails later, when a color is read.
        /// </summary>
        public ToolStripColorTable(ThemePalette a)
        {
            ReportFailure();
            InitializeInstance(this);
            SetPalette(a);
        }

        public static void ReportFailure()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        public static Color GetBeginColor(object a)
        {
            return ((ThemePalette)a).GetMenuStripBeginColor();
        }

        public static Color GetEndColor(object a)
        {
            return ((ThemePalette)a).GetMenuStripEndColor();
        }

        public static Color GetBorderColor(object a)
        {
            return ((ThemePalette)a).GetMenuBorderColor();
        }

        /// <summary>
        /// The grip colors are the only palette colors this table reads that the menu table never
        /// does.
        /// </summary>
        public static Color GetGripDarkColor(object a)
        {
            return ((ThemePalette)a).GetGripDarkColor();
        }

        public static Color GetGripLightColor(object a)
        {
            return ((ThemePalette)a).GetGripLightColor();
        }
        internal static void InitializeInstance(object a) { }
    }
}
