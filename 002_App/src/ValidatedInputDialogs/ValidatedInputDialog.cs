/*
 * A panel with a borderless text box and a small button to its right. An optional validator parses
 * the text into a value, which is cached in _value until the text changes or the validator is
 * replaced. A parse failure cancels the control's Validating event and makes the Value getter
 * throw. Clicking the button calls ShowDialog, which raises DialogOpen and then DialogClosed.
 * Subclasses react to validator changes by overriding ApplyValidatorRules.
 */
namespace ValidatedInputDialogs
{

	#region Using directives

	using System;
	using System.ComponentModel;


	using System.Drawing;
	using System.Windows.Forms;

	using App.Validation;
	using BorderedContainers;

	#endregion

	public class ValidatedInputDialog : BorderedPanel
	{
		private Button browseButton;
		private ValidatingTextBox textBox;
		private Container components = null;
		private object _value;

		public ValidatedInputDialog() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
this.browseButton = new Button();
this.textBox = new ValidatingTextBox();
this.SuspendLayout();
this.browseButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Right)));
this.browseButton.FlatStyle = FlatStyle.System;
this.browseButton.Font = new Font(Localization3.StringTable.GetFormatName(209506), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
this.browseButton.Location = new System.Drawing.Point(134, 2);
this.browseButton.Name = Localization3.StringTable.GetFormatName(209550);
this.browseButton.Size = new System.Drawing.Size(24, 16);
this.browseButton.TabIndex = 1;
this.browseButton.Text = Localization3.StringTable.GetFormatName(209566);
this.browseButton.TextAlign = ContentAlignment.BottomCenter;
this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
this.textBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
this.textBox.AutoSize = false;
this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
this.textBox.HideSelection = false;
this.textBox.Location = new System.Drawing.Point(2, 2);
this.textBox.Name = Localization3.StringTable.GetFormatName(209576);
this.textBox.Size = new System.Drawing.Size(132, 16);
this.textBox.TabIndex = 0;
this.textBox.WordWrap = false;
this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
this.BackColor = System.Drawing.Color.Transparent;
this.Controls.Add(this.textBox);
this.Controls.Add(this.browseButton);
this.Name = Localization3.StringTable.GetFormatName(209592);
this.Size = new System.Drawing.Size(160, 20);
this.ResumeLayout(false);
		}

		private Conversion.Values.IValidator _validator = null;
		[DefaultValue(null)]
		public Conversion.Values.IValidator Validator
		{
			get { return _validator; }
			set
			{
				// Assigning the same validator again returns early, so its Changed handler is
				// never subscribed twice.
				if (_validator == value) return;
				if (_validator != null) _validator.Changed -= new EventHandler(OnValidatorChanged);
				_validator = value;
				// The cached value was parsed by the old validator, so it is dropped and the text
				// is parsed again on next access.
				_value = null;
				if (_validator != null) _validator.Changed += new EventHandler(OnValidatorChanged);

				ApplyValidatorRules();
			}
		}
		private void OnValidatorChanged(object sender, EventArgs e)
		{
			ApplyValidatorRules();
		}
		/// <summary>
		/// Empty hook, called when the validator is assigned and whenever it raises Changed.
		/// </summary>
		protected virtual void ApplyValidatorRules()
		{
		}


#region Dialog

		public virtual void ShowDialog()
		{
			// Both events fire at once, one after the other; an override can show its own UI
			// between them.
			OnDialogOpen(EventArgs.Empty);
			OnDialogClosed(EventArgs.Empty);
		}

		private void browseButton_Click(object sender, System.EventArgs e)
		{
			ShowDialog();
		}

		public Button OkButton()
		{
			return browseButton;
		}

		public TextBox ValueTextBox()
		{
			return textBox;
		}

		private event EventHandler _dialogOpen;
		public event EventHandler DialogOpen
		{
			add { _dialogOpen += value; }
			remove { _dialogOpen -= value; }
		}
		protected virtual void OnDialogOpen(EventArgs e)
		{
			if (_dialogOpen != null) _dialogOpen(this, e);
		}

		private event EventHandler _dialogClosed;
		public event EventHandler DialogClosed
		{
			add { _dialogClosed += value; }
			remove { _dialogClosed -= value; }
		}
		protected virtual void OnDialogClosed(EventArgs e)
		{
			if (_dialogClosed != null) _dialogClosed(this, e);
		}

#endregion

#region Visual properties

		protected override void OnBorderStyleChanged(EventArgs e)
		{
			base.OnBorderStyleChanged(e);
			LayoutControls(textBox, browseButton);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (textBox != null)
			{
				// A transparent panel gives the text box the system window color rather than
				// passing Transparent on.
				if (BackColor == Color.Transparent)
					textBox.BackColor = SystemColors.Window;
				else
					textBox.BackColor = BackColor;
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			if (textBox != null)
				textBox.ForeColor = this.ForeColor;
		}


#endregion

#region Validation


		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
			object value;
			if (!this.TryGetValidatedValue(out value))
				e.Cancel = true;
		}

		/// <summary>
		/// Without a validator the raw text always succeeds. Otherwise CanParse is called only
		/// while _value is null, so a cached value is reused; failing text such as "abc" yields
		/// null and false.
		/// </summary>
		public bool TryGetValidatedValue(out object value)
		{
			if (Validator == null)
			{
				value = this.textBox.Text;
				return true;
			}
			if (_value == null && Validator.CanParse(this.ValueTextBox().Text, out _value) == false)
			{
				value = null;
				return false;
			}
			value = _value;
			return true;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				Object result;
				if (!this.TryGetValidatedValue(out result))
					throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(209632));
				return result;
			}
			set
			{
				// A null value with no validator becomes an empty string.
				if (Validator == null)
					this.textBox.Text = value == null ? "" : value.ToString();
				else if (this.Validator.SupportsNull())
					this.textBox.Text = (string)this.Validator.ToText(value);
				else
					this.textBox.Text = (string)this.Validator.ToDisplayString(value);
				// Setting the text raises TextChanged, which clears _value, so the value is cached
				// only afterwards.
				_value = value;
			}
		}
#endregion

		/// <summary>
		/// Places the text box and the button side by side inside the border.
		/// </summary>
		private void LayoutControls(TextBox box, Button button)
		{
			if (box == null || button == null)
			{
				return;
			}
			// With a 160x20 client area and a border, the inset is 1, giving a 158x18 area; the
			// 24-wide button lands at x=135 and the box gets width 134.
			int inset = BorderStyle == global::EditorStyles.EditorStyle.None ? 0 : 1;
			Rectangle area = Rectangle.Inflate(ClientRectangle, -inset, -inset);
			button.SetBounds(area.Right - button.Width, area.Top, button.Width, area.Height);
			box.SetBounds(area.Left, area.Top, System.Math.Max(0, area.Width - button.Width), area.Height);
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			// Any edit makes the cached value stale.
			_value = null;
		}
	}
}
