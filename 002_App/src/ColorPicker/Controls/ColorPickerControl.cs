/*
 * A compact color chooser: a small swatch panel shows the current color, a label shows its name,
 * and a button opens the standard color dialog. A picked color goes to the swatch's background,
 * whose change handler updates the label and raises ColorChanged. Dialog picks and SetPanelColor
 * calls therefore notify subscribers the same way. The swatch's BackColor is the only place the
 * color is stored.
 */
namespace ColorPicker.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using BorderedContainers;

    public class ColorPickerControl : BorderedPanel
    {
        private Button colorButton;
        private Panel colorPanel;
        private Label colorLabel;
        private IContainer components;
        private EventHandler colorChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool a)
        {
            if (a && components != null)
            {
                components.Dispose();
            }
            base.Dispose(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual Color GetPanelColor()
        {
            return colorPanel.BackColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetPanelColor(Color a)
        {
            // Assigning a color equal to the current one raises no BackColorChanged on the panel,
            // so ColorChanged does not fire either.
            colorPanel.BackColor = a;
        }

        /// <summary>
        /// Lays out a 136x20 row: swatch at the left, label in the middle, button at the right; the
        /// anchors keep swatch and button at the edges while the label stretches on resize.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.colorLabel = new Label();
            this.colorPanel = new Panel();
            this.colorButton = new Button();
            SuspendLayout();
            this.colorLabel.Anchor = AnchorStyles.Top | 
                                     AnchorStyles.Bottom | 
                                     AnchorStyles.Left | 
                                     AnchorStyles.Right;
            this.colorLabel.BackColor = SystemColors.Window;
            this.colorLabel.Location = new Point(28, 2);
            this.colorLabel.Name = "label";
            this.colorLabel.Size = new Size(80, 16);
            this.colorLabel.TabIndex = 2;
            this.colorLabel.Text = "PaintArea";
            this.colorLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.colorPanel.Anchor = AnchorStyles.Top | 
                                     AnchorStyles.Bottom | 
                                     AnchorStyles.Left;
            this.colorPanel.BackColor = Color.Black;
            this.colorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorPanel.Location = new Point(2, 2);
            this.colorPanel.Name = "panel";
            this.colorPanel.Size = new Size(20, 16);
            this.colorPanel.TabIndex = 1;
            this.colorPanel.BackColorChanged += new EventHandler(this.OnPanelBackColorChanged);
            this.colorButton.Anchor = AnchorStyles.Top | 
                                      AnchorStyles.Bottom | 
                                      AnchorStyles.Right;
            this.colorButton.BackColor = SystemColors.Control;
            this.colorButton.FlatStyle = FlatStyle.System;
            this.colorButton.Location = new Point(110, 2);
            this.colorButton.Name = "colorDialog";
            this.colorButton.Size = new Size(24, 16);
            this.colorButton.TabIndex = 0;
            this.colorButton.Text = "";
            this.colorButton.TextAlign = ContentAlignment.BottomCenter;
            this.colorButton.Click += new EventHandler(this.OnButtonClick);
            this.Controls.Add(this.colorPanel);
            this.Controls.Add(this.colorLabel);
            this.Controls.Add(this.colorButton);
            this.Name = "ColorComboBox";
            this.Size = new Size(136, 20);
            base.ResumeLayout(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelBackColorChanged(object a, EventArgs b)
        {
            // For a color not made from a known or named color, Name gives its ARGB value in hex
            // rather than a word.
            this.colorLabel.Text = this.colorPanel.BackColor.Name;
            if (this.colorChanged != null)
            {
                this.colorChanged(this, b);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButtonClick(object a, EventArgs b)
        {
            try
            {
                using (ColorDialog dialog1 = new ColorDialog())
                {
                    dialog1.Color = this.GetPanelColor();
                    // Only OK applies the choice; cancelling leaves the swatch unchanged and
                    // raises no event.
                    if (dialog1.ShowDialog(this) == DialogResult.OK)
                    {
                        this.SetPanelColor(dialog1.Color);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads and sets only the label's text color; swatch and button keep their own.
        /// </summary>
        public Color ForeColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.colorLabel.ForeColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.colorLabel.ForeColor = value;
            }
        }

        public event EventHandler ColorChanged
        {
            // Synchronized locks on the instance, so concurrent subscribe or unsubscribe calls
            // cannot lose a handler.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            add
            {
                this.colorChanged = (EventHandler) Delegate.Combine(this.colorChanged, value);
            }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            remove
            {
                this.colorChanged = (EventHandler) Delegate.Remove(this.colorChanged, value);
            }
        }
    }
}
