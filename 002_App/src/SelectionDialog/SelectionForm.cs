/*
 * Collects a name and one of three item kinds in a small dialog, then reports the choice to
 * subscribers of ItemSelected. Callers open it through SetInputValue or ApplySelection, which show
 * the form, fill and select the name box and, for ApplySelection, check one radio button. The OK
 * handler rejects an empty name, reads the checked button, hides the form and raises the event,
 * while Cancel closes the form instead. Every control sits in an object-typed field, and each
 * property access goes through a static helper that casts it to the WinForms type it needs.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SelectionDialog
{
    public partial class SelectionForm : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectionForm()
        {
            // Runs the shared bootstrap step first, before any control of this form is created.
            InitializeApplication();
            // components starts as null, and Dispose releases it only if it is non-null at that
            // time.
            this.components = null;
            // InitializeInstance has an empty body, so this call has no effect.
            InitializeInstance(this);
            // Creates and lays out every control; the control fields stay null until this call, so
            // no other member may use them earlier.
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the form without blocking, because Show is used and not ShowDialog, then puts the
        /// value in the name box with all of it selected so typing replaces it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetInputValue(string value)
        {
            ShowControl(this);
            SetText(this.nameTextBox, value);
            SetSelectionStart(this.nameTextBox, 0);
            // Selection covers the whole text; for value "abc" it starts at 0 with length 3.
            SetSelectionLength(this.nameTextBox, GetTextLength(GetText(this.nameTextBox)));
        }

        /// <summary>
        /// Prefills the dialog for an existing item, showing it with the name selected and exactly
        /// one radio button checked. Each branch sets all three buttons, so the result does not
        /// depend on which one was checked before. Any kind other than Info or Warning ends up as
        /// Error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplySelection(string name, Actions.ItemKind kind)
        {
            this.SetInputValue(name);
            if (kind == Actions.ItemKind.Info)
            {
                SetChecked(this.infoRadioButton, true);
                SetChecked(this.warningRadioButton, false);
                SetChecked(this.errorRadioButton, false);
            }
            else if (kind == Actions.ItemKind.Warning)
            {
                SetChecked(this.warningRadioButton, true);
                SetChecked(this.infoRadioButton, false);
                SetChecked(this.errorRadioButton, false);
            }
            else
            {
                SetChecked(this.warningRadioButton, false);
                SetChecked(this.infoRadioButton, false);
                SetChecked(this.errorRadioButton, true);
            }
        }

        /// <summary>
        /// Empty handler attached to infoRadioButton's CheckedChanged, so checking or unchecking
        /// Info has no extra effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void infoRadioButton_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on a click and also on Enter, because okButton is set as the form's AcceptButton.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void okButton_Click(object sender, EventArgs e)
        {
            // Only a length of zero is rejected, so a name made only of spaces passes. On
            // rejection a warning box is shown, the box is refilled with a default string-table
            // text that is fully selected, and the method returns with the form still visible and
            // no event raised.
            if (GetTextLength(GetText(this.nameTextBox)) <= 0)
            {
                // The message text comes from the viewer settings' language object for
                // WarningCode.EmptyName, the caption from the string table, and the returned
                // DialogResult is ignored.
                ShowMessage(GetResource(GetLanguage(SollaBex2.SollaBexLauncher.GetStoresByKind()[Indexing.ResourceIndex.Viewer] as Localization2.ViewerSettings), Enumerations.WarningCode.EmptyName), Localization3.StringTable.GetFormatName(41578), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                SetText(this.nameTextBox, Localization3.StringTable.GetFormatName(41602));
                SetSelectionStart(this.nameTextBox, 0);
                SetSelectionLength(this.nameTextBox, GetTextLength(GetText(this.nameTextBox)));
                return;
            }
            // Info is the fallback and stays unless Warning or Error is checked; Warning is tested
            // first.
            Actions.ItemKind kind = Actions.ItemKind.Info;
            if (IsChecked(this.warningRadioButton))
            {
                kind = Actions.ItemKind.Warning;
            }
            else if (IsChecked(this.errorRadioButton))
            {
                kind = Actions.ItemKind.Error;
            }
            // Hides rather than closes, so the form and its controls stay alive and can be shown
            // again through SetInputValue or ApplySelection.
            HideControl(this);
            // The event fires only when at least one handler is attached, and it passes the box's
            // current text with the kind just read.
            if (this.ItemSelected != null)
            {
                InvokeItemSelected(this.ItemSelected, GetText(this.nameTextBox), kind);
            }
        }

        /// <summary>
        /// Empty handler attached to the form's Load event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes every subscriber at once, so a later OK click only hides the form and reports
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearSelectionHandler()
        {
            this.ItemSelected = null;
        }

        /// <summary>
        /// Closes the form. cancelButton is also the form's CancelButton and carries
        /// DialogResult.Cancel, so Escape reaches here too and a form opened with ShowDialog
        /// returns Cancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cancelButton_Click(object sender, EventArgs e)
        {
            CloseForm(this);
        }

        /// <summary>
        /// Follows the standard dispose pattern: components is released only on an explicit
        /// dispose, then the base Form releases its child controls and handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                DisposeObject(this.components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the eight controls and sets their properties while layout of the group box and
        /// the form is suspended, then resumes both without an immediate pass and forces a single
        /// PerformLayout. Right edges line up at 347: text box 112 + 235, group box 15 + 332,
        /// Cancel 272 + 75, leaving 12 pixels to the 359-wide client area, the same as the label's
        /// left margin. Inside the group box the radio buttons stack at y 19, 60 and 105, and Info
        /// starts checked. Tab order runs label, text box, group box, Cancel, then OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.kindGroupBox = new GroupBox();
            this.errorRadioButton = new RadioButton();
            this.warningRadioButton = new RadioButton();
            this.infoRadioButton = new RadioButton();
            this.cancelButton = new Button();
            this.okButton = new Button();
            SuspendGroupLayout(this.kindGroupBox);
            SuspendFormLayout(this);
            SetAutoSize(this.nameLabel, true);
            SetLocation(this.nameLabel, new Point(12, 9));
            SetName(this.nameLabel, Localization3.StringTable.GetFormatName(41634));
            SetSize(this.nameLabel, new Size(93, 13));
            SetTabIndex(this.nameLabel, 0);
            SetText(this.nameLabel, Localization3.StringTable.GetFormatName(41650));
            SetBackColor(this.nameTextBox, GetSilver());
            SetBorderStyle(this.nameTextBox, BorderStyle.FixedSingle);
            SetForeColor(this.nameTextBox, GetMaroon());
            SetLocation(this.nameTextBox, new Point(112, 6));
            SetName(this.nameTextBox, Localization3.StringTable.GetFormatName(41684));
            SetSize(this.nameTextBox, new Size(235, 21));
            SetTabIndex(this.nameTextBox, 1);
            AddControl(GetGroupControls(this.kindGroupBox), this.errorRadioButton);
            AddControl(GetGroupControls(this.kindGroupBox), this.warningRadioButton);
            AddControl(GetGroupControls(this.kindGroupBox), this.infoRadioButton);
            SetForeColor(this.kindGroupBox, CreateColor(224, 224, 224));
            SetLocation(this.kindGroupBox, new Point(15, 32));
            SetName(this.kindGroupBox, Localization3.StringTable.GetFormatName(41702));
            SetSize(this.kindGroupBox, new Size(332, 150));
            SetTabIndex(this.kindGroupBox, 2);
            SetGroupTabStop(this.kindGroupBox, false);
            SetText(this.kindGroupBox, Localization3.StringTable.GetFormatName(41724));
            SetFlatStyle(this.errorRadioButton, FlatStyle.Flat);
            SetLocation(this.errorRadioButton, new Point(6, 105));
            SetName(this.errorRadioButton, Localization3.StringTable.GetFormatName(41770));
            SetSize(this.errorRadioButton, new Size(320, 39));
            SetTabIndex(this.errorRadioButton, 2);
            SetRadioTabStop(this.errorRadioButton, true);
            SetText(this.errorRadioButton, Localization3.StringTable.GetFormatName(41790));
            SetUseVisualStyleBackColor(this.errorRadioButton, true);
            SetFlatStyle(this.warningRadioButton, FlatStyle.Flat);
            SetLocation(this.warningRadioButton, new Point(6, 60));
            SetName(this.warningRadioButton, Localization3.StringTable.GetFormatName(41956));
            SetSize(this.warningRadioButton, new Size(320, 45));
            SetTabIndex(this.warningRadioButton, 1);
            SetRadioTabStop(this.warningRadioButton, true);
            SetText(this.warningRadioButton, Localization3.StringTable.GetFormatName(41986));
            SetUseVisualStyleBackColor(this.warningRadioButton, true);
            SetChecked(this.infoRadioButton, true);
            SetFlatStyle(this.infoRadioButton, FlatStyle.Flat);
            SetLocation(this.infoRadioButton, new Point(6, 19));
            SetName(this.infoRadioButton, Localization3.StringTable.GetFormatName(42242));
            SetSize(this.infoRadioButton, new Size(320, 35));
            SetTabIndex(this.infoRadioButton, 0);
            SetRadioTabStop(this.infoRadioButton, true);
            SetText(this.infoRadioButton, Localization3.StringTable.GetFormatName(42272));
            SetUseVisualStyleBackColor(this.infoRadioButton, true);
            AddCheckedChanged(this.infoRadioButton, new EventHandler(this.infoRadioButton_CheckedChanged));
            SetDialogResult(this.cancelButton, DialogResult.Cancel);
            SetFlatStyle(this.cancelButton, FlatStyle.Flat);
            SetForeColor(this.cancelButton, CreateColor(224, 224, 224));
            SetLocation(this.cancelButton, new Point(272, 188));
            SetName(this.cancelButton, Localization3.StringTable.GetFormatName(42514));
            SetSize(this.cancelButton, new Size(75, 23));
            SetTabIndex(this.cancelButton, 3);
            SetText(this.cancelButton, Localization3.StringTable.GetFormatName(42536));
            SetUseVisualStyleBackColor(this.cancelButton, true);
            AddClickHandler(this.cancelButton, new EventHandler(this.cancelButton_Click));
            SetFlatStyle(this.okButton, FlatStyle.Flat);
            SetForeColor(this.okButton, CreateColor(224, 224, 224));
            SetLocation(this.okButton, new Point(15, 188));
            SetName(this.okButton, Localization3.StringTable.GetFormatName(42552));
            SetSize(this.okButton, new Size(75, 23));
            SetTabIndex(this.okButton, 4);
            SetText(this.okButton, Localization3.StringTable.GetFormatName(42570));
            SetUseVisualStyleBackColor(this.okButton, true);
            AddClickHandler(this.okButton, new EventHandler(this.okButton_Click));
            SetAcceptButton(this, this.okButton);
            SetAutoScaleDimensions(this, new SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetBackColor(this, CreateColor(64, 64, 64));
            SetCancelButton(this, this.cancelButton);
            SetClientSize(this, new Size(359, 223));
            AddControl(GetFormControls(this), this.okButton);
            AddControl(GetFormControls(this), this.cancelButton);
            AddControl(GetFormControls(this), this.kindGroupBox);
            AddControl(GetFormControls(this), this.nameTextBox);
            AddControl(GetFormControls(this), this.nameLabel);
            SetFont(this, new Font(Localization3.StringTable.GetFormatName(42578), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204));
            SetForeColor(this, CreateColor(224, 224, 224));
            SetFormBorderStyle(this, FormBorderStyle.FixedToolWindow);
            SetControlName(this, Localization3.StringTable.GetFormatName(42594));
            SetStartPosition(this, FormStartPosition.CenterScreen);
            SetText(this, Localization3.StringTable.GetFormatName(42628));
            AddLoadHandler(this, new EventHandler(this.SelectionForm_Load));
            ResumeGroupLayout(this.kindGroupBox, false);
            ResumeFormLayout(this, false);
            PerformFormLayout(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeApplication()
        {
            // Static and free of instance state, so the constructor can call it before any field
            // is set.
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Each helper from here on casts its object argument to the control type whose member it
        /// uses, so passing an object of another type throws InvalidCastException at that call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowControl(object a)
        {
            ((Control)a).Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetText(object a, object b)
        {
            ((Control)a).Text = (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectionStart(object a, int b)
        {
            ((TextBoxBase)a).SelectionStart = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetText(object a)
        {
            return ((Control)a).Text;
        }

        /// <summary>
        /// Casts to string before reading Length, so a null argument would throw
        /// NullReferenceException; callers pass the name box's Text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTextLength(object a)
        {
            return ((string)a).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectionLength(object a, int b)
        {
            ((TextBoxBase)a).SelectionLength = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChecked(object a, bool b)
        {
            ((RadioButton)a).Checked = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsChecked(object a)
        {
            return ((RadioButton)a).Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HideControl(object a)
        {
            ((Control)a).Hide();
        }

        /// <summary>
        /// Casts the stored event delegate and invokes it, which calls each subscriber in turn; the
        /// only caller checks for null first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeItemSelected(object a, object b, Actions.ItemKind type)
        {
            ((ItemSelectedHandler)a).Invoke((string)b, type);
        }

        /// <summary>
        /// Reads Language from a ViewerSettings, and GetResource then casts that value to
        /// Text.Rendering.LanguageInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguage(object a)
        {
            return ((Localization2.ViewerSettings)a).Language;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource(object a, Enumerations.WarningCode b)
        {
            return ((Text.Rendering.LanguageInfo)a).GetWarningMessage(b);
        }

        /// <summary>
        /// Shows a blocking message box and returns the button the user pressed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object a, object b, MessageBoxButtons c, MessageBoxIcon d)
        {
            return MessageBox.Show((string)a, (string)b, c, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object a)
        {
            ((Form)a).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object a)
        {
            ((IDisposable)a).Dispose();
        }

        /// <summary>
        /// SuspendGroupLayout and SuspendFormLayout do the same thing, and each one is paired with
        /// a ResumeLayout at the end of InitializeComponent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendGroupLayout(object a)
        {
            ((Control)a).SuspendLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendFormLayout(object a)
        {
            ((Control)a).SuspendLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object a, bool b)
        {
            ((Control)a).AutoSize = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocation(object a, Point b)
        {
            ((Control)a).Location = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetName(object a, object b)
        {
            ((Control)a).Name = (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSize(object a, Size b)
        {
            ((Control)a).Size = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object a, int b)
        {
            ((Control)a).TabIndex = b;
        }

        /// <summary>
        /// Silver is the name box background and Maroon, below, its text color.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetSilver()
        {
            return Color.Silver;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackColor(object a, Color b)
        {
            ((Control)a).BackColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBorderStyle(object a, BorderStyle b)
        {
            ((TextBoxBase)a).BorderStyle = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetMaroon()
        {
            return Color.Maroon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetForeColor(object a, Color b)
        {
            ((Control)a).ForeColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroupControls(object a)
        {
            return ((Control)a).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object a, object b)
        {
            ((Control.ControlCollection)a).Add((Control)b);
        }

        /// <summary>
        /// Builds an opaque color from red, green and blue parts, each from 0 to 255; 224, 224, 224
        /// and 64, 64, 64 are both grays because their three parts are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color CreateColor(int a, int b, int c)
        {
            return Color.FromArgb(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGroupTabStop(object a, bool b)
        {
            ((GroupBox)a).TabStop = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFlatStyle(object a, FlatStyle b)
        {
            ((ButtonBase)a).FlatStyle = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRadioTabStop(object a, bool b)
        {
            ((RadioButton)a).TabStop = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseVisualStyleBackColor(object a, bool b)
        {
            ((ButtonBase)a).UseVisualStyleBackColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddCheckedChanged(object a, object b)
        {
            ((RadioButton)a).CheckedChanged += (EventHandler)b;
        }

        /// <summary>
        /// A button with a DialogResult closes a form shown with ShowDialog and sets that result
        /// when clicked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDialogResult(object a, DialogResult b)
        {
            ((Button)a).DialogResult = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAcceptButton(object a, object b)
        {
            ((Form)a).AcceptButton = (IButtonControl)b;
        }

        /// <summary>
        /// With AutoScaleMode.Font, controls are rescaled when the runtime font's character size
        /// differs from these 6 by 13 design dimensions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object a, SizeF b)
        {
            ((ContainerControl)a).AutoScaleDimensions = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object a, AutoScaleMode b)
        {
            ((ContainerControl)a).AutoScaleMode = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCancelButton(object a, object b)
        {
            ((Form)a).CancelButton = (IButtonControl)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object a, Size b)
        {
            ((Form)a).ClientSize = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormControls(object a)
        {
            return ((Control)a).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFont(object a, object b)
        {
            ((Control)a).Font = (Font)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object a, FormBorderStyle b)
        {
            ((Form)a).FormBorderStyle = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object a, object b)
        {
            ((Control)a).Name = (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object a, FormStartPosition b)
        {
            ((Form)a).StartPosition = b;
        }

        /// <summary>
        /// Passing false skips an immediate layout, and PerformFormLayout then runs one pass for
        /// the whole form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeGroupLayout(object a, bool b)
        {
            ((Control)a).ResumeLayout(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeFormLayout(object a, bool b)
        {
            ((Control)a).ResumeLayout(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformFormLayout(object a)
        {
            ((Control)a).PerformLayout();
        }

        /// <summary>
        /// Disposable container checked for null in Dispose before it is released.
        /// </summary>
        private object components;

        /// <summary>
        /// Controls are held as object and cast to their real types by the static helpers at each
        /// use.
        /// </summary>
        private object nameLabel;

        private object nameTextBox;

        private object kindGroupBox;

        private object warningRadioButton;

        private object infoRadioButton;

        private object cancelButton;

        private object okButton;

        private object errorRadioButton;

        /// <summary>
        /// Subscribers receive the accepted name and the kind read from the radio buttons.
        /// </summary>
        public delegate void ItemSelectedHandler(string name, Actions.ItemKind type);

        /// <summary>
        /// Raised by the OK handler after a non-empty name is accepted and the form is hidden.
        /// </summary>
        public event ItemSelectedHandler ItemSelected;
        /// <summary>
        /// Called once from the constructor; its body is empty.
        /// </summary>
        internal static void InitializeInstance(object a) { }
    }
}
