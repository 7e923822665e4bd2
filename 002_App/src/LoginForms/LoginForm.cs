/*
 * Shows a borderless, dark login dialog that collects a user name and password and reports the
 * outcome through DialogResult. The OK button or Enter in either text box gives OK, the cancel
 * button (also the form's CancelButton) gives Cancel, and the link label gives Retry. A caller can
 * prefill the user name with SetUserName before showing the form, then read both boxes as a
 * NetworkCredential through GetCredential after it closes. The control fields are typed object, so
 * the static helpers at the bottom cast them back to their WinForms or gradient-button types for
 * each property set, event hookup and read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Resources;
using System.Windows.Forms;

namespace LoginForms {

	public partial class LoginForm : Form {

		/// <summary>
		/// Set to null in the constructor; Dispose disposes it only when it is non-null.
		/// </summary>
		private object components;

		/// <summary>
		/// Fill-docked container that holds every other control; the form's own Controls collection
		/// receives only this panel.
		/// </summary>
		private object panel;

		/// <summary>
		/// Carries DialogResult OK and is registered as the form's AcceptButton.
		/// </summary>
		private object okButton;

		/// <summary>
		/// Shows the system password character instead of the typed text; Enter here accepts the
		/// dialog.
		/// </summary>
		private object passwordTextBox;

		private object passwordLabel;

		/// <summary>
		/// Prefilled by SetUserName; whether it is empty decides where Dialog_Activated puts focus.
		/// </summary>
		private object userNameTextBox;

		private object userNameLabel;

		private object titleLabel;

		/// <summary>
		/// Carries DialogResult Cancel and is registered as the form's CancelButton.
		/// </summary>
		private object cancelButton;

		/// <summary>
		/// Its click closes the dialog with DialogResult.Retry.
		/// </summary>
		private object retryLinkLabel;

		/// <summary>
		/// The bootstrap call runs before any control is created; InitializeBase does nothing, and
		/// InitializeComponent builds the whole control tree last.
		/// </summary>
		public LoginForm() {
			LoginForm.InitializeApplication();
			this.components = null;
			LoginForm.InitializeBase(this);
			this.InitializeComponent();
		}

		private void Panel1_Paint(object sender, PaintEventArgs e) {
		}

		/// <summary>
		/// Writes straight into the user name box, so calling it before the form is shown makes the
		/// first activation focus the password box.
		/// </summary>
		public void SetUserName(string userName) {
			LoginForm.SetText(this.userNameTextBox, userName);
		}

		/// <summary>
		/// Reads whatever both boxes hold at call time and does not look at DialogResult, so the
		/// caller decides whether the dialog ended with OK.
		/// </summary>
		public NetworkCredential GetCredential() {
			return new NetworkCredential(((string)(LoginForm.GetText(this.userNameTextBox))), ((string)(LoginForm.GetText(this.passwordTextBox))));
		}

		private void Dialog_Load(object sender, EventArgs e) {
		}

		/// <summary>
		/// Activated fires every time the form becomes active, so focus is reset on each
		/// reactivation: an empty or null user name focuses the user name box, any other text
		/// focuses the password box.
		/// </summary>
		private void Dialog_Activated(object sender, EventArgs e) {
			bool userNameEmpty = LoginForm.IsTextEmpty(LoginForm.GetText(this.userNameTextBox));
			if (userNameEmpty) {
				LoginForm.FocusControl(this.userNameTextBox);
			} else {
				LoginForm.FocusControl(this.passwordTextBox);
			}
		}

		/// <summary>
		/// Enter arrives in KeyPress as '\r'; any other character returns early and is typed
		/// normally.
		/// </summary>
		private void Username_KeyPress(object sender, KeyPressEventArgs e) {
			if (LoginForm.GetKeyChar(e) != '\r') {
				return;
			}
			// The result is set before closing so that ShowDialog returns OK.
			LoginForm.SetDialogResult(this, DialogResult.OK);
			LoginForm.CloseForm(this);
		}

		/// <summary>
		/// Same Enter handling as the user name box, so pressing Enter in either field accepts the
		/// dialog.
		/// </summary>
		private void Password_KeyPress(object sender, KeyPressEventArgs e) {
			if (LoginForm.GetKeyChar(e) != '\r') {
				return;
			}
			LoginForm.SetDialogResult(this, DialogResult.OK);
			LoginForm.CloseForm(this);
		}

		private void Password_TextChanged(object sender, EventArgs e) {
		}

		private void Username_TextChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// Retry lets the caller tell a retry request apart from OK and Cancel.
		/// </summary>
		private void Label5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			LoginForm.SetDialogResult(this, DialogResult.Retry);
			LoginForm.CloseForm(this);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				LoginForm.DisposeObject(this.components);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended on the panel and the form before any property is set. At the end the
		/// panel resumes without layout and then lays out once, and the form resumes without
		/// layout. Names, captions and font family names all come from
		/// Localization3.StringTable.GetFormatName by numeric key. Tab order runs title 0, user
		/// name label 1, user name box 2, password label 3, password box 4, OK 5, cancel 6, link 7.
		/// The panel's 305x193 size matches the form's client size.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
			this.panel = new Panel();
			this.retryLinkLabel = new LinkLabel();
			this.cancelButton = new RepeatGradientButtons.GradientRepeatButton();
			this.okButton = new RepeatGradientButtons.GradientRepeatButton();
			this.passwordTextBox = new TextBoxControls.CustomTextBox();
			this.passwordLabel = new Label();
			this.userNameTextBox = new TextBoxControls.CustomTextBox();
			this.userNameLabel = new Label();
			this.titleLabel = new Label();
			LoginForm.SuspendControlLayout(this.panel);
			LoginForm.BeginControlLayout(this);
			// panel
			LoginForm.SetBackColor(this.panel, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetPanelBorderStyle(this.panel, BorderStyle.FixedSingle);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.retryLinkLabel);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.cancelButton);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.okButton);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.passwordTextBox);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.passwordLabel);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.userNameTextBox);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.userNameLabel);
			LoginForm.AddControl(LoginForm.GetPanelControls(this.panel), this.titleLabel);
			LoginForm.SetDock(this.panel, DockStyle.Fill);
			LoginForm.SetLocation(this.panel, new Point(0, 0));
			LoginForm.SetName(this.panel, Localization3.StringTable.GetFormatName(8658));
			LoginForm.SetSize(this.panel, new Size(305, 193));
			LoginForm.SetTabIndex(this.panel, 0);
			LoginForm.AddPaintHandler(this.panel, new PaintEventHandler(this.Panel1_Paint));
			// retryLinkLabel
			LoginForm.SetActiveLinkColor(this.retryLinkLabel, LoginForm.ColorFromRgb(192, 192, 255));
			LoginForm.SetAutoSize(this.retryLinkLabel, true);
			LoginForm.SetLinkColor(this.retryLinkLabel, LoginForm.WhiteColor());
			LoginForm.SetLocation(this.retryLinkLabel, new Point(191, 118));
			LoginForm.SetName(this.retryLinkLabel, Localization3.StringTable.GetFormatName(8674));
			LoginForm.SetSize(this.retryLinkLabel, new Size(81, 13));
			LoginForm.SetTabIndex(this.retryLinkLabel, 7);
			LoginForm.SetTabStop(this.retryLinkLabel, true);
			LoginForm.SetText(this.retryLinkLabel, Localization3.StringTable.GetFormatName(8700));
			LoginForm.SetVisitedLinkColor(this.retryLinkLabel, LoginForm.WhiteColor());
			LoginForm.AddLinkClickedHandler(this.retryLinkLabel, new LinkLabelLinkClickedEventHandler(this.Label5_LinkClicked));
			// cancelButton
			LoginForm.SetChecked(this.cancelButton, false);
			LoginForm.ApplyState(this.cancelButton, false);
			LoginForm.SetButtonResult(this.cancelButton, DialogResult.Cancel);
			LoginForm.SetBorderColor(LoginForm.GetFlatAppearance(this.cancelButton), LoginForm.GrayColor());
			LoginForm.SetMouseDownBackColor(LoginForm.GetFlatAppearance(this.cancelButton), LoginForm.GrayColor());
			LoginForm.SetMouseOverBackColor(LoginForm.GetFlatAppearance(this.cancelButton), LoginForm.GrayColor());
			LoginForm.SetFlatStyle(this.cancelButton, FlatStyle.Flat);
			LoginForm.SetForeColor(this.cancelButton, LoginForm.ColorFromRgb(224, 224, 224));
			LoginForm.SetHighlightColor(this.cancelButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetAccentColor(this.cancelButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetCheckedColor(this.cancelButton, LoginForm.ColorFromRgb(64, 0, 0));
			LoginForm.SetHoverColor(this.cancelButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetPressedColor(this.cancelButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetErrorColor(this.cancelButton, LoginForm.MaroonColor());
			LoginForm.SetEnabledFlag(this.cancelButton, false);
			LoginForm.SetBorderWidth(this.cancelButton, 100);
			LoginForm.SetLocation(this.cancelButton, new Point(217, 157));
			LoginForm.SetName(this.cancelButton, Localization3.StringTable.GetFormatName(8732));
			LoginForm.SetSize(this.cancelButton, new Size(75, 23));
			LoginForm.SetTabIndex(this.cancelButton, 6);
			LoginForm.SetText(this.cancelButton, Localization3.StringTable.GetFormatName(8750));
			LoginForm.SetPadding(this.cancelButton, default(ButtonImageDisplay.DisplayMode2));
			LoginForm.SetCaption(this.cancelButton, null);
			LoginForm.SetUseVisualStyleBackColor(this.cancelButton, true);
			// okButton
			LoginForm.SetChecked(this.okButton, false);
			LoginForm.ApplyState(this.okButton, false);
			LoginForm.SetButtonResult(this.okButton, DialogResult.OK);
			LoginForm.SetBorderColor(LoginForm.GetFlatAppearance(this.okButton), LoginForm.GrayColor());
			LoginForm.SetMouseDownBackColor(LoginForm.GetFlatAppearance(this.okButton), LoginForm.GrayColor());
			LoginForm.SetMouseOverBackColor(LoginForm.GetFlatAppearance(this.okButton), LoginForm.GrayColor());
			LoginForm.SetFlatStyle(this.okButton, FlatStyle.Flat);
			LoginForm.SetForeColor(this.okButton, LoginForm.ColorFromRgb(224, 224, 224));
			LoginForm.SetHighlightColor(this.okButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetAccentColor(this.okButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetCheckedColor(this.okButton, LoginForm.ColorFromRgb(0, 64, 0));
			LoginForm.SetHoverColor(this.okButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetPressedColor(this.okButton, LoginForm.ColorFromRgb(40, 40, 40));
			LoginForm.SetErrorColor(this.okButton, LoginForm.GreenColor());
			LoginForm.SetEnabledFlag(this.okButton, false);
			LoginForm.SetBorderWidth(this.okButton, 100);
			LoginForm.SetLocation(this.okButton, new Point(13, 157));
			LoginForm.SetName(this.okButton, Localization3.StringTable.GetFormatName(8762));
			LoginForm.SetSize(this.okButton, new Size(75, 23));
			LoginForm.SetTabIndex(this.okButton, 5);
			LoginForm.SetText(this.okButton, Localization3.StringTable.GetFormatName(8782));
			LoginForm.SetPadding(this.okButton, default(ButtonImageDisplay.DisplayMode2));
			LoginForm.SetCaption(this.okButton, null);
			LoginForm.SetUseVisualStyleBackColor(this.okButton, true);
			// passwordTextBox
			LoginForm.SetBackColor(this.passwordTextBox, LoginForm.ColorFromRgb(64, 64, 64));
			LoginForm.SetTextBorderStyle(this.passwordTextBox, BorderStyle.FixedSingle);
			LoginForm.SetForeColor(this.passwordTextBox, LoginForm.WhiteColor());
			LoginForm.SetLocation(this.passwordTextBox, new Point(94, 94));
			LoginForm.SetName(this.passwordTextBox, Localization3.StringTable.GetFormatName(8796));
			LoginForm.SetSize(this.passwordTextBox, new Size(178, 21));
			LoginForm.SetTabIndex(this.passwordTextBox, 4);
			LoginForm.SetUsePasswordChar(this.passwordTextBox, true);
			LoginForm.AddTextChangedHandler(this.passwordTextBox, new EventHandler(this.Password_TextChanged));
			LoginForm.AddKeyPressHandler(this.passwordTextBox, new KeyPressEventHandler(this.Password_KeyPress));
			// passwordLabel
			LoginForm.SetAutoSize(this.passwordLabel, true);
			LoginForm.SetForeColor(this.passwordLabel, LoginForm.ColorFromRgb(224, 224, 224));
			LoginForm.SetLocation(this.passwordLabel, new Point(31, 96));
			LoginForm.SetName(this.passwordLabel, Localization3.StringTable.GetFormatName(8822));
			LoginForm.SetSize(this.passwordLabel, new Size(57, 13));
			LoginForm.SetTabIndex(this.passwordLabel, 3);
			LoginForm.SetText(this.passwordLabel, Localization3.StringTable.GetFormatName(8838));
			// userNameTextBox
			LoginForm.SetBackColor(this.userNameTextBox, LoginForm.ColorFromRgb(64, 64, 64));
			LoginForm.SetTextBorderStyle(this.userNameTextBox, BorderStyle.FixedSingle);
			LoginForm.SetForeColor(this.userNameTextBox, LoginForm.WhiteColor());
			LoginForm.SetLocation(this.userNameTextBox, new Point(94, 67));
			LoginForm.SetName(this.userNameTextBox, Localization3.StringTable.GetFormatName(8860));
			LoginForm.SetSize(this.userNameTextBox, new Size(178, 21));
			LoginForm.SetTabIndex(this.userNameTextBox, 2);
			LoginForm.AddTextChangedHandler(this.userNameTextBox, new EventHandler(this.Username_TextChanged));
			LoginForm.AddKeyPressHandler(this.userNameTextBox, new KeyPressEventHandler(this.Username_KeyPress));
			// userNameLabel
			LoginForm.SetAutoSize(this.userNameLabel, true);
			LoginForm.SetForeColor(this.userNameLabel, LoginForm.ColorFromRgb(224, 224, 224));
			LoginForm.SetLocation(this.userNameLabel, new Point(49, 69));
			LoginForm.SetName(this.userNameLabel, Localization3.StringTable.GetFormatName(8880));
			LoginForm.SetSize(this.userNameLabel, new Size(39, 13));
			LoginForm.SetTabIndex(this.userNameLabel, 1);
			LoginForm.SetText(this.userNameLabel, Localization3.StringTable.GetFormatName(8896));
			// titleLabel
			LoginForm.SetAutoSize(this.titleLabel, true);
			LoginForm.SetFont(this.titleLabel, new Font(Localization3.StringTable.GetFormatName(8914), 12f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204))));
			LoginForm.SetForeColor(this.titleLabel, LoginForm.WhiteColor());
			LoginForm.SetLocation(this.titleLabel, new Point(90, 8));
			LoginForm.SetName(this.titleLabel, Localization3.StringTable.GetFormatName(8942));
			LoginForm.SetSize(this.titleLabel, new Size(115, 22));
			LoginForm.SetTabIndex(this.titleLabel, 0);
			LoginForm.SetText(this.titleLabel, Localization3.StringTable.GetFormatName(8958));
			// form
			LoginForm.SetAcceptButton(this, this.okButton);
			LoginForm.SetAutoScaleDimensions(this, new SizeF(6f, 13f));
			LoginForm.SetAutoScaleMode(this, AutoScaleMode.Font);
			LoginForm.SetBackColor(this, LoginForm.ColorFromRgb(64, 64, 64));
			LoginForm.SetCancelButton(this, this.cancelButton);
			LoginForm.SetClientSize(this, new Size(305, 193));
			LoginForm.AddControl(LoginForm.GetFormControls(this), this.panel);
			LoginForm.SetFont(this, new Font(Localization3.StringTable.GetFormatName(8988), 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204))));
			LoginForm.SetFormBorderStyle(this, FormBorderStyle.None);
			LoginForm.SetIcon(this, ((Icon)(LoginForm.GetResourceObject(resources, Localization3.StringTable.GetFormatName(9004)))));
			LoginForm.SetControlName(this, Localization3.StringTable.GetFormatName(9028));
			LoginForm.SetStartPosition(this, FormStartPosition.CenterScreen);
			LoginForm.SetText(this, Localization3.StringTable.GetFormatName(9050));
			LoginForm.AddActivatedHandler(this, new EventHandler(this.Dialog_Activated));
			LoginForm.AddLoadHandler(this, new EventHandler(this.Dialog_Load));
			LoginForm.ResumeControlLayout(this.panel, false);
			LoginForm.PerformControlLayout(this.panel);
			LoginForm.ResumeLayoutDeferred(this, false);
		}

		internal static void InitializeApplication() {
			Diagnostics2.Bootstrapper.Initialize();
		}

		internal static void SetText(object control, object text) {
			((Control)(control)).Text = ((string)(text));
		}

		internal static object GetText(object control) {
			return ((Control)(control)).Text;
		}

		/// <summary>
		/// True for both null and the empty string.
		/// </summary>
		internal static bool IsTextEmpty(object text) {
			return string.IsNullOrEmpty(((string)(text)));
		}

		/// <summary>
		/// Returns Control.Focus's success flag, which Dialog_Activated ignores.
		/// </summary>
		internal static bool FocusControl(object control) {
			return ((Control)(control)).Focus();
		}

		internal static char GetKeyChar(object e) {
			return ((KeyPressEventArgs)(e)).KeyChar;
		}

		internal static void SetDialogResult(object form, DialogResult result) {
			((Form)(form)).DialogResult = result;
		}

		internal static void CloseForm(object form) {
			((Form)(form)).Close();
		}

		internal static void DisposeObject(object disposable) {
			((IDisposable)(disposable)).Dispose();
		}

		/// <summary>
		/// SuspendControlLayout and BeginControlLayout both call SuspendLayout. Each must be
		/// matched by ResumeControlLayout or ResumeLayoutDeferred, or layout stays suspended.
		/// </summary>
		internal static void SuspendControlLayout(object control) {
			((Control)(control)).SuspendLayout();
		}

		internal static void BeginControlLayout(object control) {
			((Control)(control)).SuspendLayout();
		}

		/// <summary>
		/// Alpha is fixed at 255; Color.FromArgb throws ArgumentException for any component outside
		/// 0 to 255.
		/// </summary>
		internal static Color ColorFromRgb(int red, int green, int blue) {
			return Color.FromArgb(red, green, blue);
		}

		internal static void SetBackColor(object control, Color color) {
			((Control)(control)).BackColor = color;
		}

		internal static void SetPanelBorderStyle(object panel, BorderStyle style) {
			((Panel)(panel)).BorderStyle = style;
		}

		internal static object GetPanelControls(object control) {
			return ((Control)(control)).Controls;
		}

		internal static void AddControl(object controls, object control) {
			((Control.ControlCollection)(controls)).Add(((Control)(control)));
		}

		internal static void SetDock(object control, DockStyle dock) {
			((Control)(control)).Dock = dock;
		}

		internal static void SetLocation(object control, Point location) {
			((Control)(control)).Location = location;
		}

		internal static void SetName(object control, object name) {
			((Control)(control)).Name = ((string)(name));
		}

		internal static void SetSize(object control, Size size) {
			((Control)(control)).Size = size;
		}

		internal static void SetTabIndex(object control, int index) {
			((Control)(control)).TabIndex = index;
		}

		internal static void AddPaintHandler(object control, object handler) {
			((Control)(control)).Paint += ((PaintEventHandler)(handler));
		}

		internal static void SetActiveLinkColor(object linkLabel, Color color) {
			((LinkLabel)(linkLabel)).ActiveLinkColor = color;
		}

		internal static void SetAutoSize(object control, bool autoSize) {
			((Control)(control)).AutoSize = autoSize;
		}

		internal static Color WhiteColor() {
			return Color.White;
		}

		internal static void SetLinkColor(object linkLabel, Color color) {
			((LinkLabel)(linkLabel)).LinkColor = color;
		}

		internal static void SetTabStop(object linkLabel, bool tabStop) {
			((LinkLabel)(linkLabel)).TabStop = tabStop;
		}

		internal static void SetVisitedLinkColor(object linkLabel, Color color) {
			((LinkLabel)(linkLabel)).VisitedLinkColor = color;
		}

		/// <summary>
		/// Sets the gradient button's Checked property; InitializeComponent passes false for both
		/// buttons.
		/// </summary>
		internal static void SetChecked(object button, bool value) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).Checked = value;
		}

		/// <summary>
		/// Calls the button's SetSuspended with the given flag.
		/// </summary>
		internal static void ApplyState(object button, bool value) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).SetSuspended(value);
		}

		/// <summary>
		/// Casts to Button, so the gradient button object must be a Button for this to succeed.
		/// </summary>
		internal static void SetButtonResult(object button, DialogResult result) {
			((Button)(button)).DialogResult = result;
		}

		internal static object GetFlatAppearance(object button) {
			return ((ButtonBase)(button)).FlatAppearance;
		}

		internal static Color GrayColor() {
			return Color.Gray;
		}

		internal static void SetBorderColor(object appearance, Color color) {
			((FlatButtonAppearance)(appearance)).BorderColor = color;
		}

		internal static void SetMouseDownBackColor(object appearance, Color color) {
			((FlatButtonAppearance)(appearance)).MouseDownBackColor = color;
		}

		internal static void SetMouseOverBackColor(object appearance, Color color) {
			((FlatButtonAppearance)(appearance)).MouseOverBackColor = color;
		}

		internal static void SetFlatStyle(object button, FlatStyle style) {
			((ButtonBase)(button)).FlatStyle = style;
		}

		internal static void SetForeColor(object control, Color color) {
			((Control)(control)).ForeColor = color;
		}

		/// <summary>
		/// The gradient color helpers map by code, not by name: SetHighlightColor sets
		/// GradientBeginColor, SetAccentColor PressedGradientBeginColor, SetCheckedColor
		/// PressedGradientEndColor, SetHoverColor GradientEndColor, SetPressedColor
		/// FocusGradientBeginColor and SetErrorColor FocusGradientEndColor.
		/// </summary>
		internal static void SetHighlightColor(object button, Color color) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).GradientBeginColor = color;
		}

		internal static void SetAccentColor(object button, Color color) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).PressedGradientBeginColor = color;
		}

		internal static void SetCheckedColor(object button, Color color) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).PressedGradientEndColor = color;
		}

		internal static void SetHoverColor(object button, Color color) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).GradientEndColor = color;
		}

		internal static void SetPressedColor(object button, Color color) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).FocusGradientBeginColor = color;
		}

		internal static Color MaroonColor() {
			return Color.Maroon;
		}

		internal static void SetErrorColor(object button, Color color) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).FocusGradientEndColor = color;
		}

		/// <summary>
		/// Sets RepeatOnHold; both buttons receive false here.
		/// </summary>
		internal static void SetEnabledFlag(object button, bool value) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).RepeatOnHold = value;
		}

		/// <summary>
		/// Sets RepeatInterval; both buttons receive 100.
		/// </summary>
		internal static void SetBorderWidth(object button, int value) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).RepeatInterval = value;
		}

		/// <summary>
		/// Forwards the mode to SetImageAlignment; InitializeComponent passes the enum's default
		/// value.
		/// </summary>
		internal static void SetPadding(object button, ButtonImageDisplay.DisplayMode2 mode) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).SetImageAlignment(mode);
		}

		/// <summary>
		/// Casts the tag to string and passes it to SetTag; null passes through the cast unchanged.
		/// </summary>
		internal static void SetCaption(object button, object tag) {
			((RepeatGradientButtons.GradientRepeatButton)(button)).SetTag(((string)(tag)));
		}

		internal static void SetUseVisualStyleBackColor(object button, bool value) {
			((ButtonBase)(button)).UseVisualStyleBackColor = value;
		}

		internal static Color GreenColor() {
			return Color.Green;
		}

		internal static void SetTextBorderStyle(object textBox, BorderStyle style) {
			((TextBoxBase)(textBox)).BorderStyle = style;
		}

		/// <summary>
		/// Uses the system password character rather than a fixed PasswordChar.
		/// </summary>
		internal static void SetUsePasswordChar(object textBox, bool value) {
			((TextBox)(textBox)).UseSystemPasswordChar = value;
		}

		internal static void SetFont(object control, object font) {
			((Control)(control)).Font = ((Font)(font));
		}

		/// <summary>
		/// The object must implement IButtonControl, or the cast throws.
		/// </summary>
		internal static void SetAcceptButton(object form, object button) {
			((Form)(form)).AcceptButton = ((IButtonControl)(button));
		}

		internal static void SetAutoScaleDimensions(object control, SizeF dimensions) {
			((ContainerControl)(control)).AutoScaleDimensions = dimensions;
		}

		internal static void SetAutoScaleMode(object control, AutoScaleMode mode) {
			((ContainerControl)(control)).AutoScaleMode = mode;
		}

		internal static void SetCancelButton(object form, object button) {
			((Form)(form)).CancelButton = ((IButtonControl)(button));
		}

		internal static void SetClientSize(object form, Size size) {
			((Form)(form)).ClientSize = size;
		}

		internal static object GetFormControls(object control) {
			return ((Control)(control)).Controls;
		}

		internal static void SetFormBorderStyle(object form, FormBorderStyle style) {
			((Form)(form)).FormBorderStyle = style;
		}

		/// <summary>
		/// ResourceManager.GetObject returns null when no resource has that name, which leaves the
		/// form without a custom icon.
		/// </summary>
		internal static object GetResourceObject(object resources, object name) {
			return ((ResourceManager)(resources)).GetObject(((string)(name)));
		}

		internal static void SetIcon(object form, object icon) {
			((Form)(form)).Icon = ((Icon)(icon));
		}

		internal static void SetControlName(object control, object name) {
			((Control)(control)).Name = ((string)(name));
		}

		internal static void SetStartPosition(object form, FormStartPosition position) {
			((Form)(form)).StartPosition = position;
		}

		internal static void AddActivatedHandler(object form, object handler) {
			((Form)(form)).Activated += ((EventHandler)(handler));
		}

		internal static void ResumeControlLayout(object control, bool performLayout) {
			((Control)(control)).ResumeLayout(performLayout);
		}

		internal static void PerformControlLayout(object control) {
			((Control)(control)).PerformLayout();
		}

		/// <summary>
		/// Identical to ResumeControlLayout; InitializeComponent uses it for the form itself.
		/// </summary>
		internal static void ResumeLayoutDeferred(object control, bool performLayout) {
			((Control)(control)).ResumeLayout(performLayout);
		}

		/// <summary>
		/// Ignores its argument and does nothing.
		/// </summary>
		internal static void InitializeBase(object a) { }

		internal static void AddLinkClickedHandler(object linkLabel, object handler) {
			((LinkLabel)(linkLabel)).LinkClicked += ((LinkLabelLinkClickedEventHandler)(handler));
		}

		internal static void AddTextChangedHandler(object control, object handler) {
			((Control)(control)).TextChanged += ((EventHandler)(handler));
		}

		internal static void AddKeyPressHandler(object control, object handler) {
			((Control)(control)).KeyPress += ((KeyPressEventHandler)(handler));
		}

		internal static void AddLoadHandler(object form, object handler) {
			((Form)(form)).Load += ((EventHandler)(handler));
		}
	}
}
