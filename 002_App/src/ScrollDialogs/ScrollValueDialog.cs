/*
 * Shows a small modal editor in which a user picks a whole number between two limits read from a
 * record, using a vertical track bar and a numeric spinner that mirror each other. Callers go
 * through the static ShowValueDialog. It reuses one shared form and stores the record and its
 * context in fields. It then runs LoadValues to set the label, limits and starting value, shows
 * the form modally and hands back the spinner's value. The track bar's Scroll handler copies its
 * position to the spinner, and the spinner's ValueChanged handler copies the value back to the
 * track bar, so either control drives the other. The small static helpers at the end each cast an
 * object argument to a concrete control or data type and forward one property or call.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ScrollDialogs
{
    public partial class ScrollValueDialog : Form
    {
        /// <summary>
        /// The one form shared by every call to ShowValueDialog; each call refills it through
        /// LoadValues instead of building a new one.
        /// </summary>
        private static object instance;
        /// <summary>
        /// The record being edited. The helpers cast it to DataRecord for name, title, address and
        /// format code, and to MapRecordAdapter for the limits, so the object passed in must
        /// satisfy both casts or an InvalidCastException is thrown.
        /// </summary>
        private object item;
        /// <summary>
        /// Link whose GetTarget result is cast to BufferedFile in LoadValues to read the starting
        /// value.
        /// </summary>
        private object context;
        private object components;
        private object panel;
        private object titleLabel;
        /// <summary>
        /// Cast per use to TrackBar; its Value is the integer mirror of the spinner.
        /// </summary>
        private object trackBar;
        /// <summary>
        /// Created as a NumericSpinner but also cast to NumericUpDown by the value helpers, so both
        /// casts must hold.
        /// </summary>
        private object valueSpinner;
        private object rangeLabel;
        private object okButton;
        private object cancelButton;

        public ScrollValueDialog()
        {
            components = null;
            // Runs before InitializeComponent, so the controls are built last.
            InitializeBase(this);
            InitializeComponent();
        }

        /// <summary>
        /// Returns the form's result and, through value, the spinner's value as a double. Value is
        /// read whatever the result, so after a cancel it holds the value LoadValues set or the
        /// user last left; callers should check the result first. Whole numbers pass through
        /// exactly, e.g. 42 becomes 42.0.
        /// </summary>
        public static DialogResult ShowValueDialog(object item, object context, out double value)
        {
            // Closing a form shown with ShowDialog hides it without disposing it, so the same
            // instance can be shown again; it is rebuilt only on first use or after it has been
            // disposed.
            if (instance == null || IsControlDisposed(instance))
            {
                instance = new ScrollValueDialog();
            }
            ((ScrollValueDialog) instance).item = item;
            ((ScrollValueDialog) instance).context = context;
            // Must run before the form is shown so the label, limits and starting value belong to
            // this item and not to the previous call's.
            LoadValuesInto(instance);
            // Blocks until the form closes: Yes comes from the OK handler, No from the cancel
            // handler, and Cancel when the form is closed from its title bar.
            DialogResult result = ShowFormDialog(instance);
            value = (double) DecimalToDouble(
            GetUpDownValue(
            ((ScrollValueDialog) instance).valueSpinner
            )
            );
            return result;
        }

        /// <summary>
        /// Fills the controls for the current item and context. Example: if GetScale returns 10 and
        /// GetOffset 60, both controls span 10..60 with ticks every 5, and a stored value of 37.9
        /// places both at 37.
        /// </summary>
        private void LoadValues()
        {
            // The label text joins four pieces in order: record name, a localized string, record
            // title, and a second localized string.
            SetControlText(
            rangeLabel,
            ConcatStrings(
            GetItemName(item),
            Localization3.StringTable.GetFormatName(26048),
            GetItemDetail(item),
            Localization3.StringTable.GetFormatName(26054)
            )
            );
            // The track bar takes its limits first: a spinner limit that moves the spinner's value raises
            // ValueChanged, which sets the track bar. The track bar's limits are cast to int, so the two
            // controls only stay in sync while both limits fit in an int.
            SetTrackMinimum(
            trackBar,
            (int) ReadSourceValue(item)
            );
            SetTrackMaximum(
            trackBar,
            (int) ReadSourceTotal(item)
            );
            SetMinimumLong(
            valueSpinner,
            (long) ReadSourceValue(item)
            );
            SetMaximumLong(
            valueSpinner,
            (long) ReadSourceTotal(item)
            );
            // Integer division: a 0..255 range gives ticks every 25, while a range narrower than
            // 10 gives 0.
            SetTickFrequency(
            trackBar,
            (
            GetTrackMaximum(trackBar) - 
            GetTrackMinimum(trackBar)
            )
            / 10
            );
            // The starting value is read from the context's buffer at the record's address,
            // decoded with the record's format object.
            double value = CalculateRange(
            GetRecordData(context),
            GetItemAddress(item),
            GetItemExtra(item)
            );
            // The int cast truncates toward zero (37.9 becomes 37, -2.5 becomes -2). Both
            // TrackBar.Value and NumericUpDown.Value throw ArgumentOutOfRangeException outside
            // their limits, so the stored value must lie between the two limits read above.
            SetTrackValue(
            trackBar,
            (int) value
            );
            // Setting the spinner raises ValueChanged, which writes the same value back to the
            // track bar; it already holds that value, so nothing changes.
            SetUpDownValue(
            valueSpinner,
            IntToDecimal(
            (int) value
            )
            );
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scroll is raised by the user moving the slider, not by setting Value in code, so the
        /// spinner handler's write back to the track bar does not call this again and the two
        /// handlers cannot loop.
        /// </summary>
        private void OnTrackBarScroll(object sender, EventArgs e)
        {
            SetUpDownValue(
            valueSpinner,
            IntToDecimal(
            GetTrackValue(trackBar)
            )
            );
        }

        /// <summary>
        /// Runs for typed or arrow changes and for changes made in code. DecimalToInt truncates, so
        /// a spinner value of 12.5 puts the slider at 12.
        /// </summary>
        private void OnSpinnerValueChanged(object sender, EventArgs e)
        {
            SetTrackValue(
            trackBar,
            DecimalToInt(
            GetUpDownValue(valueSpinner)
            )
            );
        }

        /// <summary>
        /// Acceptance is reported as Yes, not OK, so callers of ShowValueDialog compare against
        /// DialogResult.Yes. Enter reaches this handler too, because the form's AcceptButton is the
        /// OK button.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            SetDialogResult(
            this,
            DialogResult.Yes
            );
            CloseForm(this);
        }

        /// <summary>
        /// Reports No. Escape reaches here through the form's CancelButton; the button's own
        /// DialogResult of Cancel is applied to the form before Click handlers run, and this
        /// handler then replaces it with No.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            SetDialogResult(
            this,
            DialogResult.No
            );
            CloseForm(this);
        }

        /// <summary>
        /// Releases components only on an explicit dispose, then lets Form release its child
        /// controls and window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeObject(
                components
                );
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended and the track bar and spinner are put into initialization before any
        /// property is set, then released in reverse at the end, so limits, values and children can
        /// be assigned in any order without interim relayout or value checks. The starting limits
        /// (track bar 0..255 with ticks every 25, spinner 0..100) are replaced by LoadValues before
        /// each showing.
        /// </summary>
        private void InitializeComponent()
        {
            panel = new GradientPanels.GradientPanel();
            titleLabel = new InteractiveLabels.InteractiveLabel();
            trackBar = new System.Windows.Forms.TrackBar();
            valueSpinner = new SpinnerControls.NumericSpinner();
            rangeLabel = new InteractiveLabels.InteractiveLabel();
            okButton = new RepeatGradientButtons.GradientRepeatButton();
            cancelButton = new RepeatGradientButtons.GradientRepeatButton();
            SuspendControlLayout(panel);
            BeginInitialize(trackBar);
            BeginInitialize(valueSpinner);
            SuspendParentLayout(this);

            SetPanelBackground(panel, MakeColor(224, 224, 224));
            AddControl(GetChildControls(panel), titleLabel);
            AddControl(GetChildControls(panel), trackBar);
            AddControl(GetChildControls(panel), valueSpinner);
            AddControl(GetChildControls(panel), rangeLabel);
            SetPanelTitle(panel, Localization3.StringTable.GetFormatName(26060));
            SetControlFont(panel, new System.Drawing.Font(Localization3.StringTable.GetFormatName(26084), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204));
            SetForeColor(panel, MakeColor(224, 224, 224));
            SetPanelShadowColor(panel, MakeColor(64, 64, 64));
            SetPanelBorderColor(panel, MakeColor(64, 64, 64));
            SetControlLocation(panel, new System.Drawing.Point(12, 12));
            SetControlName(panel, Localization3.StringTable.GetFormatName(26100));
            SetControlSize(panel, new System.Drawing.Size(228, 139));
            SetTabIndex(panel, 0);

            SetBackColor(titleLabel, GetGrayColor());
            SetLabelBorderStyle(titleLabel, BorderStyle.FixedSingle);
            SetControlFont(titleLabel, new System.Drawing.Font(Localization3.StringTable.GetFormatName(26118), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204));
            SetForeColor(titleLabel, GetWhiteColor());
            SetControlLocation(titleLabel, new System.Drawing.Point(20, 15));
            SetControlName(titleLabel, Localization3.StringTable.GetFormatName(26134));
            SetControlSize(titleLabel, new System.Drawing.Size(161, 40));
            SetTabIndex(titleLabel, 3);
            SetControlText(titleLabel, Localization3.StringTable.GetFormatName(26154));
            SetLabelTextAlign(titleLabel, ContentAlignment.MiddleCenter);

            SetAutoSize(trackBar, false);
            SetControlLocation(trackBar, new System.Drawing.Point(184, 3));
            SetTrackMaximum(trackBar, 255);
            SetControlName(trackBar, Localization3.StringTable.GetFormatName(26240));
            SetTrackOrientation(trackBar, System.Windows.Forms.Orientation.Vertical);
            SetControlSize(trackBar, new System.Drawing.Size(41, 123));
            SetTabIndex(trackBar, 2);
            SetTickFrequency(trackBar, 25);
            SetTickStyle(trackBar, TickStyle.TopLeft);
            AddTrackScrollHandler(trackBar, new EventHandler(OnTrackBarScroll));

            SetCurrentValue(valueSpinner, 0L);
            SetControlLocation(valueSpinner, new System.Drawing.Point(20, 89));
            SetMaximumLong(valueSpinner, 100L);
            SetMinimumLong(valueSpinner, 0L);
            SetControlName(valueSpinner, Localization3.StringTable.GetFormatName(26250));
            SetControlSize(valueSpinner, new System.Drawing.Size(75, 21));
            SetSmallChange(valueSpinner, 1);
            SetTabIndex(valueSpinner, 1);
            AddValueChangedHandler(valueSpinner, new EventHandler(OnSpinnerValueChanged));

            SetAutoSize(rangeLabel, true);
            SetControlLocation(rangeLabel, new System.Drawing.Point(17, 67));
            SetControlName(rangeLabel, Localization3.StringTable.GetFormatName(26270));
            SetControlSize(rangeLabel, new System.Drawing.Size(78, 13));
            SetTabIndex(rangeLabel, 0);
            SetControlText(rangeLabel, Localization3.StringTable.GetFormatName(26294));

            SetChecked(okButton, false);
            ApplyChecked(okButton, false);
            SetControlFont(okButton, new System.Drawing.Font(Localization3.StringTable.GetFormatName(26322), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204));
            SetForeColor(okButton, MakeColor(224, 224, 224));
            SetCheckColor(okButton, MakeColor(64, 64, 64));
            SetCheckBorderColor(okButton, MakeColor(64, 64, 64));
            SetButtonColor(okButton, GetBrownColor());
            SetButtonBorderColor(okButton, MakeColor(64, 64, 64));
            SetButtonTextColor(okButton, MakeColor(64, 64, 64));
            SetButtonHoverColor(okButton, GetDarkOrangeColor());
            SetCheckedState(okButton, false);
            SetButtonSpacing(okButton, 100);
            SetButtonImage(okButton, SollaBex.Properties.Resources.Symbol_Check);
            SetControlLocation(okButton, new System.Drawing.Point(12, 157));
            SetControlName(okButton, Localization3.StringTable.GetFormatName(26338));
            SetControlSize(okButton, new System.Drawing.Size(71, 52));
            SetTabIndex(okButton, 1);
            SetControlText(okButton, Localization3.StringTable.GetFormatName(26358));
            ApplyMode(okButton, default(ButtonImageDisplay.DisplayMode2));
            SetItemText(okButton, null);
            SetUseVisualStyle(okButton, true);
            AddClickHandler(okButton, new EventHandler(OnOkClick));

            SetChecked(cancelButton, false);
            ApplyChecked(cancelButton, false);
            SetButtonResult(cancelButton, DialogResult.Cancel);
            SetControlFont(cancelButton, new System.Drawing.Font(Localization3.StringTable.GetFormatName(26372), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204));
            SetForeColor(cancelButton, MakeColor(224, 224, 224));
            SetCheckColor(cancelButton, MakeColor(64, 64, 64));
            SetCheckBorderColor(cancelButton, MakeColor(64, 64, 64));
            SetButtonColor(cancelButton, GetBrownColor());
            SetButtonBorderColor(cancelButton, MakeColor(64, 64, 64));
            SetButtonTextColor(cancelButton, MakeColor(64, 64, 64));
            SetButtonHoverColor(cancelButton, GetDarkOrangeColor());
            SetCheckedState(cancelButton, false);
            SetButtonSpacing(cancelButton, 100);
            SetButtonImage(cancelButton, SollaBex.Properties.Resources.Symbol_Delete_2);
            SetControlLocation(cancelButton, new System.Drawing.Point(169, 157));
            SetControlName(cancelButton, Localization3.StringTable.GetFormatName(26388));
            SetControlSize(cancelButton, new System.Drawing.Size(71, 52));
            SetTabIndex(cancelButton, 2);
            SetControlText(cancelButton, Localization3.StringTable.GetFormatName(26410));
            ApplyMode(cancelButton, default(ButtonImageDisplay.DisplayMode2));
            SetItemText(cancelButton, null);
            SetUseVisualStyle(cancelButton, true);
            AddClickHandler(cancelButton, new EventHandler(OnCancelClick));

            SetAcceptButton(this, okButton);
            SetAutoScaleDimensions(this, new System.Drawing.SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetBackColor(this, MakeColor(64, 64, 64));
            SetCancelButton(this, cancelButton);
            SetClientSize(this, new System.Drawing.Size(255, 222));
            AddControl(GetFormControls(this), cancelButton);
            AddControl(GetFormControls(this), okButton);
            AddControl(GetFormControls(this), panel);
            SetControlFont(this, new System.Drawing.Font(Localization3.StringTable.GetFormatName(26426), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204));
            SetFormBorderStyle(this, FormBorderStyle.FixedToolWindow);
            SetPanelName(this, Localization3.StringTable.GetFormatName(26442));
            SetControlText(this, Localization3.StringTable.GetFormatName(26476));
            AddLoadHandler(this, new EventHandler(OnFormLoad));

            ResumeControlLayout(panel, false);
            PerformControlLayout(panel);
            EndInitialize(trackBar);
            EndInitialize(valueSpinner);
            ResumeFormLayout(this, false);
        }

    /// <summary>
    /// True once the form has been disposed; ShowValueDialog then builds a new form.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsControlDisposed(object a) => ((Control) a).IsDisposed;

    /// <summary>
    /// Lets the static ShowValueDialog call the private instance method on the shared form held as
    /// object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void LoadValuesInto(object a) => ((ScrollValueDialog) a).LoadValues();

    /// <summary>
    /// Modal: returns only when the form closes, with the form's DialogResult.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static DialogResult ShowFormDialog(object a) => ((Form) a).ShowDialog();

    /// <summary>
    /// The value is a decimal that always lies within the spinner's Minimum and Maximum.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static decimal GetUpDownValue(object a) => ((NumericUpDown) a).Value;

    /// <summary>
    /// Whole-number decimals convert exactly; a decimal with more significant digits than a double
    /// can hold is rounded.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static double DecimalToDouble(decimal a)
    {
        return (double) a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetItemName(object a) => ((App.Graphing.Addressing.DataRecord) a).Name;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetItemDetail(object a) => ((App.Graphing.Addressing.DataRecord) a).GetTitle();

    /// <summary>
    /// Each argument is cast to string, so a non-string throws InvalidCastException; a null piece
    /// adds nothing, as string concatenation treats null as empty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatStrings(object a, object b, object c, object d)
    {
        return (string) a + (string) b + (string) c + (string) d;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetControlText(object a, object b) => ((Control) a).Text = (string) b;

    internal static void AddClickHandler(object a, object b) => ((Control) a).Click += (EventHandler) b;

    internal static void AddLoadHandler(object a, object b) => ((Form) a).Load += (EventHandler) b;

    /// <summary>
    /// Returns the adapter's GetScale result, which LoadValues uses as the lower limit of both
    /// controls.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static double ReadSourceValue(object a) => ((MapRecordAdapters.MapRecordAdapter) a).GetScale();

    /// <summary>
    /// The long widens to decimal. Raising Minimum above the current value makes NumericUpDown move
    /// Value up and raise ValueChanged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetMinimumLong(object a, long b) => ((SpinnerControls.NumericSpinner) a).Minimum = b;

    /// <summary>
    /// Returns the adapter's GetOffset result, which LoadValues uses as the upper limit of both
    /// controls.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static double ReadSourceTotal(object a) => ((MapRecordAdapters.MapRecordAdapter) a).GetOffset();

    /// <summary>
    /// Lowering Maximum below the current value makes NumericUpDown move Value down and raise
    /// ValueChanged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetMaximumLong(object a, long b) => ((SpinnerControls.NumericSpinner) a).Maximum = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTrackMinimum(object a, int b) => ((TrackBar) a).Minimum = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTrackMaximum(object a, int b) => ((TrackBar) a).Maximum = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetTrackMaximum(object a) => ((TrackBar) a).Maximum;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetTrackMinimum(object a) => ((TrackBar) a).Minimum;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTickFrequency(object a, int b) => ((TrackBar) a).TickFrequency = b;

    /// <summary>
    /// Casts the context to ObjectLink; its target is later cast to BufferedFile.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetRecordData(object a) => ((Contexts2.ObjectLink) a).GetTarget();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetItemAddress(object a) => ((App.Graphing.Addressing.DataRecord) a).Address;

    /// <summary>
    /// Returned as object and cast to DataFormatAdapter by CalculateRange.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetItemExtra(object a) => ((App.Graphing.Addressing.DataRecord) a).GetFormatCode();

    /// <summary>
    /// Reads one value: casts the link target to BufferedFile and calls ReadValue with the record's
    /// address and format adapter; the result is the dialog's starting value.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static double CalculateRange(object a, int b, object c) => ((FileBuffers.BufferedFile) a).ReadValue(b, (App.Graphing.Formatting.DataFormatAdapter) c);

    /// <summary>
    /// Throws ArgumentOutOfRangeException when the value is outside the track bar's
    /// Minimum..Maximum.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTrackValue(object a, int b) => ((TrackBar) a).Value = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static decimal IntToDecimal(int a)
    {
        return (decimal) a;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException outside Minimum..Maximum, and raises ValueChanged when
    /// the value actually changes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetUpDownValue(object a, decimal b) => ((NumericUpDown) a).Value = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetTrackValue(object a) => ((TrackBar) a).Value;

    /// <summary>
    /// Truncates toward zero (12.9 becomes 12, -12.9 becomes -12) and throws OverflowException for
    /// values outside the int range.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int DecimalToInt(decimal a)
    {
        return (int) a;
    }

    /// <summary>
    /// On a form shown with ShowDialog, a result other than None ends the modal loop.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetDialogResult(object a, DialogResult b) => ((Form) a).DialogResult = b;

    /// <summary>
    /// Close on a modal form hides it rather than disposing it, which lets the shared instance be
    /// reused.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void CloseForm(object a) => ((Form) a).Close();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void DisposeObject(object a) => ((IDisposable) a).Dispose();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SuspendControlLayout(object a) => ((Control) a).SuspendLayout();

    /// <summary>
    /// Paired with EndInitialize at the end of InitializeComponent.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void BeginInitialize(object a) => ((System.ComponentModel.ISupportInitialize) a).BeginInit();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SuspendParentLayout(object a) => ((Control) a).SuspendLayout();

    /// <summary>
    /// Builds an opaque color; each component must be 0..255 or Color.FromArgb throws
    /// ArgumentException.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Color MakeColor(int a, int b, int c)
    {
        return Color.FromArgb(a, b, c);
    }

    /// <summary>
    /// Sets the panel's BorderColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetPanelBackground(object a, Color b) => ((GradientPanels.GradientPanel) a).BorderColor = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetChildControls(object a) => ((Control) a).Controls;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void AddControl(object a, object b) => ((Control.ControlCollection) a).Add((Control) b);

    /// <summary>
    /// Sets the panel's BottomText.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetPanelTitle(object a, object b) => ((GradientPanels.GradientPanel) a).BottomText = (string) b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetControlFont(object a, object b) => ((Control) a).Font = (Font) b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetForeColor(object a, Color b) => ((Control) a).ForeColor = b;

    /// <summary>
    /// Sets the panel's GradientUpperColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetPanelShadowColor(object a, Color b) => ((GradientPanels.GradientPanel) a).GradientUpperColor = b;

    /// <summary>
    /// Sets the panel's GradientBottomColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetPanelBorderColor(object a, Color b) => ((GradientPanels.GradientPanel) a).GradientBottomColor = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetControlLocation(object a, Point b) => ((Control) a).Location = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetControlName(object a, object b) => ((Control) a).Name = (string) b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetControlSize(object a, Size b) => ((Control) a).Size = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTabIndex(object a, int b) => ((Control) a).TabIndex = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Color GetGrayColor()
    {
        return Color.Gray;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetBackColor(object a, Color b) => ((Control) a).BackColor = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetLabelBorderStyle(object a, BorderStyle b) => ((Label) a).BorderStyle = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Color GetWhiteColor()
    {
        return Color.White;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetLabelTextAlign(object a, ContentAlignment b) => ((Label) a).TextAlign = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetAutoSize(object a, bool b) => ((Control) a).AutoSize = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTrackOrientation(object a, System.Windows.Forms.Orientation b) => ((TrackBar) a).Orientation = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTickStyle(object a, TickStyle b) => ((TrackBar) a).TickStyle = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void AddTrackScrollHandler(object a, object b) => ((TrackBar) a).Scroll += (EventHandler) b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetCurrentValue(object a, long b) => ((SpinnerControls.NumericSpinner) a).CurrentValue = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetSmallChange(object a, int b) => ((SpinnerControls.NumericSpinner) a).SmallChange = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void AddValueChangedHandler(object a, object b) => ((NumericUpDown) a).ValueChanged += (EventHandler) b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetChecked(object a, bool b) => ((RepeatGradientButtons.GradientRepeatButton) a).Checked = b;

    /// <summary>
    /// Calls SetSuspended on the button.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void ApplyChecked(object a, bool b) => ((RepeatGradientButtons.GradientRepeatButton) a).SetSuspended(b);

    /// <summary>
    /// Sets the button's GradientBeginColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetCheckColor(object a, Color b) => ((RepeatGradientButtons.GradientRepeatButton) a).GradientBeginColor = b;

    /// <summary>
    /// Sets the button's PressedGradientBeginColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetCheckBorderColor(object a, Color b) => ((RepeatGradientButtons.GradientRepeatButton) a).PressedGradientBeginColor = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Color GetBrownColor()
    {
        return Color.Brown;
    }

    /// <summary>
    /// Sets the button's PressedGradientEndColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonColor(object a, Color b) => ((RepeatGradientButtons.GradientRepeatButton) a).PressedGradientEndColor = b;

    /// <summary>
    /// Sets the button's GradientEndColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonBorderColor(object a, Color b) => ((RepeatGradientButtons.GradientRepeatButton) a).GradientEndColor = b;

    /// <summary>
    /// Sets the button's FocusGradientBeginColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonTextColor(object a, Color b) => ((RepeatGradientButtons.GradientRepeatButton) a).FocusGradientBeginColor = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Color GetDarkOrangeColor()
    {
        return Color.DarkOrange;
    }

    /// <summary>
    /// Sets the button's FocusGradientEndColor.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonHoverColor(object a, Color b) => ((RepeatGradientButtons.GradientRepeatButton) a).FocusGradientEndColor = b;

    /// <summary>
    /// Sets the button's RepeatOnHold flag.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetCheckedState(object a, bool b) => ((RepeatGradientButtons.GradientRepeatButton) a).RepeatOnHold = b;

    /// <summary>
    /// Sets the button's RepeatInterval.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonSpacing(object a, int b) => ((RepeatGradientButtons.GradientRepeatButton) a).RepeatInterval = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonImage(object a, object b) => ((ButtonBase) a).Image = (Image) b;

    /// <summary>
    /// Calls SetImageAlignment on the button with the given mode.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void ApplyMode(object a, ButtonImageDisplay.DisplayMode2 b) => ((RepeatGradientButtons.GradientRepeatButton) a).SetImageAlignment(b);

    /// <summary>
    /// Passes the string to SetTag; InitializeComponent passes null.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetItemText(object a, object b) => ((RepeatGradientButtons.GradientRepeatButton) a).SetTag((string) b);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetUseVisualStyle(object a, bool b) => ((ButtonBase) a).UseVisualStyleBackColor = b;

    /// <summary>
    /// Casts to Button, so the repeat button must derive from Button for this to succeed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetButtonResult(object a, DialogResult b) => ((Button) a).DialogResult = b;

    /// <summary>
    /// Enter on the form clicks this button.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetAcceptButton(object a, object b) => ((Form) a).AcceptButton = (IButtonControl) b;

    /// <summary>
    /// Records the font size the layout was designed for; with AutoScaleMode.Font, sizes and
    /// positions scale when the runtime font differs.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetAutoScaleDimensions(object a, System.Drawing.SizeF b) => ((ContainerControl) a).AutoScaleDimensions = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetAutoScaleMode(object a, AutoScaleMode b) => ((ContainerControl) a).AutoScaleMode = b;

    /// <summary>
    /// Escape on the form clicks this button.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetCancelButton(object a, object b) => ((Form) a).CancelButton = (IButtonControl) b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetClientSize(object a, Size b) => ((Form) a).ClientSize = b;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetFormControls(object a) => ((Control) a).Controls;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetFormBorderStyle(object a, FormBorderStyle b) => ((Form) a).FormBorderStyle = b;

    /// <summary>
    /// Sets the Name of whatever control is passed; InitializeComponent uses it on the form itself.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetPanelName(object a, object b) => ((Control) a).Name = (string) b;

    /// <summary>
    /// Resumes without an immediate layout; the PerformControlLayout call after it runs the pending
    /// layout.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void ResumeControlLayout(object a, bool b) => ((Control) a).ResumeLayout(b);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void PerformControlLayout(object a) => ((Control) a).PerformLayout();

    /// <summary>
    /// Ends the initialization begun by BeginInitialize, applying the deferred value checks.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void EndInitialize(object a) => ((System.ComponentModel.ISupportInitialize) a).EndInit();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void ResumeFormLayout(object a, bool b) => ((Control) a).ResumeLayout(b);
        internal static void InitializeBase(object a) { }
    }
}
