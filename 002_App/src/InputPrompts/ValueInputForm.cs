/*
 * Builds and runs a small always-on-top window that asks for one number, with a label, a text box,
 * and OK and Cancel buttons. When the window is activated, the whole text is selected and focused.
 * OK rewrites the text with one string-table entry swapped for another, parses it as a double, and
 * passes it to the stored callback if one is set. Cancel, the close box and a successful OK all
 * hide the form rather than destroy it, so the same instance can be shown again through
 * IDialog.Show. All control access goes through static helpers that take object and cast, so a
 * wrong argument type fails at run time with InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ui.Dialogs;

namespace InputPrompts
{
	public partial class ValueInputForm : Form, App.Dialogs.IDialog
	{
		/// <summary>
		/// Held as object and cast to ActionHandler only when invoked; while null, OK parses the
		/// text and hides the form without reporting the value.
		/// </summary>
		private object valueCallback;
		/// <summary>
		/// Stays null after construction, so Dispose skips it unless something assigns it later.
		/// </summary>
		private object components;
		/// <summary>
		/// The four control fields are typed object and are created in InitializeComponent; every
		/// helper that receives them casts back to the WinForms type it needs.
		/// </summary>
		private object valueLabel;
		private object valueTextBox;
		private object okButton;
		private object cancelButton;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueInputForm()
		{
			// Runs the bootstrapper before any control exists.
			PrepareHost();
			components = null;
			PrepareForm(this);
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnActivated(EventArgs e)
		{
			// Selecting from 0 for the full length makes new typing replace the old value; for
			// text "12.5" this is SelectionStart 0, SelectionLength 4.
			SetCaretPosition(valueTextBox, 0);
			SetSelectionLength(valueTextBox, GetStringLength(GetControlText(valueTextBox)));
			FocusControl(valueTextBox);
			base.OnActivated(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OkButton_Click(object sender, EventArgs e)
		{
			// The callback call is inside the try, so an exception thrown by the callback is
			// handled like a parse failure: the form stays visible and the text is reselected.
			try
			{
				// string.Replace swaps every occurrence before parsing, and double.Parse then
				// reads the result with the current culture; empty or non-numeric text throws
				// FormatException and lands in the catch.
				double value = ParseDouble(ReplaceText(GetControlText(valueTextBox), Localization3.StringTable.GetFormatName(374), Localization3.StringTable.GetFormatName(380)));
				if (valueCallback != null)
				{
					// The double is boxed so it fits the helper's object parameter.
					InvokeCallback(valueCallback, (object)value);
				}
				// Hidden, not closed, so the typed text survives until the next showing.
				HideControl(this);
			}
			catch (Exception)
			{
				// Same selection as in OnActivated, so the user can retype straight away after bad
				// input.
				SetCaretPosition(valueTextBox, 0);
				SetSelectionLength(valueTextBox, GetStringLength(GetControlText(valueTextBox)));
				FocusControl(valueTextBox);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CancelButton_Click(object sender, EventArgs e)
		{
			// Only hides the form; the callback is not called.
			HideControl(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ValueInputForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancelling every close keeps the form and its handle alive; hiding it then gives the
			// close box the same effect as Cancel.
			SetCancelFlag(e, true);
			HideControl(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// disposing is false when called from a finalizer, and other managed objects must not
			// be touched on that path.
			if (disposing && components != null)
			{
				DisposeObject(components);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout stays suspended while properties are set and is applied once at the end.
		/// AcceptButton and CancelButton map Enter to OkButton_Click and Escape to the cancel
		/// button.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			valueLabel = new System.Windows.Forms.Label();
			valueTextBox = new System.Windows.Forms.TextBox();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			SuspendControlLayout(this);
			SetAutoSize(valueLabel, true);
			SetForeColor(valueLabel, MakeColor(224, 224, 224));
			SetLocation(valueLabel, new System.Drawing.Point(12, 9));
			SetControlName(valueLabel, Localization3.StringTable.GetFormatName(386));
			SetSize(valueLabel, new System.Drawing.Size(37, 13));
			SetTabIndex(valueLabel, 0);
			SetText(valueLabel, Localization3.StringTable.GetFormatName(402));
			SetBackColor(valueTextBox, GetSilverColor());
			SetBorderStyle(valueTextBox, System.Windows.Forms.BorderStyle.FixedSingle);
			SetLocation(valueTextBox, new System.Drawing.Point(55, 6));
			SetControlName(valueTextBox, Localization3.StringTable.GetFormatName(418));
			SetSize(valueTextBox, new System.Drawing.Size(131, 21));
			SetTabIndex(valueTextBox, 1);
			SetText(valueTextBox, Localization3.StringTable.GetFormatName(438));
			SetLocation(okButton, new System.Drawing.Point(192, 4));
			SetControlName(okButton, Localization3.StringTable.GetFormatName(444));
			SetSize(okButton, new System.Drawing.Size(75, 23));
			SetTabIndex(okButton, 2);
			SetText(okButton, Localization3.StringTable.GetFormatName(462));
			SetUseVisualStyleBackColor(okButton, true);
			AddClickHandler(okButton, new System.EventHandler(OkButton_Click));
			SetDialogResult(cancelButton, System.Windows.Forms.DialogResult.Cancel);
			SetLocation(cancelButton, new System.Drawing.Point(273, 4));
			SetControlName(cancelButton, Localization3.StringTable.GetFormatName(470));
			SetSize(cancelButton, new System.Drawing.Size(75, 23));
			SetTabIndex(cancelButton, 3);
			SetText(cancelButton, Localization3.StringTable.GetFormatName(488));
			SetUseVisualStyleBackColor(cancelButton, true);
			AddClickHandler(cancelButton, new System.EventHandler(CancelButton_Click));
			SetAcceptButton(this, okButton);
			SetAutoScaleDimensions(this, new System.Drawing.SizeF(6f, 13f));
			SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Font);
			SetBackColor(this, MakeColor(64, 64, 64));
			SetCancelButton(this, cancelButton);
			SetClientSize(this, new System.Drawing.Size(355, 37));
			AddControl(GetControls(this), cancelButton);
			AddControl(GetControls(this), okButton);
			AddControl(GetControls(this), valueTextBox);
			AddControl(GetControls(this), valueLabel);
			SetFont(this, new System.Drawing.Font(Localization3.StringTable.GetFormatName(504), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204));
			SetFormBorderStyle(this, System.Windows.Forms.FormBorderStyle.FixedToolWindow);
			SetMaximizeBox(this, false);
			SetMinimizeBox(this, false);
			SetFormName(this, Localization3.StringTable.GetFormatName(520));
			SetShowInTaskbar(this, false);
			SetStartPosition(this, System.Windows.Forms.FormStartPosition.CenterScreen);
			SetText(this, Localization3.StringTable.GetFormatName(544));
			SetTopMost(this, true);
			AddFormClosingHandler(this, new System.Windows.Forms.FormClosingEventHandler(ValueInputForm_FormClosing));
			ResumeControlLayout(this, false);
			PerformControlLayout(this);
		}

		/// <summary>
		/// Shows the form modeless, so the caller is not blocked; the value comes back only through
		/// the callback.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void App.Dialogs.IDialog.Show()
		{
			ShowControl(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PrepareHost()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCaretPosition(object textBox, int position)
		{
			((System.Windows.Forms.TextBoxBase)textBox).SelectionStart = position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlText(object control)
		{
			return ((System.Windows.Forms.Control)control).Text;
		}

		/// <summary>
		/// Casts to string, so any other argument type throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object text)
		{
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectionLength(object textBox, int length)
		{
			((System.Windows.Forms.TextBoxBase)textBox).SelectionLength = length;
		}

		/// <summary>
		/// Returns whether focus was taken; the callers ignore the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FocusControl(object control)
		{
			return ((System.Windows.Forms.Control)control).Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object text, object oldValue, object newValue)
		{
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}

		/// <summary>
		/// A null argument throws ArgumentNullException, and text that is not a number throws
		/// FormatException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double ParseDouble(object text)
		{
			return double.Parse((string)text);
		}

		/// <summary>
		/// Hands the value to whatever ActionHandler the callback holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeCallback(object callback, object value)
		{
			((ActionHandler)callback).Invoke(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void HideControl(object control)
		{
			((System.Windows.Forms.Control)control).Hide();
		}

		/// <summary>
		/// Delegate.Combine returns the other argument when one is null, so it can start an
		/// invocation list from null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombineDelegates(object first, object second)
		{
			return System.Delegate.Combine((System.Delegate)first, (System.Delegate)second);
		}

		/// <summary>
		/// Delegate.Remove returns null once the last matching delegate is removed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object RemoveDelegate(object source, object value)
		{
			return System.Delegate.Remove((System.Delegate)source, (System.Delegate)value);
		}

		/// <summary>
		/// FormClosingEventArgs derives from CancelEventArgs, which is why this cast works for the
		/// closing handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCancelFlag(object args, bool cancel)
		{
			((System.ComponentModel.CancelEventArgs)args).Cancel = cancel;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object disposable)
		{
			((System.IDisposable)disposable).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout(object control)
		{
			((System.Windows.Forms.Control)control).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoSize(object control, bool autoSize)
		{
			((System.Windows.Forms.Control)control).AutoSize = autoSize;
		}

		/// <summary>
		/// FromArgb sets alpha to 255; any component outside 0 to 255 throws ArgumentException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color MakeColor(int red, int green, int blue)
		{
			return System.Drawing.Color.FromArgb(red, green, blue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object control, System.Drawing.Color color)
		{
			((System.Windows.Forms.Control)control).ForeColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLocation(object control, System.Drawing.Point location)
		{
			((System.Windows.Forms.Control)control).Location = location;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object control, object name)
		{
			((System.Windows.Forms.Control)control).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSize(object control, System.Drawing.Size size)
		{
			((System.Windows.Forms.Control)control).Size = size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTabIndex(object control, int tabIndex)
		{
			((System.Windows.Forms.Control)control).TabIndex = tabIndex;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((System.Windows.Forms.Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetSilverColor()
		{
			return System.Drawing.Color.Silver;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object control, System.Drawing.Color color)
		{
			((System.Windows.Forms.Control)control).BackColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBorderStyle(object textBox, System.Windows.Forms.BorderStyle borderStyle)
		{
			((System.Windows.Forms.TextBoxBase)textBox).BorderStyle = borderStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object button, bool value)
		{
			((System.Windows.Forms.ButtonBase)button).UseVisualStyleBackColor = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDialogResult(object button, System.Windows.Forms.DialogResult result)
		{
			((System.Windows.Forms.Button)button).DialogResult = result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAcceptButton(object form, object button)
		{
			((System.Windows.Forms.Form)form).AcceptButton = (System.Windows.Forms.IButtonControl)button;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleDimensions(object container, System.Drawing.SizeF dimensions)
		{
			((System.Windows.Forms.ContainerControl)container).AutoScaleDimensions = dimensions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleMode(object container, System.Windows.Forms.AutoScaleMode mode)
		{
			((System.Windows.Forms.ContainerControl)container).AutoScaleMode = mode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCancelButton(object form, object button)
		{
			((System.Windows.Forms.Form)form).CancelButton = (System.Windows.Forms.IButtonControl)button;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClientSize(object form, System.Drawing.Size size)
		{
			((System.Windows.Forms.Form)form).ClientSize = size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControls(object control)
		{
			return ((System.Windows.Forms.Control)control).Controls;
		}

		/// <summary>
		/// A ControlCollection keeps controls in the order they are added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControl(object controls, object control)
		{
			((System.Windows.Forms.Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFont(object control, object font)
		{
			((System.Windows.Forms.Control)control).Font = (System.Drawing.Font)font;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormBorderStyle(object form, System.Windows.Forms.FormBorderStyle borderStyle)
		{
			((System.Windows.Forms.Form)form).FormBorderStyle = borderStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMaximizeBox(object form, bool value)
		{
			((System.Windows.Forms.Form)form).MaximizeBox = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimizeBox(object form, bool value)
		{
			((System.Windows.Forms.Form)form).MinimizeBox = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormName(object control, object name)
		{
			((System.Windows.Forms.Control)control).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetShowInTaskbar(object form, bool value)
		{
			((System.Windows.Forms.Form)form).ShowInTaskbar = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartPosition(object form, System.Windows.Forms.FormStartPosition position)
		{
			((System.Windows.Forms.Form)form).StartPosition = position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTopMost(object form, bool value)
		{
			((System.Windows.Forms.Form)form).TopMost = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormClosingHandler(object form, object handler)
		{
			((System.Windows.Forms.Form)form).FormClosing += (System.Windows.Forms.FormClosingEventHandler)handler;
		}

		/// <summary>
		/// With false, pending layout is not run here; PerformControlLayout then runs it once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object control, bool performLayout)
		{
			((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PerformControlLayout(object control)
		{
			((System.Windows.Forms.Control)control).PerformLayout();
		}

		/// <summary>
		/// Show returns at once, unlike ShowDialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowControl(object control)
		{
			((System.Windows.Forms.Control)control).Show();
		}
		internal static void PrepareForm(object a) { }
	}
}
