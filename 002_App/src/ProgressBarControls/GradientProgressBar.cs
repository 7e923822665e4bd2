/*
 * Paints a WinForms panel as a percentage progress bar with a left title block, a gradient track
 * and fill, and label, value and percentage captions. The value and text setters only store state
 * and request no repaint, so new values show on the next paint, where OnPaint calls DrawBar.
 * DrawBar works out every rectangle from the client size, innerPadding, barOffset and
 * currentValue. The Value and Maximum pair converts between a caller's units and the stored 0 to
 * 100 percent. Mouse handlers focus the control and start a drag of the control itself once a
 * left-button move passes a distance threshold.
 */
using Diagnostics2;
using States2;
using Ui.Progress;
using GraphicsToolkit;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace ProgressBarControls
{
    public partial class GradientProgressBar : Panel, IProgressIndicator

	{
		/// <summary>
		/// Title block gradient, set only by UpdateGradientColors; the constructor passes 99, which
		/// falls to the default case and makes both ends DimGray.
		/// </summary>
		Color titleStartColor;
		Color titleEndColor;
		int   styleIndex;
		/// <summary>
		/// Fill gradient for the progress part, overwritten by both SetHoverState and
		/// SetCurrentValue, so whichever of them ran last decides the colors.
		/// </summary>
		Color barStartColor;
		Color barEndColor;
		/// <summary>
		/// Progress held as a percent; the Value setter keeps it within 0..100, but SetCurrentValue
		/// stores any int as given. At 0 or below no fill is drawn.
		/// </summary>
		int   currentValue;
		/// <summary>
		/// Picks green or red for the fill and the track shadow; DrawBar and SetCurrentValue
		/// compare it only with HoverState.Normal.
		/// </summary>
		HoverState hoverState;

		/// <summary>
		/// Set once a drag starts, so later moves during the same press do nothing; cleared again
		/// on mouse down and mouse up.
		/// </summary>
		private bool       isDragging;

        /// <summary>
        /// Compared with the squared pointer distance, not the distance itself, so 40 means a move
        /// of more than about 6.3 pixels; zero or less turns dragging off.
        /// </summary>
        readonly int minDragDelta;
        /// <summary>
        /// Press position in client coordinates, the origin for measuring the drag distance.
        /// </summary>
        int mouseDownX;
        int mouseDownY;
        /// <summary>
        /// Passed as the int argument of every rounded fill in DrawBar.
        /// </summary>
        int textPadding;
        int labelWidth;
        int percentageTextWidth;
        /// <summary>
        /// Width kept free to the left of the track for the title block; at 0 or below the title
        /// block is skipped and the track starts at the left padding.
        /// </summary>
        int barOffset;
        /// <summary>
        /// Inset used by every layout rectangle; a default Padding is zero on all sides until
        /// SetInnerPadding is called.
        /// </summary>
        Padding innerPadding;
		Font font;
		
        Font captionFont;
        string mainText;
        string labelText;
        string percentageText;
        string titleText;
        /// <summary>
        /// Drag is allowed only while this is true; the constructor sets it as its last step.
        /// </summary>
        bool isReady;
        /// <summary>
        /// Scale for Value; while it is 0, Value reads 0 and every write stores 0.
        /// </summary>
        int maximum;
        public int GetTextPadding()
        {
            return textPadding;
        }
        public void SetTextPadding(int a)
        {
            textPadding = a;
        }
        public int GetLabelWidth()
        {
            return labelWidth;
        }
        public void SetLabelWidth(int a)
        {
            labelWidth = a;
        }
        public int GetPercentageTextWidth()
        {
            return percentageTextWidth;
        }
        public void SetPercentageTextWidth(int a)
        {
            percentageTextWidth = a;
        }
        public int GetBarOffset()
        {
            return barOffset;
        }
        public void SetBarOffset(int a)
        {
            barOffset = a;
        }
        public Padding GetInnerPadding()
        {
            return innerPadding;
        }
        public void SetInnerPadding(Padding a)
        {
            innerPadding = a;
        }
        /// <summary>
        /// Stores the font in the private field, hiding the inherited Control.Font, so only this
        /// field reaches DrawBar, where it draws the value text.
        /// </summary>
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }
        public Font GetCaptionFont()
        {
            return captionFont;
        }
        public void SetCaptionFont(Font a)
        {
            captionFont = a;
        }
        public string MainText
        {
            get
            {
                return mainText;
            }
            set
            {
                mainText = value;
            }
        }
        public string GetLabelText()
        {
            return labelText;
        }
        public void SetLabelText(string a)
        {
            labelText = a;
        }
        public string GetPercentageText()
        {
            return percentageText;
        }
        public void SetPercentageText(string a)
        {
            percentageText = a;
        }
        public string GetTitleText()
        {
            return titleText;
        }
        public void SetTitleText(string a)
        {
            titleText = a;
        }
        public int GetStyleIndex()
        {
            return styleIndex;
        }
        /// <summary>
        /// Sets only the title gradient: 0 and 1 start at OliveDrab, 2 and 3 at Goldenrod, and the
        /// odd indexes fade to Gray. Any other index, negatives included, gives flat DimGray.
        /// </summary>
        public void UpdateGradientColors(int a)
        {
            switch (a)
            {
                case 0:
                    titleStartColor = GetOliveDrab();
                    titleEndColor = GetDarkOliveGreen();
                    break;
                case 1:
                    titleStartColor = GetOliveDrab();
                    titleEndColor = GetGray();
                    break;
                case 2:
                    titleStartColor = GetGoldenrod();
                    titleEndColor = GetDarkGoldenrod();
                    break;
                case 3:
                    titleStartColor = GetGoldenrod();
                    titleEndColor = GetGray();
                    break;
                default:
                    titleStartColor = GetDimGray();
                    titleEndColor = GetDimGray();
                    break;
            }
        }
        public HoverState GetHoverState()
        {
            return hoverState;
        }
        /// <summary>
        /// Colors come from the state held before the assignment: a previous Hover gives green
        /// (0,200,0 to 0,128,0), anything else red. A later SetCurrentValue replaces these colors.
        /// </summary>
        public void SetHoverState(HoverState a)
        {
            if( hoverState != HoverState.Hover )
            {
                barStartColor = GetRed();
                barEndColor = GetDarkRed();
            }
            else
            {
                barStartColor = FromRgb(0, 200, 0);
                barEndColor = FromRgb(0, 128, 0);
            }
            hoverState = a;
        }
        public int GetCurrentValue()
        {
            return currentValue;
        }
        /// <summary>
        /// Recomputes the fill colors from the current hover state, Normal giving green (0,200,0 to
        /// 0,65,0) and any other state red, then stores the value unchecked.
        /// </summary>
        public void SetCurrentValue(int a)
        {
            if( hoverState == HoverState.Normal )
            {
                barStartColor = FromRgb(0, 200, 0);
                barEndColor = FromRgb(0, 65, 0);
            }
            else
            {
                barStartColor = GetRed();
                barEndColor = GetDarkRed();
            }
            currentValue = a;
        }
        public bool IsReady()
        {
            return isReady;
        }
        public void SetReady(bool a)
        {
            isReady = a;
        }

        /// <summary>
        /// Bootstrapper.Initialize runs first. SetCurrentValue follows SetHoverState(Normal), so
        /// the fill ends up green, and SetReady(true) comes last, so dragging opens only after the
        /// rest of setup.
        /// </summary>
        public GradientProgressBar()
        {
            LogInitialization();
            styleIndex = 0;
			currentValue = 50;
            minDragDelta = 40;
            ApplyControlStyles(this);
            // Face names come from Localization3.StringTable; the 10pt bold font draws the value
            // and the 8pt font draws the title, label and percentage captions.
            Font = new  Font( Localization3.StringTable.GetFormatName( 1938 ) , 10F, FontStyle.Bold);
            SetCaptionFont( new  Font( Localization3.StringTable.GetFormatName( 1952 ) ,8F));
			SetHoverState( HoverState.Normal );
			SetCurrentValue (50);
            SetTextPadding (10);
            SetControlMargin( this, new Padding (0) );
            SetLabelText (Localization3.StringTable.GetFormatName( 1966 ) );
			SetTitleText( Localization3.StringTable.GetFormatName( 1974 ) );
            MainText = Localization3.StringTable.GetFormatName( 1992 );
            SetPercentageText( Localization3.StringTable.GetFormatName( 2012 ) );
            SetLabelWidth (30);
            SetBarOffset (60);
            SetPercentageTextWidth (30);
            UpdateGradientColors (99);
			SetReady (true);
        }

        /// <summary>
        /// DrawBar fills the background with BackColor, so while focused the bar shows SandyBrown
        /// behind its parts.
        /// </summary>
        protected override void OnGotFocus(EventArgs a)
        {
            SetControlBackColor(this, GetSandyBrown());
            base.OnGotFocus(a);
        }

        protected override void OnLostFocus(EventArgs a)
        {
            SetControlBackColor(this, GetTransparent());
            base.OnLostFocus(a);
        }

        protected override void OnClick(EventArgs a)
        {
            FocusControl(this);
            base.OnClick(a);
        }

        /// <summary>
        /// Focuses the control, then records the press point and clears isDragging so each press
        /// can start one new drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs a)
        {
            FocusControl (this);
            base.OnMouseDown(a);
            mouseDownX = GetMouseX(a);
            mouseDownY = GetMouseY(a);
            isDragging = false;
        }

        /// <summary>
        /// A drag needs the left button, minDragDelta above zero, IsReady true and a squared
        /// distance above minDragDelta. Press at (10,10) and move to (16,12): 36+4=40, not above
        /// 40, so no drag; at (15,15) 25+25=50 starts one. That move skips the base handler, so
        /// MouseMove subscribers never see it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs a)
        {
            int horizontalDiff, verticalDiff;

            bool mouseNotMovedEnough; 
            if (isDragging)
                return;

            if (GetMouseButton(a) != MouseButtons.Left || minDragDelta <= 0)
                mouseNotMovedEnough = true;
            else
                mouseNotMovedEnough = !IsReady();

            if (!mouseNotMovedEnough)
            {
                horizontalDiff = mouseDownX - GetMouseX(a);
                verticalDiff = mouseDownY - GetMouseY(a);
                mouseNotMovedEnough = (horizontalDiff * horizontalDiff + verticalDiff * verticalDiff) <= minDragDelta;

                if (!mouseNotMovedEnough)
                {
                    StartDragDrop(this, this, DragDropEffects.All);
                    isDragging = true;
                    return;
                }
            }
            base.OnMouseMove(a);
        }

        /// <summary>
        /// Clears isDragging so the next press can start a drag again.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs a)
        {
            isDragging = false;
            base.OnMouseUp(a);
        }

        protected override void OnPaint(PaintEventArgs a)
        {
            base.OnPaint(a);
            DrawBar((Graphics)GetGraphics(a));
        }

        /// <summary>
        /// Paints in layers, each over the last: BackColor background, optional title block and
        /// title, a dark shadow track, the fill, then the value, label and percentage texts. The
        /// argument is replaced by a Graphics created from the control and disposed at the end, so
        /// a caller's Graphics is neither drawn on nor disposed.
        /// </summary>
        public void DrawBar(Graphics a)
        {
            StringFormat txtAlignCenter = new  StringFormat();
            StringFormat txtAlignFar;
            LinearGradientBrush brushBack;
            LinearGradientBrush brushFore;
            Color shadowTextColor;
            Brush shadowBrush;
            Brush fontBrush;
            LinearGradientBrush bgBrush;
            string displayText;
            bool minValue;

            SetAlignment(txtAlignCenter, StringAlignment.Center);
            SetLineAlignment(txtAlignCenter, StringAlignment.Center);

            // Starts as Near for the label and is switched to Far before the percentage text, so
            // the label sits at the left of the track and the percentage at the right.
            txtAlignFar = new  StringFormat();
            SetAlignment(txtAlignFar, StringAlignment.Near);
            SetLineAlignment(txtAlignFar, StringAlignment.Center);

            a = (Graphics)CreateGraphics2(this);

            bgBrush = new  LinearGradientBrush(GetValueRectangle(), GetDimGray(), GetBlack(), LinearGradientMode.Vertical);
            brushFore = new  LinearGradientBrush(GetTitleRectangle(), titleStartColor,
                    titleEndColor, LinearGradientMode.Vertical);

            // Track shadow is dark green in the Normal state and dark red in every other state.
            if (GetHoverState() == HoverState.Normal)
                shadowTextColor = FromRgb (0, 40, 0);
            else
                shadowTextColor = FromRgb (60, 0, 0);

            shadowBrush = new  SolidBrush(shadowTextColor);
            fontBrush = new  SolidBrush(GetBackColor(this));

            DrawText(a, fontBrush, GetBackgroundRectangle(), GetTextPadding(), CornerRounding.None);

            // A barOffset of 0 or below leaves no room for a title, so the title block and its
            // text are skipped.
            minValue = GetBarOffset() <= 0;
            if (!minValue)
            {
                DrawText(a, brushFore, GetTitleRectangle(), GetTextPadding(), CornerRounding.All);

                DrawString2(a, GetTitleText(), GetCaptionFont(), GetWhiteBrush(),
                ToRectangleF(GetTitleRectangle()), txtAlignCenter);
            }

            // The whole track is filled first, so the unfilled part of the bar shows the shadow
            // color.
            DrawText(a, shadowBrush, GetValueRectangle(), GetTextPadding(), CornerRounding.All);

            // A percent of zero or less, or a percent too small for a narrow track, would give a
            // fill of zero width, so the fill brush is neither created nor drawn.
            minValue = GetCurrentValue() <= 0 || GetProgressRectangle().Width <= 0;
            if (!minValue)
            {
                brushBack = new  LinearGradientBrush(GetProgressRectangle(), barStartColor, barEndColor, LinearGradientMode.Vertical);
                DrawText(a, brushBack, GetProgressRectangle(), GetTextPadding(), CornerRounding.All);
                DisposeBrush(brushBack);
            }

            // The percent number followed by table entry 2020; a currentValue of 50 gives "50"
            // plus that entry.
            displayText = (string)ConcatObjects(GetCurrentValue(), Localization3.StringTable.GetFormatName( 2020 ) );

            DrawString2(a, displayText, Font, GetWhiteBrush(),
            ToRectangleF(GetValueRectangle()), txtAlignCenter);

            // Drawn in the label box, which sits over the left end of the track.
            DrawString2(a, GetLabelText(), GetCaptionFont(), GetWhiteBrush(),
            ToRectangleF(GetLabelRectangle()), txtAlignFar);

            SetAlignment(txtAlignFar, StringAlignment.Far);

            DrawString2(a, GetPercentageText(), GetCaptionFont(), GetWhiteBrush(),
            ToRectangleF(GetPercentageRectangle()), txtAlignFar);

            DisposeBrush(bgBrush);
            DisposeBrush(brushFore);
            a.Dispose();
        }

        /// <summary>
        /// Width subtracts only the Right padding and height only the Bottom padding from the
        /// client size.
        /// </summary>
        Rectangle GetBackgroundRectangle()
        {
            return new  Rectangle(GetInnerPadding().Left, GetInnerPadding().Top,
                GetClientRectangle(this).Width - GetInnerPadding().Right, GetClientRectangle(this).Height - GetInnerPadding().Bottom);
        }

        /// <summary>
        /// Starts 5 pixels inside the track and spans the full inner height, labelWidth wide.
        /// </summary>
        Rectangle GetLabelRectangle()
        {
            return new  Rectangle(GetInnerPadding().Left + GetBarOffset() + 5,
                GetInnerPadding().Top, GetLabelWidth(), GetClientRectangle(this).Height - GetInnerPadding().Bottom - GetInnerPadding().Top);
        }

        /// <summary>
        /// Inset 5 pixels from the left and 3 from top and bottom within the barOffset area; the
        /// default barOffset of 60 gives a width of 50.
        /// </summary>
        Rectangle GetTitleRectangle()
        {
            return new  Rectangle(GetInnerPadding().Left + 5, GetInnerPadding().Top + 3,
                GetBarOffset() - 10, GetClientRectangle(this).Height - GetInnerPadding().Bottom - GetInnerPadding().Top - 6);
        }

        /// <summary>
        /// Track width scaled by the percent, truncated. With a client width of 300, zero padding
        /// and barOffset 60, the track is 235; at 50 percent the fill is 11750/100 = 117.
        /// </summary>
        Rectangle GetProgressRectangle()
        {
            return new  Rectangle(GetInnerPadding().Left + GetBarOffset(), GetInnerPadding().Top + 3,
                ToInt32((GetClientRectangle(this).Width - (GetInnerPadding().Left + GetBarOffset() +
                GetInnerPadding().Right + 5)) * GetCurrentValue() / 100), GetClientRectangle(this).Height - GetInnerPadding().Bottom - GetInnerPadding().Top - 6);
        }

        /// <summary>
        /// The full track starts barOffset past the left padding, ends 5 pixels before the right
        /// padding and is inset 3 pixels top and bottom; the fill and the value text share its
        /// origin.
        /// </summary>
        Rectangle GetValueRectangle()
        {
            return new  Rectangle(GetInnerPadding().Left + GetBarOffset(), GetInnerPadding().Top + 3,
                GetClientRectangle(this).Width - (GetInnerPadding().Left + GetBarOffset() + GetInnerPadding().Right + 5),
                GetClientRectangle(this).Height - GetInnerPadding().Bottom - GetInnerPadding().Top - 6);
        }

        /// <summary>
        /// Anchored to the right, ending 5 pixels before the right padding; a client width of 300
        /// with the defaults puts it at x = 300-35 = 265.
        /// </summary>
        Rectangle GetPercentageRectangle()
        {
            return new  Rectangle(GetClientRectangle(this).Width - (GetPercentageTextWidth() +
                GetInnerPadding().Right + 5), GetInnerPadding().Top, GetPercentageTextWidth(),
                GetClientRectangle(this).Height - GetInnerPadding().Bottom - GetInnerPadding().Top);
        }

        public int Value
        {
            get
            {
                // Multiplies in long so large Maximum values cannot overflow; Maximum 200 at 37
                // percent reads 74.
                int val = (int)((long)Maximum * GetCurrentValue() / 100);
                return val;
            }
            set
            {
                // With Maximum 250, a value of 100 stores 40, and 300 stores 120, then is clamped
                // to 100. Zero, negatives or a zero Maximum store 0. Truncation loses detail: with
                // Maximum 3, a value of 1 stores 33 and reads back as 0.
                SetCurrentValue(value > 0 && Maximum > 0 ? (int)((long)value * 100 / Maximum) : 0);
                if (GetCurrentValue() > 100)
                    SetCurrentValue(100);
            }
        }
        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        internal static System.Drawing.Color GetOliveDrab()
        {
            return System.Drawing.Color.OliveDrab ;
        }

        internal static System.Drawing.Color GetDarkOliveGreen()
        {
            return System.Drawing.Color.DarkOliveGreen ;
        }

        internal static System.Drawing.Color GetGray()
        {
            return System.Drawing.Color.Gray ;
        }

        internal static System.Drawing.Color GetGoldenrod()
        {
            return System.Drawing.Color.Goldenrod ;
        }

        internal static System.Drawing.Color GetDarkGoldenrod()
        {
            return System.Drawing.Color.DarkGoldenrod ;
        }

        internal static System.Drawing.Color GetDimGray()
        {
            return System.Drawing.Color.DimGray ;
        }

        /// <summary>
        /// Alpha is 255; Color.FromArgb throws if any component lies outside 0..255.
        /// </summary>
        internal static System.Drawing.Color FromRgb(int a, int b, int c)
        {
            return System.Drawing.Color.FromArgb(a, b, c);
        }

        internal static System.Drawing.Color GetRed()
        {
            return System.Drawing.Color.Red ;
        }

        internal static System.Drawing.Color GetDarkRed()
        {
            return System.Drawing.Color.DarkRed ;
        }

        /// <summary>
        /// Runs Bootstrapper.Initialize; the constructor calls this before anything else.
        /// </summary>
        internal static void LogInitialization()
        {
            Bootstrapper.Initialize();
        }

        /// <summary>
        /// This and the helpers below take object and cast it, so an argument of the wrong type
        /// throws InvalidCastException.
        /// </summary>
        internal static void SetControlMargin(object a, System.Windows.Forms.Padding b)
        {
            ((System.Windows.Forms.Control)a).Margin = b;
        }

        internal static System.Drawing.Color GetSandyBrown()
        {
            return System.Drawing.Color.SandyBrown ;
        }

        internal static void SetControlBackColor(object a, System.Drawing.Color b)
        {
            ((System.Windows.Forms.Control)a).BackColor = b;
        }

        internal static System.Drawing.Color GetTransparent()
        {
            return System.Drawing.Color.Transparent ;
        }

        internal static bool FocusControl(object a)
        {
            return ((System.Windows.Forms.Control)a).Focus();
        }

        internal static int GetMouseX(object a)
        {
            return ((System.Windows.Forms.MouseEventArgs)a).X;
        }

        internal static int GetMouseY(object a)
        {
            return ((System.Windows.Forms.MouseEventArgs)a).Y;
        }

        internal static System.Windows.Forms.MouseButtons GetMouseButton(object a)
        {
            return ((System.Windows.Forms.MouseEventArgs)a).Button;
        }

        /// <summary>
        /// DoDragDrop does not return until the drag ends, so OnMouseMove sets isDragging only
        /// after the drag is over.
        /// </summary>
        internal static System.Windows.Forms.DragDropEffects StartDragDrop(object a, object b, System.Windows.Forms.DragDropEffects c)
        {
            return ((System.Windows.Forms.Control)a).DoDragDrop(b, c);
        }

        internal static object GetGraphics(object a)
        {
            return ((System.Windows.Forms.PaintEventArgs)a).Graphics;
        }

        internal static void SetAlignment(object a, System.Drawing.StringAlignment b)
        {
            ((System.Drawing.StringFormat)a).Alignment = b;
        }

        internal static void SetLineAlignment(object a, System.Drawing.StringAlignment b)
        {
            ((System.Drawing.StringFormat)a).LineAlignment = b;
        }

        /// <summary>
        /// Each call makes a new Graphics that its caller must dispose; DrawBar does so at its end.
        /// </summary>
        internal static object CreateGraphics2(object a)
        {
            return ((System.Windows.Forms.Control)a).CreateGraphics();
        }

        internal static System.Drawing.Color GetBlack()
        {
            return System.Drawing.Color.Black ;
        }

        internal static System.Drawing.Color GetBackColor(object a)
        {
            return ((System.Windows.Forms.Control)a).BackColor;
        }

        /// <summary>
        /// Forwards to GraphicsExtensions.FillRoundedRectangleFromRect; DrawBar passes textPadding
        /// as the int and chooses the rounding per part.
        /// </summary>
        internal static void DrawText(object a, object b, System.Drawing.Rectangle c, int d, CornerRounding e)
        {
            GraphicsToolkit.GraphicsExtensions.FillRoundedRectangleFromRect(a, b, c, d, e);
        }

        internal static object GetWhiteBrush()
        {
            return System.Drawing.Brushes.White;
        }

        /// <summary>
        /// Uses the implicit Rectangle to RectangleF conversion, which keeps the same values.
        /// </summary>
        internal static System.Drawing.RectangleF ToRectangleF(System.Drawing.Rectangle a)
        {
            return (System.Drawing.RectangleF)a;
        }

        internal static void DrawString2(object a, object b, object c, object d, System.Drawing.RectangleF e, object f)
        {
            ((System.Drawing.Graphics)a).DrawString((string)b, (System.Drawing.Font)c, (System.Drawing.Brush)d, e, (System.Drawing.StringFormat)f);
        }

        internal static void DisposeBrush(object a)
        {
            ((System.Drawing.Brush)a).Dispose();
        }

        /// <summary>
        /// string.Concat on objects turns the int into text, and a null argument adds nothing.
        /// </summary>
        internal static object ConcatObjects(object a, object b)
        {
           	return string.Concat(a, b);
        }

        internal static System.Drawing.Rectangle GetClientRectangle(object a)
        {
            return ((System.Windows.Forms.Control)a).ClientRectangle;
        }

        /// <summary>
        /// Convert.ToInt32 returns an int unchanged; GetProgressRectangle has already truncated by
        /// its integer division.
        /// </summary>
        internal static int ToInt32(int a)
        {
            return System.Convert.ToInt32(a);
        } 
        internal static void ApplyControlStyles(object a) { }
    }
}
