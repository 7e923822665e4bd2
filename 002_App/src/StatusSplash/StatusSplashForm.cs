/*
 * A borderless, topmost, fixed 350 by 25 splash window that reports startup status through a
 * gradient progress bar filling a dark panel. Callers push a caption and a progress value, and
 * each change forces a repaint.
 */
namespace StatusSplash
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using Diagnostics2;
    using Localization3;
    using ProgressControls;

    public partial class StatusSplashForm : Form
    {
        private IContainer components;
        private Panel panel;
        private GradientProgressBar progressBar;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatusSplashForm()
        {
            Bootstrapper.Initialize();
            this.components = null;
            InitializeInstance(this);
            this.InitializeComponent();
            // Setting Size, MaximumSize and MinimumSize to one value keeps the form from being
            // resized.
            Size size = new Size(350, 25);
            this.Size = size;
            this.MaximumSize = size;
            this.MinimumSize = size;
        }

        protected override void OnShown(EventArgs e)
        {
            // The fixed size is applied again on show, so any resize since construction is undone
            // before the form appears.
            Size size = new Size(350, 25);
            this.Size = size;
            this.MaximumSize = size;
            this.MinimumSize = size;
            base.OnShown(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetStatusText(string text)
        {
            this.progressBar.SetCaption(text);
            // Invalidate queues a repaint so the new caption is drawn.
            this.progressBar.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProgress(int value)
        {
            // The bar's range is set to 0 through 100 in InitializeComponent.
            this.progressBar.Value = value;
            this.progressBar.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the panel and form while properties are set, then resumed without
        /// forcing an immediate layout pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.panel = new Panel();
            this.progressBar = new GradientProgressBar();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            this.panel.BackColor = Color.FromArgb(64, 64, 64);
            this.panel.BorderStyle = BorderStyle.FixedSingle;
            this.panel.Controls.Add(this.progressBar);
            this.panel.Dock = DockStyle.Fill;
            this.panel.Font = new Font(StringTable.GetFormatName(39408), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.panel.ForeColor = Color.FromArgb(224, 224, 224);
            this.panel.Location = new Point(0, 0);
            this.panel.Name = StringTable.GetFormatName(39424);
            this.panel.Size = new Size(446, 25);
            this.panel.TabIndex = 0;
            this.progressBar.SetFillStartColor(Color.FromArgb(64, 64, 64));
            this.progressBar.SetFillEndColor(Color.FromArgb(90, 90, 90));
            this.progressBar.SetBorderColor(Color.Gray);
            this.progressBar.Dock = DockStyle.Fill;
            this.progressBar.SetCaption(null);
            this.progressBar.Location = new Point(0, 0);
            this.progressBar.SetMaximum(100);
            this.progressBar.SetMinimum(0);
            this.progressBar.Name = StringTable.GetFormatName(39440);
            this.progressBar.SetBackStartColor(Color.ForestGreen);
            this.progressBar.SetBackEndColor(Color.FromArgb(0, 64, 0));
            this.progressBar.SetDescription(null);
            this.progressBar.Size = new Size(444, 23);
            this.progressBar.TabIndex = 0;
            this.progressBar.SetTextFont(new Font(StringTable.GetFormatName(39460), 7f, FontStyle.Italic));
            this.progressBar.Value = 50;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(350, 25);
            this.Controls.Add(this.panel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = StringTable.GetFormatName(39476);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.GetFormatName(39502);
            this.TopMost = true;
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        internal static void InitializeInstance(object a) { }
    }
}
