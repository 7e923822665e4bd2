/*
 * Draws a Windows Forms button with its own vertical gradient background, and can raise Click over
 * and over while the left mouse button is held down. The mouse handlers set hover and press flags,
 * and OnPaint uses them to choose the normal, hover or pressed colors. On a left mouse-down, a
 * Windows Forms timer waits 1000 ms, then switches to RepeatInterval and raises Click on each tick
 * until mouse-up stops it. A checked state is stored next to this: it raises CheckedChanged when
 * set or clicked, and the button paints with the pressed colors while it is true. Most framework
 * access goes through small static helpers that take object parameters and cast them to the
 * control, graphics or timer type they expect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ClickableControls;
using Visibility;
using Controls.Checkable;
using ButtonImageDisplay;

namespace RepeatGradientButtons
{
    public partial class GradientRepeatButton : Button, IClickable, ICheckable, IEnableVisible
    {
        /// <summary>
        /// True between OnMouseEnter and OnMouseLeave; OnPaint uses it to choose the focus gradient
        /// and to draw the border.
        /// </summary>
        private bool isMouseOver;
        /// <summary>
        /// True from OnMouseDown until OnMouseUp, for any mouse button; while set, OnPaint uses the
        /// pressed gradient.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// Holds a System.Windows.Forms.Timer created in the constructor, stored as object and
        /// reached only through the casting helpers. Its ticks run on the UI thread, so OnClick is
        /// raised there.
        /// </summary>
        private readonly object repeatTimer;
        /// <summary>
        /// Separate from Control.Tag: it is written only by SetTag, which also shows it as tooltip
        /// text, and GetTag casts it back to string.
        /// </summary>
        private object tag;
        /// <summary>
        /// Backing delegate for the CheckedChanged event, stored as object and combined or removed
        /// through casts in the event accessors.
        /// </summary>
        private object checkedChanged;
        private bool isChecked;
        private bool repeatOnHold;
        private int repeatInterval;
        private ToolTip toolTip;
        /// <summary>
        /// The default value centres the image horizontally and puts the text under it; any other
        /// value lays the image and text out left to right from a 5 px margin.
        /// </summary>
        private DisplayMode2 imageAlignment;
        private Color gradientBeginColor;
        private Color gradientEndColor;
        private Color focusGradientBeginColor;
        private Color focusGradientEndColor;
        private Color pressedGradientBeginColor;
        private Color pressedGradientEndColor;
        /// <summary>
        /// Read by OnRepeatTimerTick to skip repeats and by OnClick to decide whether a click
        /// toggles isChecked.
        /// </summary>
        private bool suspended;

        [Description("Allows repeat action on Click event while holding button pressed")]
        public bool RepeatOnHold
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.repeatOnHold;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.repeatOnHold = value;
        }

        /// <summary>
        /// Takes effect only from the second tick onward, because the first tick after mouse-down
        /// always waits the fixed 1000 ms delay.
        /// </summary>
        [Description("Interval in milliseconds between action repeats")]
        public int RepeatInterval
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.repeatInterval;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.repeatInterval = value;
        }

        [Description("Gradient begin color for default background")]
        [Category("Colors")]
        public Color GradientBeginColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.gradientBeginColor;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.gradientBeginColor = value;
        }

        [Category("Colors")]
        [Description("Gradient end color for default background")]
        public Color GradientEndColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.gradientEndColor;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.gradientEndColor = value;
        }

        [Description("Gradient begin color for focused button(mouse over)")]
        [Category("Colors")]
        public Color FocusGradientBeginColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.focusGradientBeginColor;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.focusGradientBeginColor = value;
        }

        [Category("Colors")]
        [Description("Gradient end color for focused button(mouse over)")]
        public Color FocusGradientEndColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.focusGradientEndColor;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.focusGradientEndColor = value;
        }

        [Description("Gradient begin color for pressed button(mouse down)")]
        [Category("Colors")]
        public Color PressedGradientBeginColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.pressedGradientBeginColor;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.pressedGradientBeginColor = value;
        }

        [Category("Colors")]
        [Description("Gradient end color for pressed button(mouse down)")]
        public Color PressedGradientEndColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.pressedGradientEndColor;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.pressedGradientEndColor = value;
        }

        /// <summary>
        /// The background gradient defaults to a flat grey (64,64,64 at both ends). The hover
        /// gradient runs from that grey to DarkOrange and the pressed gradient from grey to Brown.
        /// RepeatInterval defaults to 100 ms and repeat is off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GradientRepeatButton()
        {
          // Runs before any other setup; InitializeButton that follows has an empty body.
          InitializeSharedState();
          InitializeButton(this);
          this.GradientBeginColor = FromRgb(64, 64, 64);
          this.GradientEndColor = FromRgb(64, 64, 64);
          this.FocusGradientBeginColor = FromRgb(64, 64, 64);
          this.FocusGradientEndColor = DarkOrangeColor();
          this.PressedGradientBeginColor = FromRgb(64, 64, 64);
          this.PressedGradientEndColor = BrownColor();
          SetImageAlignment(default(DisplayMode2));
          this.repeatTimer = (object) new Timer();
          // 1000 ms is the hold delay before the first repeat. OnRepeatTimerTick checks for this
          // exact value to know it is handling the first tick.
          SetTimerInterval(this.repeatTimer, 1000);
          AddTickHandler(this.repeatTimer, new EventHandler(OnRepeatTimerTick));
          RepeatOnHold = false;
          RepeatInterval = 100;
        }

        /// <summary>
        /// Tick handler for the repeat timer. With RepeatOnHold off or the button suspended it
        /// returns without raising Click. Otherwise it raises Click through OnClick, after
        /// shortening the interval from the initial delay to RepeatInterval. Example: with
        /// RepeatInterval 100, holding the button gives clicks at roughly 1000, 1100, 1200 ms and
        /// so on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRepeatTimerTick(object a, EventArgs b)
        {
          if (!RepeatOnHold)
            return;
          if (GetSuspended())
            return;
          // Only the first tick sees 1000, so the interval is switched once; later ticks leave it
          // alone. If RepeatInterval is itself 1000, the check simply matches again and sets the
          // same value.
          if (GetTimerInterval(repeatTimer) == 1000)
            SetTimerInterval(repeatTimer, RepeatInterval);
          // The click arrives with null EventArgs, so Click handlers reached this way receive a
          // null e.
          RaiseClick(this, (EventArgs) null);
        }

        /// <summary>
        /// Handles both real clicks and timer repeats. isChecked flips only while suspended, and it
        /// is written directly, so the Checked setter's invalidation is skipped here.
        /// CheckedChanged is raised on every click, whether or not the state changed. Subscribers
        /// run before the base Click event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnClick(EventArgs a)
        {
          if (GetSuspended())
            isChecked = !Checked;
          if (checkedChanged != null)
            InvokeHandler(checkedChanged, this, (EventArgs) null);
          base.OnClick(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseEnter(EventArgs a)
        {
          isMouseOver = true;
          base.OnMouseEnter(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseLeave(EventArgs a)
        {
          isMouseOver = false;
          base.OnMouseLeave(a);
        }

        /// <summary>
        /// Every mouse button sets the pressed flag. Only the left button starts the repeat timer,
        /// and only when RepeatOnHold is on. The interval is reset to the 1000 ms delay before
        /// starting, so each new press waits the full delay again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseDown(MouseEventArgs a)
        {
          isMouseDown = true;
          if (GetMouseButton(a) == MouseButtons.Left && RepeatOnHold)
          {
            SetTimerInterval(repeatTimer, 1000);
            StartTimer(repeatTimer);
          }
          base.OnMouseDown(a);
        }

        /// <summary>
        /// Stops repeats for any mouse button and restores the 1000 ms delay, so the next press
        /// starts over with the initial wait.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseUp(MouseEventArgs a)
        {
          this.isMouseDown = false;
          StopTimer(this.repeatTimer);
          SetTimerInterval(this.repeatTimer, 1000);
          base.OnMouseUp(a);
        }

        /// <summary>
        /// Paints the whole button itself, in order: gradient fill, optional border, image, then
        /// text. The gradient runs vertically from the top edge (begin color) to the control's
        /// height (end color).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs a)
        {
          LinearGradientBrush linearGradientBrush;
          // Pressed and Checked take priority over hover, so a checked button keeps the pressed
          // colors even when the mouse is elsewhere.
          if (!isMouseDown && !Checked)
          {
            if (!isMouseOver)
              linearGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, GetHeight(this)), GradientBeginColor, GradientEndColor);
            else
              linearGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, GetHeight(this)), FocusGradientBeginColor, FocusGradientEndColor);
          }
          else
            linearGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, GetHeight(this)), PressedGradientBeginColor, PressedGradientEndColor);
          // This fill covers the full client area, and it is why OnPaintBackground can leave the
          // background unpainted.
          FillRectangleWith(GetGraphics(a), linearGradientBrush, GetClientRectangle(this));

          Rectangle clientRectangle = GetClientRectangle(this);
          // DrawRectangle draws one pixel past the given width and height. Shrinking each by 1
          // keeps the right and bottom edges inside the client area.
          Rectangle borderRectangle = new Rectangle(clientRectangle.X, clientRectangle.Y, clientRectangle.Width - 1, clientRectangle.Height - 1);
          // The border color comes from FlatAppearance.BorderColor and is drawn only while the
          // button is pressed, hovered or checked.
          if (isMouseDown || isMouseOver || Checked)
            DrawRectangleWith(GetGraphics(a), new Pen((Brush) new SolidBrush(GetBorderColor(GetFlatAppearance(this)))), borderRectangle);

          // Defaults used when there is no image; imageX also feeds the text position when
          // alignment is not the default.
          int imageX = 0;
          int imageY = 5;
          object image = GetImage(this);
          if (image != null)
          {
            // Default alignment centres the image horizontally, for example (100 / 2) - (32 / 2) =
            // 34 for a 32 px image on a 100 px button; any other alignment places it 5 px from the
            // left.
            if (GetImageAlignment() != default(DisplayMode2))
              imageX = 5;
            else
              imageX = GetWidth(this) / 2 - GetImageSize(image).Width / 2;
            object imageText = GetText(this);
            // Text counts as present only when it is neither null nor the empty string; that
            // decides whether the image stays 5 px from the top or is centred vertically.
            bool hasText = !IsTextEqual(imageText, "") && imageText != null;
            // With no text, the image is centred vertically: a 60 px button and a 32 px image give
            // 30 - 16 = 14.
            if (!hasText)
              imageY = GetHeight(this) / 2 - GetImageSize(image).Height / 2;
            DrawImageAt(GetGraphics(a), image, imageX, imageY, GetImageWidth(image), GetImageHeight(image));
          }

          // Only null text stops painting here; an empty string is still measured and drawn.
          if (GetText(this) == null)
            return;

          int textX;
          int textY;
          SizeF sizeF = MeasureText(GetGraphics(a), GetText(this), GetFont(this));
          // Side-by-side layout: the text starts 5 px right of the image, or at 5 px with no
          // image, and is centred vertically using the measured height truncated to int.
          if (GetImageAlignment() != default(DisplayMode2))
          {
            textX = image == null ? 5 : imageX + GetImageSize(image).Width + 5;
            textY = GetHeight(this) / 2 - (int) sizeF.Height / 2;
          }
          else
          {
            // Stacked layout: the text is centred horizontally but never starts left of 5 px. Text
            // wider than the button would otherwise get a negative x, and the clamp keeps its
            // start visible.
            textX = GetWidth(this) / 2 - (int) sizeF.Width / 2;
            if (textX < 5)
              textX = 5;
            // Sits 5 px above the bottom edge: a 60 px button and 15 px tall text give 60 - 15 - 5
            // = 40.
            textY = GetHeight(this) - (int) sizeF.Height - 5;
          }
          DrawText(GetGraphics(a), GetText(this), GetFont(this), new SolidBrush(GetForeColor(this)), new PointF((float) textX, (float) textY));
        }

        /// <summary>
        /// Left empty so the base class paints no background of its own; OnPaint fills the entire
        /// client rectangle with the gradient instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaintBackground(PaintEventArgs a)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ToolTip GetToolTip() => this.toolTip;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetToolTip(ToolTip a) => this.toolTip = a;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTag() => (string) this.tag;

        /// <summary>
        /// Each call creates a new ToolTip and attaches the string to this button as its tooltip
        /// text, replacing the one kept in the toolTip field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTag(string a)
        {
          tag = (object) a;
          SetToolTip(new ToolTip());
          ApplyToolTipText((object) this.GetToolTip(), (object) this, (object) a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DisplayMode2 GetImageAlignment() => this.imageAlignment;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetImageAlignment(DisplayMode2 a) => this.imageAlignment = a;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSuspended() => this.suspended;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSuspended(bool a) => this.suspended = a;

        /// <summary>
        /// Setting Checked always raises CheckedChanged, even when the value is unchanged, and then
        /// invalidates the control so OnPaint switches to or from the pressed gradient.
        /// </summary>
        public bool Checked
        {
          [MethodImpl(MethodImplOptions.NoInlining)] get => this.isChecked;
          [MethodImpl(MethodImplOptions.NoInlining)]
          set
          {
            isChecked = value;
            if (checkedChanged != null)
              InvokeHandler(checkedChanged, this, (EventArgs) null);
            Invalidate3(this);
          }
        }

        /// <summary>
        /// Explicit interface members forward straight to the inherited Control events and
        /// properties, so handlers added through IClickable or IEnableVisible are the same ones the
        /// base control raises.
        /// </summary>
        event EventHandler IClickable.Click
        {
          [MethodImpl(MethodImplOptions.NoInlining)] add => AddClickHandler(this, value);
          [MethodImpl(MethodImplOptions.NoInlining)] remove => RemoveClickHandler(this, value);
        }

        bool IEnableVisible.Enabled
        {
          [MethodImpl(MethodImplOptions.NoInlining)] get => GetEnabled(this);
          [MethodImpl(MethodImplOptions.NoInlining)] set => SetEnabled(this, value);
        }

        bool IEnableVisible.Visible
        {
          [MethodImpl(MethodImplOptions.NoInlining)] get => GetVisible(this);
          [MethodImpl(MethodImplOptions.NoInlining)] set => SetVisible(this, value);
        }

        event EventHandler IEnableVisible.EnabledChanged
        {
          [MethodImpl(MethodImplOptions.NoInlining)] add => AddEnabledChangedHandler(this, value);
          [MethodImpl(MethodImplOptions.NoInlining)] remove => RemoveEnabledChangedHandler(this, value);
        }

        event EventHandler IEnableVisible.VisibleChanged
        {
          [MethodImpl(MethodImplOptions.NoInlining)] add => AddVisibleChangedHandler(this, value);
          [MethodImpl(MethodImplOptions.NoInlining)] remove => RemoveVisibleChangedHandler(this, value);
        }

        /// <summary>
        /// Casts its arguments to ToolTip, Control and string and sets the tooltip text; SetTag is
        /// the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyToolTipText(object a, object b, object c)
        {
            ((ToolTip) a).SetToolTip((Control) b, (string) c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeSharedState()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Builds an opaque color, since Color.FromArgb with three arguments uses alpha 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color FromRgb(int a, int b, int c)
        {
            return Color.FromArgb(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color DarkOrangeColor() => Color.DarkOrange;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color BrownColor() => Color.Brown;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTimerInterval(object a, int b)
        {
            ((Timer) a).Interval = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTimerInterval(object a)
        {
            return ((Timer) a).Interval;
        }

        /// <summary>
        /// Calls the protected OnClick so the checked-toggle and CheckedChanged logic runs exactly
        /// as for a real click.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseClick(object a, object b)
        {
            ((GradientRepeatButton) a).OnClick((EventArgs) b);
        }

        /// <summary>
        /// The handler receives null EventArgs from every caller in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeHandler(object a, object b, object c)
        {
          ((EventHandler) a).Invoke(b, (EventArgs) c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MouseButtons GetMouseButton(object a)
        {
            return ((MouseEventArgs) a).Button;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTimer(object a)
        {
            ((Timer) a).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopTimer(object a)
        {
            ((Timer) a).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetHeight(object a)
        {
            return ((Control) a).Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphics(object a)
        {
            return (object) ((PaintEventArgs) a).Graphics;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rectangle GetClientRectangle(object a)
        {
            return ((Control) a).ClientRectangle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FillRectangleWith(object a, object b, Rectangle c)
        {
          ((Graphics) a).FillRectangle((Brush) b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFlatAppearance(object a)
        {
            return (object) ((ButtonBase) a).FlatAppearance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetBorderColor(object a)
        {
            return ((FlatButtonAppearance) a).BorderColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawRectangleWith(object a, object b, Rectangle c)
        {
          ((Graphics) a).DrawRectangle((Pen) b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImage(object a)
        {
            return (object) ((ButtonBase) a).Image;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWidth(object a)
        {
            return ((Control) a).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetImageSize(object a)
        {
            return ((Image) a).Size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetText(object a)
        {
            return (object) ((Control) a).Text;
        }

        /// <summary>
        /// Both sides are cast to string, so the string == operator compares contents rather than
        /// references.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTextEqual(object a, object b)
        {
          return (string) a == (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetImageWidth(object a)
        {
            return ((Image) a).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetImageHeight(object a)
        {
            return ((Image) a).Height;
        }

        /// <summary>
        /// Draws the image scaled to the given width and height; OnPaint passes the image's own
        /// size, so it appears at natural size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawImageAt(
          object a,
          object b,
          float c,
          float d,
          float e,
          float f)
        {
          ((Graphics) a).DrawImage((Image) b, c, d, e, f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFont(object a)
        {
            return (object) ((Control) a).Font;
        }

        /// <summary>
        /// Measures with the control's font; OnPaint truncates the floating-point result to int
        /// when positioning the text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SizeF MeasureText(object a, object b, object c)
        {
          return ((Graphics) a).MeasureString((string) b, (Font) c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetForeColor(object a)
        {
            return ((Control) a).ForeColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawText(
          object a,
          object b,
          object c,
          object d,
          PointF e)
        {
          ((Graphics) a).DrawString((string) b, (Font) c, (Brush) d, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineDelegates(object a, object b)
        {
            return Delegate.Combine((Delegate) a, (Delegate) b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RemoveDelegate(object a, object b)
        {
          return Delegate.Remove((Delegate) a, (Delegate) b);
        }

        /// <summary>
        /// Queues a repaint of the whole control; the Checked setter uses it so the change of
        /// gradient appears.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Invalidate3(object a)
        {
            ((Control) a).Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveClickHandler(object a, object b)
        {
          ((Control) a).Click -= (EventHandler) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEnabled(object a)
        {
            return ((Control) a).Enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnabled(object a, bool b)
        {
            ((Control) a).Enabled = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetVisible(object a)
        {
            return ((Control) a).Visible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVisible(object a, bool b)
        {
            ((Control) a).Visible = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddEnabledChangedHandler(object a, object b)
        {
          ((Control) a).EnabledChanged += (EventHandler) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveEnabledChangedHandler(object a, object b)
        {
          ((Control) a).EnabledChanged -= (EventHandler) b;
        }

        /// <summary>
        /// Maintains the private checkedChanged delegate. It is raised by the Checked setter and by
        /// OnClick, both passing null EventArgs.
        /// </summary>
        public event EventHandler CheckedChanged
        {
          [MethodImpl(MethodImplOptions.NoInlining)] add => checkedChanged = (EventHandler) checkedChanged + value;
          [MethodImpl(MethodImplOptions.NoInlining)] remove => checkedChanged = (EventHandler) checkedChanged - value;
        }

        /// <summary>
        /// Has an empty body; the constructor calls it right after InitializeSharedState.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeButton(object a)
        {
        }

        /// <summary>
        /// Subscribes the repeat handler in the constructor, before the timer is ever started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTickHandler(object a, object b)
        {
            ((Timer) a).Tick += (EventHandler) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object a, object b)
        {
            ((Control) a).Click += (EventHandler) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddVisibleChangedHandler(object a, object b)
        {
            ((Control) a).VisibleChanged += (EventHandler) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveVisibleChangedHandler(object a, object b)
        {
            ((Control) a).VisibleChanged -= (EventHandler) b;
        }
    }
}
