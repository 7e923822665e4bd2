/*
 * Builds a borderless modal dialog that asks for a user name and for a password typed twice, and
 * hands the name and password back as a NetworkCredential. The constructor first runs an external
 * bootstrap step, then InitializeComponent creates the panel, labels, custom text boxes and
 * gradient buttons, and wires their TextChanged and Click handlers. Each change in either password
 * box re-runs ValidatePasswords, which tints the confirmation box and stores the outcome in
 * passwordsMatch. The OK handler reads that flag to decide between closing with OK and showing an
 * error. Controls are held in object fields and reached only through small static helpers that
 * cast them back to their WinForms types.
 */
using System;
using System.Drawing;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace LoginDialogApp
{
    public partial class LoginForm : Form
    {
        /// <summary>
        /// Only ValidatePasswords sets this and only OnOkButtonClick reads it. It starts false, so
        /// pressing OK before either password box has raised TextChanged shows the mismatch message
        /// even when both boxes are empty.
        /// </summary>
        private bool passwordsMatch;
        /// <summary>
        /// The constructor sets this to null and InitializeComponent does not assign it, so the
        /// null check in Dispose decides whether DisposeObject runs.
        /// </summary>
        private object components;
        /// <summary>
        /// The control fields are declared as object and cast back to their real types inside each
        /// helper. They stay null until InitializeComponent runs, so the handlers and GetCredential
        /// rely on the constructor having finished.
        /// </summary>
        private object mainPanel;
        private object confirmPasswordTextBox;
        private object confirmPasswordLabel;
        private object cancelButton;
        private object okButton;
        private object passwordTextBox;
        private object passwordLabel;
        private object userNameTextBox;
        private object userNameLabel;
        private object titleLabel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginForm()
        {
            // Runs before any control exists, so whatever Diagnostics2.Bootstrapper.Initialize
            // sets up is already in place when InitializeComponent builds the controls.
            PrepareApplication();
            components = null;
            InitializeBase(this);
            // Must stay last in the constructor, because every handler and GetCredential reads the
            // control fields that this call fills.
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMainPanelPaint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Reached both by a click and by pressing Enter, since the form's AcceptButton is
        /// okButton. It trusts the flag cached by ValidatePasswords instead of comparing the boxes
        /// again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOkButtonClick(object sender, EventArgs e)
        {
            bool match = passwordsMatch;
            if (match)
            {
                // Setting DialogResult on a form shown with ShowDialog already ends the modal
                // loop; CloseForm then also closes the form when it was shown modelessly.
                SetDialogResult(this, DialogResult.OK);
                CloseForm(this);
            }
            else
            {
                // Uses the Hand icon and a single OK button, and discards the button the user
                // pressed.
                ShowMessage(Localization3.StringTable.GetFormatName(40276), Localization3.StringTable.GetFormatName(40326), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The OK button carries no DialogResult of its own (see InitializeComponent), so
                // the result stays None here and the modal dialog stays open when the passwords
                // differ.
                SetDialogResult(this, DialogResult.None);
            }
        }

        /// <summary>
        /// Reads the text boxes at call time, so call it after the dialog has returned OK. It does
        /// not consult passwordsMatch, and the confirmation text plays no part. A form closed after
        /// ShowDialog is hidden rather than disposed, so its Text values are still readable then.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NetworkCredential GetCredential()
        {
            return new NetworkCredential((string)GetControlText(userNameTextBox), (string)GetControlText(passwordTextBox));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPasswordTextChanged(object sender, EventArgs e)
        {
            // Both password boxes route here, so the result always reflects whichever side changed
            // last.
            ValidatePasswords();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidatePasswords()
        {
            // Both arguments are Control.Text values compared as strings, which is ordinal and
            // case-sensitive: "Secret" and "secret" differ, while two empty boxes match. Example:
            // with "abc" in both boxes, typing "d" into the password box makes them differ, and
            // the next branch turns the confirmation box red.
            bool match = !IsDifferent(GetControlText(passwordTextBox), GetControlText(confirmPasswordTextBox));
            if (match)
            {
                // Opaque dark green (alpha 255, green 64) marks a match. It replaces the (64, 64,
                // 64) grey set in InitializeComponent, which shows only until the first
                // TextChanged.
                SetBackColor(confirmPasswordTextBox, MakeArgbColor(255, 0, 64, 0));
                passwordsMatch = true;
            }
            else
            {
                // Opaque dark red (alpha 255, red 64) marks a mismatch and stays until the two
                // texts agree again.
                SetBackColor(confirmPasswordTextBox, MakeArgbColor(255, 64, 0, 0));
                passwordsMatch = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfirmPasswordTextChanged(object sender, EventArgs e)
        {
            ValidatePasswords();
        }

        /// <summary>
        /// Escape reaches this too, since the form's CancelButton is cancelButton. Setting Cancel
        /// and then closing gives the same outcome whether the form was shown modally or not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            SetDialogResult(this, DialogResult.Cancel);
            CloseForm(this);
        }

        /// <summary>
        /// base.Dispose runs whatever the flag. In WinForms, disposing a control also disposes the
        /// controls in its Controls collection, which covers mainPanel and everything added to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeObject(components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control first, then suspends layout on the panel and the form so the many
        /// size and location changes don't each trigger a layout pass. It then sets properties
        /// control by control. Tab indexes order focus as user name (2), password (4), confirmation
        /// (5), Cancel (6) and OK (8), with the labels on the slots in between. Only the two
        /// password boxes mask their input and get TextChanged handlers; the user-name box gets
        /// neither. The OK button's pressed and focus colours (0, 64, 0) and green echo the match
        /// tint, and Cancel's (64, 0, 0) and maroon echo the mismatch tint. The panel docks to fill
        /// the 349 by 209 client area of a form without a border, so the title label docked on top
        /// acts as the visible header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            mainPanel = new Panel();
            passwordLabel = new Label();
            userNameLabel = new Label();
            titleLabel = new Label();
            confirmPasswordLabel = new Label();
            confirmPasswordTextBox = new TextBoxControls.CustomTextBox();
            cancelButton = new RepeatGradientButtons.GradientRepeatButton();
            okButton = new RepeatGradientButtons.GradientRepeatButton();
            passwordTextBox = new TextBoxControls.CustomTextBox();
            userNameTextBox = new TextBoxControls.CustomTextBox();
            SuspendControlLayout(mainPanel);
            SuspendFormLayout(this);

            SetBackColor(mainPanel, MakeRgbColor(40, 40, 40));
            SetPanelBorder(mainPanel, BorderStyle.FixedSingle);
            AddControl(GetControls(mainPanel), confirmPasswordTextBox);
            AddControl(GetControls(mainPanel), confirmPasswordLabel);
            AddControl(GetControls(mainPanel), cancelButton);
            AddControl(GetControls(mainPanel), okButton);
            AddControl(GetControls(mainPanel), passwordTextBox);
            AddControl(GetControls(mainPanel), passwordLabel);
            AddControl(GetControls(mainPanel), userNameTextBox);
            AddControl(GetControls(mainPanel), userNameLabel);
            AddControl(GetControls(mainPanel), titleLabel);
            SetDock(mainPanel, DockStyle.Fill);
            SetLocation(mainPanel, new Point(0, 0));
            SetControlName(mainPanel, Localization3.StringTable.GetFormatName(40350));
            SetSize(mainPanel, new Size(349, 209));
            SetTabIndex(mainPanel, 1);
            AddPaintHandler(mainPanel, new PaintEventHandler(OnMainPanelPaint));

            SetAutoSize(passwordLabel, true);
            SetForeColor(passwordLabel, MakeRgbColor(224, 224, 224));
            SetLocation(passwordLabel, new Point(20, 96));
            SetControlName(passwordLabel, Localization3.StringTable.GetFormatName(40366));
            SetSize(passwordLabel, new Size(57, 13));
            SetTabIndex(passwordLabel, 3);
            SetText(passwordLabel, Localization3.StringTable.GetFormatName(40382));

            SetAutoSize(userNameLabel, true);
            SetForeColor(userNameLabel, MakeRgbColor(224, 224, 224));
            SetLocation(userNameLabel, new Point(20, 69));
            SetControlName(userNameLabel, Localization3.StringTable.GetFormatName(40404));
            SetSize(userNameLabel, new Size(39, 13));
            SetTabIndex(userNameLabel, 1);
            SetText(userNameLabel, Localization3.StringTable.GetFormatName(40420));

            SetDock(titleLabel, DockStyle.Top);
            SetFont(titleLabel, new Font(Localization3.StringTable.GetFormatName(40438), 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)204));
            SetForeColor(titleLabel, GetWhite());
            SetLocation(titleLabel, new Point(0, 0));
            SetControlName(titleLabel, Localization3.StringTable.GetFormatName(40466));
            SetSize(titleLabel, new Size(347, 34));
            SetTabIndex(titleLabel, 0);
            SetText(titleLabel, Localization3.StringTable.GetFormatName(40482));
            SetTextAlign(titleLabel, ContentAlignment.MiddleCenter);

            SetAutoSize(confirmPasswordLabel, true);
            SetForeColor(confirmPasswordLabel, MakeRgbColor(224, 224, 224));
            SetLocation(confirmPasswordLabel, new Point(20, 125));
            SetControlName(confirmPasswordLabel, Localization3.StringTable.GetFormatName(40514));
            SetSize(confirmPasswordLabel, new Size(97, 13));
            SetTabIndex(confirmPasswordLabel, 7);
            SetText(confirmPasswordLabel, Localization3.StringTable.GetFormatName(40530));

            SetBackColor(confirmPasswordTextBox, MakeRgbColor(64, 64, 64));
            SetTextBorder(confirmPasswordTextBox, BorderStyle.FixedSingle);
            SetForeColor(confirmPasswordTextBox, GetWhite());
            SetLocation(confirmPasswordTextBox, new Point(134, 123));
            SetControlName(confirmPasswordTextBox, Localization3.StringTable.GetFormatName(40568));
            SetSize(confirmPasswordTextBox, new Size(178, 21));
            SetTabIndex(confirmPasswordTextBox, 5);
            SetPasswordChar(confirmPasswordTextBox, true);
            AddTextChangedHandler(confirmPasswordTextBox, new EventHandler(OnConfirmPasswordTextChanged));

            SetChecked(cancelButton, false);
            SetCheckedState(cancelButton, false);
            SetButtonResult(cancelButton, DialogResult.Cancel);
            SetBorderColor(GetFlatAppearance(cancelButton), GetGray());
            SetMouseDownColor(GetFlatAppearance(cancelButton), GetGray());
            SetMouseOverColor(GetFlatAppearance(cancelButton), GetGray());
            SetFlatStyle(cancelButton, FlatStyle.Flat);
            SetForeColor(cancelButton, MakeRgbColor(224, 224, 224));
            SetFirstStyledColor(cancelButton, MakeRgbColor(40, 40, 40));
            SetSecondStyledColor(cancelButton, MakeRgbColor(40, 40, 40));
            SetThirdStyledColor(cancelButton, MakeRgbColor(64, 0, 0));
            SetFourthStyledColor(cancelButton, MakeRgbColor(40, 40, 40));
            SetFifthStyledColor(cancelButton, MakeRgbColor(40, 40, 40));
            SetSixthStyledColor(cancelButton, GetMaroon());
            SetStyledFlag(cancelButton, false);
            SetStyledIndex(cancelButton, 100);
            SetLocation(cancelButton, new Point(237, 157));
            SetControlName(cancelButton, Localization3.StringTable.GetFormatName(40596));
            SetSize(cancelButton, new Size(75, 23));
            SetTabIndex(cancelButton, 6);
            SetText(cancelButton, Localization3.StringTable.GetFormatName(40614));
            SetStyledCheckState(cancelButton, default(ButtonImageDisplay.DisplayMode2));
            SetStyledText(cancelButton, null);
            SetVisualStyleBackColor(cancelButton, true);
            AddClickHandler(cancelButton, new EventHandler(OnCancelButtonClick));

            SetChecked(okButton, false);
            SetCheckedState(okButton, false);
            // None rather than OK: under Mono a button's DialogResult ends a modal dialog at once,
            // before OnOkButtonClick can refuse a mismatched confirmation; the handler sets OK.
            SetButtonResult(okButton, DialogResult.None);
            SetBorderColor(GetFlatAppearance(okButton), GetGray());
            SetMouseDownColor(GetFlatAppearance(okButton), GetGray());
            SetMouseOverColor(GetFlatAppearance(okButton), GetGray());
            SetFlatStyle(okButton, FlatStyle.Flat);
            SetForeColor(okButton, MakeRgbColor(224, 224, 224));
            SetFirstStyledColor(okButton, MakeRgbColor(40, 40, 40));
            SetSecondStyledColor(okButton, MakeRgbColor(40, 40, 40));
            SetThirdStyledColor(okButton, MakeRgbColor(0, 64, 0));
            SetFourthStyledColor(okButton, MakeRgbColor(40, 40, 40));
            SetFifthStyledColor(okButton, MakeRgbColor(40, 40, 40));
            SetSixthStyledColor(okButton, GetGreen());
            SetStyledFlag(okButton, false);
            SetStyledIndex(okButton, 100);
            SetLocation(okButton, new Point(42, 157));
            SetControlName(okButton, Localization3.StringTable.GetFormatName(40626));
            SetSize(okButton, new Size(75, 23));
            SetTabIndex(okButton, 8);
            SetText(okButton, Localization3.StringTable.GetFormatName(40646));
            SetStyledCheckState(okButton, default(ButtonImageDisplay.DisplayMode2));
            SetStyledText(okButton, null);
            SetVisualStyleBackColor(okButton, true);
            AddClickHandler(okButton, new EventHandler(OnOkButtonClick));

            SetBackColor(passwordTextBox, MakeRgbColor(64, 64, 64));
            SetTextBorder(passwordTextBox, BorderStyle.FixedSingle);
            SetForeColor(passwordTextBox, GetWhite());
            SetLocation(passwordTextBox, new Point(134, 96));
            SetControlName(passwordTextBox, Localization3.StringTable.GetFormatName(40666));
            SetSize(passwordTextBox, new Size(178, 21));
            SetTabIndex(passwordTextBox, 4);
            SetPasswordChar(passwordTextBox, true);
            AddTextChangedHandler(passwordTextBox, new EventHandler(OnPasswordTextChanged));

            SetBackColor(userNameTextBox, MakeRgbColor(64, 64, 64));
            SetTextBorder(userNameTextBox, BorderStyle.FixedSingle);
            SetForeColor(userNameTextBox, GetWhite());
            SetLocation(userNameTextBox, new Point(134, 69));
            SetControlName(userNameTextBox, Localization3.StringTable.GetFormatName(40692));
            SetSize(userNameTextBox, new Size(178, 21));
            SetTabIndex(userNameTextBox, 2);

            SetAcceptButton(this, okButton);
            SetAutoScaleDimensions(this, new SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetBackColor(this, MakeRgbColor(40, 40, 40));
            SetCancelButton(this, cancelButton);
            SetClientSize(this, new Size(349, 209));
            AddControl(GetFormControls(this), mainPanel);
            SetFont(this, new Font(Localization3.StringTable.GetFormatName(40712), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)204));
            SetFormBorderStyle(this, FormBorderStyle.None);
            SetFormName(this, Localization3.StringTable.GetFormatName(40728));
            SetText(this, Localization3.StringTable.GetFormatName(40756));
            ResumeFormLayout(mainPanel, false);
            PerformControlLayout(mainPanel);
            ResumeControlLayout(this, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PrepareApplication()
        {
            // Takes no arguments and touches no form state; the constructor calls it before any
            // control is created.
            Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Casts text and caption to string, so any other argument type throws
            // InvalidCastException before the box appears. It returns the button the user pressed.
            return MessageBox.Show((string)text, (string)caption, buttons, icon);
        }

        /// <summary>
        /// Like the other helpers here, it takes its target as object and casts it to a concrete
        /// WinForms type, so passing the wrong control throws InvalidCastException at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDialogResult(object form, DialogResult result) => ((Form)form).DialogResult = result;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form) => ((Form)form).Close();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlText(object control) => ((Control)control).Text;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDifferent(object first, object second)
        {
            // The casts matter: with both operands typed string, != compares contents. Left as
            // object, the comparison would test references and could report equal texts as
            // different.
            return (string)first != (string)second;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color MakeArgbColor(int alpha, int red, int green, int blue)
        {
            // Unlike MakeRgbColor, alpha comes first; ValidatePasswords passes 255 to get a fully
            // opaque colour.
            return Color.FromArgb(alpha, red, green, blue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackColor(object control, Color color) => ((Control)control).BackColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object value) => ((IDisposable)value).Dispose();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object control) => ((Control)control).SuspendLayout();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendFormLayout(object control) => ((Control)control).SuspendLayout();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color MakeRgbColor(int red, int green, int blue)
        {
            // Alpha is implied as 255, so (40, 40, 40) gives an opaque dark grey.
            return Color.FromArgb(red, green, blue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPanelBorder(object panel, BorderStyle style) => ((Panel)panel).BorderStyle = style;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object control) => ((Control)control).Controls;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object collection, object control) => ((Control.ControlCollection)collection).Add((Control)control);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDock(object control, DockStyle dock) => ((Control)control).Dock = dock;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocation(object control, Point location) => ((Control)control).Location = location;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object control, object name) => ((Control)control).Name = (string)name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSize(object control, Size size) => ((Control)control).Size = size;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object control, int index) => ((Control)control).TabIndex = index;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddPaintHandler(object control, object handler) => ((Control)control).Paint += (PaintEventHandler)handler;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object control, bool autoSize) => ((Control)control).AutoSize = autoSize;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetForeColor(object control, Color color) => ((Control)control).ForeColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetText(object control, object text) => ((Control)control).Text = (string)text;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFont(object control, object font) => ((Control)control).Font = (Font)font;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetWhite()
        {
            return Color.White;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextAlign(object label, ContentAlignment alignment) => ((Label)label).TextAlign = alignment;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBorder(object textBox, BorderStyle style) => ((TextBoxBase)textBox).BorderStyle = style;

        /// <summary>
        /// Masks input with the system password character rather than a fixed PasswordChar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPasswordChar(object textBox, bool value) => ((TextBox)textBox).UseSystemPasswordChar = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChecked(object button, bool value) => ((RepeatGradientButtons.GradientRepeatButton)button).Checked = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCheckedState(object button, bool value) => ((RepeatGradientButtons.GradientRepeatButton)button).SetSuspended(value);

        /// <summary>
        /// Only a Button accepts this. InitializeComponent gives Cancel the Cancel result and OK
        /// the None result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetButtonResult(object button, DialogResult result) => ((Button)button).DialogResult = result;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFlatAppearance(object button) => ((ButtonBase)button).FlatAppearance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetGray()
        {
            return Color.Gray;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBorderColor(object appearance, Color color) => ((FlatButtonAppearance)appearance).BorderColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMouseDownColor(object appearance, Color color) => ((FlatButtonAppearance)appearance).MouseDownBackColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMouseOverColor(object appearance, Color color) => ((FlatButtonAppearance)appearance).MouseOverBackColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFlatStyle(object button, FlatStyle style) => ((ButtonBase)button).FlatStyle = style;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFirstStyledColor(object button, Color color) => ((RepeatGradientButtons.GradientRepeatButton)button).GradientBeginColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSecondStyledColor(object button, Color color) => ((RepeatGradientButtons.GradientRepeatButton)button).PressedGradientBeginColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetThirdStyledColor(object button, Color color) => ((RepeatGradientButtons.GradientRepeatButton)button).PressedGradientEndColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFourthStyledColor(object button, Color color) => ((RepeatGradientButtons.GradientRepeatButton)button).GradientEndColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFifthStyledColor(object button, Color color) => ((RepeatGradientButtons.GradientRepeatButton)button).FocusGradientBeginColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetMaroon()
        {
            return Color.Maroon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSixthStyledColor(object button, Color color) => ((RepeatGradientButtons.GradientRepeatButton)button).FocusGradientEndColor = color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStyledFlag(object button, bool value) => ((RepeatGradientButtons.GradientRepeatButton)button).RepeatOnHold = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStyledIndex(object button, int value) => ((RepeatGradientButtons.GradientRepeatButton)button).RepeatInterval = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStyledCheckState(object button, ButtonImageDisplay.DisplayMode2 mode) => ((RepeatGradientButtons.GradientRepeatButton)button).SetImageAlignment(mode);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStyledText(object button, object text) => ((RepeatGradientButtons.GradientRepeatButton)button).SetTag((string)text);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVisualStyleBackColor(object button, bool value) => ((ButtonBase)button).UseVisualStyleBackColor = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetGreen()
        {
            return Color.Green;
        }

        /// <summary>
        /// Makes Enter click okButton, so the keyboard path still passes through the check in
        /// OnOkButtonClick.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAcceptButton(object form, object button) => ((Form)form).AcceptButton = (IButtonControl)button;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object control, SizeF dimensions) => ((ContainerControl)control).AutoScaleDimensions = dimensions;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object control, AutoScaleMode mode) => ((ContainerControl)control).AutoScaleMode = mode;

        /// <summary>
        /// Makes Escape click cancelButton, which leads to OnCancelButtonClick.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCancelButton(object form, object button) => ((Form)form).CancelButton = (IButtonControl)button;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object form, Size size) => ((Form)form).ClientSize = size;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormControls(object control) => ((Control)control).Controls;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object form, FormBorderStyle style) => ((Form)form).FormBorderStyle = style;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormName(object control, object name) => ((Control)control).Name = (string)name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeFormLayout(object control, bool performLayout) => ((Control)control).ResumeLayout(performLayout);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object control) => ((Control)control).PerformLayout();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object control, bool performLayout) => ((Control)control).ResumeLayout(performLayout);
        internal static void InitializeBase(object a) { }

        /// <summary>
        /// Fires on every change, including paste and clearing, so the tint and flag follow the box
        /// contents at each step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTextChangedHandler(object control, object handler) => ((Control)control).TextChanged += (EventHandler)handler;

        /// <summary>
        /// Click fires for mouse clicks and also for the Enter and Escape keys through AcceptButton
        /// and CancelButton.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object control, object handler) => ((Control)control).Click += (EventHandler)handler;
    }
}
