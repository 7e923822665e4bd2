/*
 * Builds a borderless, dark, screen-centred dialog whose panel holds a title, a message and two
 * gradient buttons. Each button's DialogResult ends a modal ShowDialog call with that result.
 * Runtime setup runs before any control is built.
 */
namespace MessageDialogs
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using RepeatGradientButtons;
    using Localization3;
    using Diagnostics2;
    
    /// <summary>
    /// Borderless confirmation dialog: the green OK button returns DialogResult.OK and the red
    /// Cancel button returns DialogResult.Cancel.
    /// </summary>
    public class MessageDialog : Form
    {
        private IContainer components;
        
        private Panel contentPanel;
        
        private Label messageLabel;
        
        private Label titleLabel;
        
        private GradientRepeatButton cancelButton;
        
        private GradientRepeatButton okButton;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessageDialog()
        {
            // Runs before InitializeComponent, so the setup has happened before any control
            // exists.
            InitializeRuntime();
            this.components = null;
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void contentPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components stays null because InitializeComponent never assigns it, so only base
            // disposal runs.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes are in pixels of a 418 by 154 client area, and the title is docked to the top at
        /// 31 high. Layout is suspended during setup and resumed without a pass at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageDialog));
            this.contentPanel = new Panel();
            this.cancelButton = new GradientRepeatButton();
            this.messageLabel = new Label();
            this.titleLabel = new Label();
            this.okButton = new GradientRepeatButton();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            this.contentPanel.BorderStyle = BorderStyle.FixedSingle;
            this.contentPanel.Controls.Add(this.okButton);
            this.contentPanel.Controls.Add(this.cancelButton);
            this.contentPanel.Controls.Add(this.messageLabel);
            this.contentPanel.Controls.Add(this.titleLabel);
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.Location = new Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new Size(418, 154);
            this.contentPanel.TabIndex = 0;
            this.contentPanel.Paint += new PaintEventHandler(this.contentPanel_Paint);
            this.cancelButton.Checked = false;
            this.cancelButton.SetSuspended(false);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatAppearance.BorderColor = Color.Gray;
            this.cancelButton.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.cancelButton.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.cancelButton.FlatStyle = FlatStyle.Flat;
            this.cancelButton.ForeColor = Color.FromArgb(224, 224, 224);
            this.cancelButton.GradientBeginColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.PressedGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.PressedGradientEndColor = Color.Maroon;
            this.cancelButton.GradientEndColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.FocusGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.FocusGradientEndColor = Color.FromArgb(192, 0, 0);
            this.cancelButton.RepeatOnHold = false;
            this.cancelButton.RepeatInterval = 100;
            this.cancelButton.Location = new Point(290, 118);
            this.cancelButton.Name = "okRadio";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.SetImageAlignment(0);
            this.cancelButton.SetTag(null);
            this.cancelButton.UseVisualStyleBackColor = true;
            this.messageLabel.Font = new Font(StringTable.GetFormatName(7192), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.messageLabel.ForeColor = Color.FromArgb(224, 224, 224);
            this.messageLabel.Location = new Point(11, 41);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(394, 74);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = resources.GetString(StringTable.GetFormatName(7224));
            this.titleLabel.Dock = DockStyle.Top;
            this.titleLabel.Font = new Font(StringTable.GetFormatName(7250), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 204);
            this.titleLabel.ForeColor = Color.FromArgb(255, 192, 128);
            this.titleLabel.Location = new Point(0, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(416, 31);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Good news, everyone!";
            this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.okButton.Checked = false;
            this.okButton.SetSuspended(false);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.FlatAppearance.BorderColor = Color.Gray;
            this.okButton.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.okButton.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.okButton.FlatStyle = FlatStyle.Flat;
            this.okButton.ForeColor = Color.FromArgb(224, 224, 224);
            this.okButton.GradientBeginColor = Color.FromArgb(40, 40, 40);
            this.okButton.PressedGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.okButton.PressedGradientEndColor = Color.FromArgb(0, 64, 0);
            this.okButton.GradientEndColor = Color.FromArgb(40, 40, 40);
            this.okButton.FocusGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.okButton.FocusGradientEndColor = Color.Green;
            this.okButton.RepeatOnHold = false;
            this.okButton.RepeatInterval = 100;
            this.okButton.Location = new Point(67, 118);
            this.okButton.Name = "cancelRadio";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 7;
            this.okButton.Text = "OK";
            this.okButton.SetImageAlignment(0);
            this.okButton.SetTag(null);
            this.okButton.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.ClientSize = new Size(418, 154);
            this.Controls.Add(this.contentPanel);
            this.Font = new Font(StringTable.GetFormatName(7386), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "DialogForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = ".NET Fx Finder";
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            Bootstrapper.Initialize();
        }
    }
}
