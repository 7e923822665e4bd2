/*
 * Holds the eight colors of one theme as private fields, each with a plain get/set pair, and fills
 * them with fixed defaults in its constructor. The color tables call these getters each time the
 * renderer asks them for a color, so a setter call made after construction changes what they
 * return next. Setters store the value as given, with no checks.
 */
using System.Drawing;

namespace Theming
{
    partial class ThemePalette
    {
        Color menuBorderColor;
        Color menuStripBeginColor;
        Color menuStripEndColor;
        Color gripLightColor;
        Color gripDarkColor;
        Color imageMarginColor;
        Color menuItemSelectedBeginColor;
        Color menuItemSelectedEndColor;

        public Color GetMenuBorderColor()
        {
            return menuBorderColor;
        }

        public void SetMenuBorderColor(Color a)
        {
            menuBorderColor = a;
        }

        public Color GetMenuStripBeginColor()
        {
            return menuStripBeginColor;
        }

        public void SetMenuStripBeginColor(Color a)
        {
            menuStripBeginColor = a;
        }

        public Color GetMenuStripEndColor()
        {
            return menuStripEndColor;
        }

        public void SetMenuStripEndColor(Color a)
        {
            menuStripEndColor = a;
        }

        public Color GetGripLightColor()
        {
            return gripLightColor;
        }

        public void SetGripLightColor(Color a)
        {
            gripLightColor = a;
        }

        public Color GetGripDarkColor()
        {
            return gripDarkColor;
        }

        public void SetGripDarkColor(Color a)
        {
            gripDarkColor = a;
        }

        public Color GetImageMarginColor()
        {
            return imageMarginColor;
        }

        public void SetImageMarginColor(Color a)
        {
            imageMarginColor = a;
        }

        public Color GetMenuItemSelectedBeginColor()
        {
            return menuItemSelectedBeginColor;
        }

        public void SetMenuItemSelectedBeginColor(Color a)
        {
            menuItemSelectedBeginColor = a;
        }

        public Color GetMenuItemSelectedEndColor()
        {
            return menuItemSelectedEndColor;
        }

        public void SetMenuItemSelectedEndColor(Color a)
        {
            menuItemSelectedEndColor = a;
        }

        /// <summary>
        /// In the defaults, the border, strip, grip and image-margin colors have equal red, green
        /// and blue parts, so they are grays. The strip runs from 64 to 90 and the grip from 90 to
        /// 150. The two selection colors have zero blue and differ only in red, 217 versus 180.
        /// </summary>
        public ThemePalette()
        {
            ReportFailure();
            InitializeInstance(this);
            SetMenuBorderColor(CreateColor(100, 100, 100));
            SetMenuStripBeginColor(CreateColor(64, 64, 64));
            SetMenuStripEndColor(CreateColor(90, 90, 90));
            SetGripDarkColor(CreateColor(90, 90, 90));
            SetGripLightColor(CreateColor(150, 150, 150));
            SetImageMarginColor(CreateColor(200, 200, 200));
            SetMenuItemSelectedBeginColor(CreateColor(217, 113, 0));
            SetMenuItemSelectedEndColor(CreateColor(180, 113, 0));
        }

        public static void ReportFailure()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Color.FromArgb with three arguments sets alpha to 255, so every default is fully opaque.
        /// Any part outside 0 to 255 throws ArgumentException.
        /// </summary>
        public static Color CreateColor(int a, int b, int c)
        {
            return Color.FromArgb(a, b, c);
        }
        internal static void InitializeInstance(object a) { }
    }
}
