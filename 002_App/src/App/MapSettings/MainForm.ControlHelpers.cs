/*
 * Wraps individual Windows Forms calls for building this settings form: each static method casts
 * its object arguments to the expected control, component or collection type, then sets one
 * property, subscribes one event, or returns one value. A caller builds the form in order: it
 * suspends layout and begins initialization, sets properties and adds controls through the
 * returned collections, then resumes layout, performs layout and ends initialization. A wrong
 * argument type makes the cast throw InvalidCastException. NoInlining keeps every wrapper a
 * separate call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SpinnerControls;

namespace App.MapSettings
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Being inside MainForm, this static method can reach the protected Dispose(bool); passing
		/// true also releases managed resources such as child controls.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReleaseForm(object form, bool disposing)
		{
			((MainForm)form).Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type TypeFromHandle(RuntimeTypeHandle handle)
		{
			// Resolves a runtime type handle to its Type object.
			return Type.GetTypeFromHandle(handle);
		}

		/// <summary>
		/// Must be matched by a later ResumeFormLayout or FinishLayout on the same control;
		/// otherwise layout stays suspended and children are not arranged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PauseLayout(object control)
		{
			((Control)control).SuspendLayout();
		}

		/// <summary>
		/// Pairs with EndInitialize; properties set in between can be applied together when EndInit
		/// runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginInitialize(object component)
		{
			((ISupportInitialize)component).BeginInit();
		}

		/// <summary>
		/// Does the same as PauseLayout.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void HoldLayout(object control)
		{
			((Control)control).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControls(object control)
		{
			// Returns the live child collection typed as object, so AddControl must cast it back
			// before adding.
			return ((Control)control).Controls;
		}

		/// <summary>
		/// Adding a control here makes it a child of the collection's owner.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControl(object collection, object control)
		{
			((Control.ControlCollection)collection).Add((Control)control);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFont(object control, object font)
		{
			((Control)control).Font = (Font)font;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color MakeColor(int red, int green, int blue)
		{
			// Alpha is fixed at 255, so MakeColor(255, 0, 0) gives opaque red; any component
			// outside 0 to 255 makes FromArgb throw ArgumentException.
			return Color.FromArgb(red, green, blue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object control, Color color)
		{
			((Control)control).ForeColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLocation(object control, Point location)
		{
			((Control)control).Location = location;
		}

		/// <summary>
		/// Same effect as SetDisplayName.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object control, object name)
		{
			((Control)control).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSize(object control, Size size)
		{
			((Control)control).Size = size;
		}

		/// <summary>
		/// Tab order runs by ascending TabIndex among controls that share a parent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTabIndex(object control, int index)
		{
			((Control)control).TabIndex = index;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGroupTabStop(object groupBox, bool tabStop)
		{
			((GroupBox)groupBox).TabStop = tabStop;
		}

		/// <summary>
		/// Mode and source together decide whether the combo box suggests or appends matches while
		/// typing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoCompleteMode(object comboBox, AutoCompleteMode mode)
		{
			((ComboBox)comboBox).AutoCompleteMode = mode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoCompleteSource(object comboBox, AutoCompleteSource source)
		{
			((ComboBox)comboBox).AutoCompleteSource = source;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color SilverColor()
		{
			// Silver, Maroon, Gray, Black and White each come from separate wrappers that return
			// the named system color.
			return Color.Silver;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object control, Color color)
		{
			((Control)control).BackColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetComboFlatStyle(object comboBox, FlatStyle style)
		{
			((ComboBox)comboBox).FlatStyle = style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color MaroonColor()
		{
			return Color.Maroon;
		}

		/// <summary>
		/// Lets the combo or list box format its items for display.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormattingEnabled(object listControl, bool enabled)
		{
			((ListControl)listControl).FormattingEnabled = enabled;
		}

		/// <summary>
		/// Each call adds the handler once more; subscribing the same handler twice runs it twice
		/// per change.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribeSelectionChanged(object comboBox, object handler)
		{
			((ComboBox)comboBox).SelectedIndexChanged += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoSize(object control, bool autoSize)
		{
			((Control)control).AutoSize = autoSize;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetButtonFlatStyle(object button, FlatStyle style)
		{
			((ButtonBase)button).FlatStyle = style;
		}

		/// <summary>
		/// When true, the button draws its themed background instead of BackColor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisualStyleBack(object button, bool useVisualStyle)
		{
			((ButtonBase)button).UseVisualStyleBackColor = useVisualStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribeRadioChecked(object radioButton, object handler)
		{
			((RadioButton)radioButton).CheckedChanged += (EventHandler)handler;
		}

		/// <summary>
		/// Casts to the spinner type from SpinnerControls and sets its value as a long.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCurrentValue(object spinner, long value)
		{
			((NumericSpinner)spinner).CurrentValue = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSmallChange(object spinner, int change)
		{
			((NumericSpinner)spinner).SmallChange = change;
		}

		/// <summary>
		/// Displays the up-down value in hexadecimal instead of decimal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHexadecimal(object upDown, bool hexadecimal)
		{
			((NumericUpDown)upDown).Hexadecimal = hexadecimal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRadioTabStop(object radioButton, bool tabStop)
		{
			((RadioButton)radioButton).TabStop = tabStop;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFlatAppearance(object button)
		{
			// Returns the button's flat appearance settings, which the border and mouse color
			// setters below cast back; these settings take effect when the button's FlatStyle is
			// Flat.
			return ((ButtonBase)button).FlatAppearance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GrayColor()
		{
			return Color.Gray;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBorderColor(object appearance, Color color)
		{
			((FlatButtonAppearance)appearance).BorderColor = color;
		}

		/// <summary>
		/// Background drawn while the mouse button is held down over the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMouseDownColor(object appearance, Color color)
		{
			((FlatButtonAppearance)appearance).MouseDownBackColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMouseOverColor(object appearance, Color color)
		{
			((FlatButtonAppearance)appearance).MouseOverBackColor = color;
		}

		/// <summary>
		/// Applies to any TextBoxBase, so rich text boxes as well as plain text boxes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBorderStyle(object textBox, BorderStyle style)
		{
			((TextBoxBase)textBox).BorderStyle = style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color BlackColor()
		{
			return Color.Black;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribeCheckChanged(object checkBox, object handler)
		{
			((CheckBox)checkBox).CheckedChanged += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color WhiteColor()
		{
			return Color.White;
		}

		/// <summary>
		/// On a modal form, clicking a button whose result is not None closes the form with that
		/// result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDialogResult2(object button, DialogResult result)
		{
			((Button)button).DialogResult = result;
		}

		/// <summary>
		/// Pressing Enter clicks this button.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAcceptButton(object form, object button)
		{
			((Form)form).AcceptButton = (IButtonControl)button;
		}

		/// <summary>
		/// Design-time scale base; with the mode below, controls are rescaled when the runtime font
		/// or DPI differs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleDimensions(object container, SizeF dimensions)
		{
			((ContainerControl)container).AutoScaleDimensions = dimensions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleMode(object container, AutoScaleMode mode)
		{
			((ContainerControl)container).AutoScaleMode = mode;
		}

		/// <summary>
		/// Pressing Escape clicks this button.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCancelButton(object form, object button)
		{
			((Form)form).CancelButton = (IButtonControl)button;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClientSize(object form, Size size)
		{
			((Form)form).ClientSize = size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlList(object control)
		{
			// Same as GetControls.
			return ((Control)control).Controls;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormBorderStyle(object form, FormBorderStyle style)
		{
			((Form)form).FormBorderStyle = style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(object resources, object name)
		{
			// GetObject returns null when no resource has that name, so SetIcon would then get
			// null.
			return ((ResourceManager)resources).GetObject((string)name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIcon(object form, object icon)
		{
			((Form)form).Icon = (Icon)icon;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDisplayName(object control, object name)
		{
			((Control)control).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartPosition(object form, FormStartPosition position)
		{
			((Form)form).StartPosition = position;
		}

		/// <summary>
		/// Passing false defers pending layout; the caller then uses ApplyLayout to run it once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeFormLayout(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		/// <summary>
		/// Forces pending layout logic to run now.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyLayout(object control)
		{
			((Control)control).PerformLayout();
		}

		/// <summary>
		/// Closes the BeginInitialize pair on the same component.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndInitialize(object component)
		{
			((ISupportInitialize)component).EndInit();
		}

		/// <summary>
		/// Same as ResumeFormLayout.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FinishLayout(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}
	}
}
