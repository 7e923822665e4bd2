/*
 * Supplies menu colors to the WinForms professional renderer by overriding ProfessionalColorTable
 * properties. Each property reads its value from the ThemePalette held in owner at the moment it
 * is asked. Because nothing is cached, colors changed through the palette's setters show up the
 * next time the renderer queries the table. Only five palette colors are read here, so several
 * properties share one: the pressed and selected states reuse the item-selected pair, and the
 * image margin and drop-down background reuse the menu strip pair. Properties not overridden keep
 * the base table's values.
 */
using System.Drawing;
using Theming;
using System.Windows.Forms;

namespace MenuRendering
{
    partial class MenuColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Typed as object and cast to ThemePalette by every static helper below. Assigning any
        /// other type makes the next property read throw InvalidCastException, and null makes it
        /// throw NullReferenceException.
        /// </summary>
        public object owner;

        /// <summary>
        /// The palette is kept by reference because ThemePalette is a class, so later setter calls
        /// on it are seen through this table.
        /// </summary>
        public MenuColorTable(ThemePalette a)
        {
            ReportFailure();
            InitializeInstance(this);
            owner = a;
        }

        public override Color MenuBorder
        {
            get
            {
                return GetMenuBorderColor(owner);
            }
        }

        public override Color MenuStripGradientBegin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetMenuStripBeginColor(owner);
            }
        }

        public override Color MenuStripGradientEnd
        {
            get
            {
                return GetMenuStripEndColor(owner);
            }
        }

        public override Color MenuItemBorder
        {

            get
            {
                return GetMenuBorderColor(owner);
            }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return GetMenuItemSelectedBeginColor(owner);
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return GetMenuItemSelectedEndColor(owner);
            }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return GetMenuItemSelectedBeginColor(owner);
            }
        }

        /// <summary>
        /// The pressed gradient's begin and middle stops are the same color, so only the end stop
        /// differs.
        /// </summary>
        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return GetMenuItemSelectedBeginColor(owner);
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return GetMenuItemSelectedEndColor(owner);
            }
        }

        /// <summary>
        /// The solid selection fill takes only the begin color of the selected pair.
        /// </summary>
        public override Color MenuItemSelected
        {
            get
            {
                return GetMenuItemSelectedBeginColor(owner);
            }
        }

        public override Color ImageMarginGradientBegin
        {
            get
            {
                return GetMenuStripBeginColor(owner);
            }

        }

        /// <summary>
        /// Image margin begin and middle share the strip begin color, leaving only the end stop
        /// different.
        /// </summary>
        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return GetMenuStripBeginColor(owner);
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return GetMenuStripEndColor(owner);
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                return GetMenuStripBeginColor(owner);
            }
        }

        public static void ReportFailure()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Shared by MenuBorder and MenuItemBorder, so the two borders always match.
        /// </summary>
        public static Color GetMenuBorderColor(object a)
        {
            return ((ThemePalette)a).GetMenuBorderColor();
        }

        public static Color GetMenuStripBeginColor(object a)
        {
            return ((ThemePalette)a).GetMenuStripBeginColor();
        }

        public static Color GetMenuStripEndColor(object a)
        {
            return ((ThemePalette)a).GetMenuStripEndColor();
        }

        public static Color GetMenuItemSelectedBeginColor(object a)
        {
            return ((ThemePalette)a).GetMenuItemSelectedBeginColor();
        }

        public static Color GetMenuItemSelectedEndColor(object a)
        {
            return ((ThemePalette)a).GetMenuItemSelectedEndColor();
        }
        internal static void InitializeInstance(object a) { }
    }
}
