/*
 * Shows a borderless splash window that starts the startup controller once it is displayed, then
 * shows the returned window and hides itself, while the controller reports progress through
 * SetStatus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.DynamicBinding;
using FileDownloads;
using LoginFlow;

internal class SplashForm : Form
{
	private readonly StartupController controller;

	private IContainer components;

	private Label statusLabel;

	public SplashForm(StartupController controller)
	{
		Diagnostics2.Bootstrapper.Initialize();
		components = null;
		this.controller = controller;
		InitializeComponent();
	}

	protected override async void OnShown(EventArgs e)
	{
		base.OnShown(e);
		// Runs in OnShown so the splash is already visible while startup runs.
		AsyncSnapshotHost result = await controller.StartAsync(new FileDownloader(), this);
		result.Show();
		Hide();
	}

	public void SetStatus(string status)
	{
		statusLabel.Text = status;
		// Pumps pending messages so the new text paints even while the UI thread is busy.
		Application.DoEvents();
		Invalidate();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashForm));
		statusLabel = new Label();
		SuspendLayout();
		statusLabel.BackColor = Color.Transparent;
		statusLabel.Font = new Font(Localization3.StringTable.GetFormatName(49224), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
		statusLabel.ForeColor = Color.White;
		statusLabel.Location = new Point(383, 344);
		statusLabel.Name = Localization3.StringTable.GetFormatName(49240);
		statusLabel.Size = new Size(201, 16);
		statusLabel.TabIndex = 0;
		statusLabel.Text = Localization3.StringTable.GetFormatName(49262);
		statusLabel.TextAlign = ContentAlignment.MiddleRight;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		BackColor = Color.FromArgb(64, 64, 64);
		BackgroundImage = global::SollaBex.Properties.Resources.logo_rendered;
		BackgroundImageLayout = ImageLayout.None;
		ClientSize = new Size(596, 369);
		Controls.Add(statusLabel);
		DoubleBuffered = true;
		Font = new Font(Localization3.StringTable.GetFormatName(49312), 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
		FormBorderStyle = FormBorderStyle.None;
		Icon = (Icon)resources.GetObject(Localization3.StringTable.GetFormatName(49328));
		Name = Localization3.StringTable.GetFormatName(49352);
		StartPosition = FormStartPosition.CenterScreen;
		Text = Localization3.StringTable.GetFormatName(49376);
		ResumeLayout(false);
	}
}
