/*
 * Hosts one matrix editor that fills a dockable window. Construction sets the editor up empty,
 * with no axes or matrices, a zero range and fixed viewer colours. BindProject then fills it from
 * a navigator and project, puts it in view mode and draws it. Dispose releases the component
 * container through DisposeObject.
 */
using FentaNia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Graphing.Addressing;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.Plotting;
using App.Graphing.ProjectModels;
using App.Graphing.Projects;
using App.Graphing.Styling;
using MapRecordAdapters;
using Localization3;
using Items3;
namespace App.Graphing
{
	public class GraphForm : DockableForm
	{
		private IContainer components;

		private Plotting.MatrixEditor panel1;

		public GraphForm()
			: base("GraphForm")
		{
			InitializeComponent();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GraphForm_Load(object sender, EventArgs e)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void BindProject(PageNavigator navigator, ProjectPresenter project)
		{
			// The presenter wraps the project document and navigator, and its two locations supply
			// the original and modified matrices.
			MapPresenter presenter = new MapPresenter((DocumentModel2)project.Project, navigator);
			this.panel1.AxisX = (Axis)navigator.Page;
			this.panel1.AxisY = (Axis)navigator.PendingPage;
			this.panel1.Minimum = ((MapRecordAdapter)navigator).GetScale();
			// Maximum is the offset plus one, so an offset of 2.0 gives 3.0, while Minimum comes
			// straight from the scale.
			this.panel1.Maximum = ((MapRecordAdapter)navigator).GetOffset() + 1.0;
			this.panel1.OriginalMatrix = (MatrixWrapper)presenter.GetLocation();
			this.panel1.ModifierMatrix = (MatrixWrapper)presenter.GetCurrentLocation();
			this.panel1.FormatAdapter = (DataFormatAdapter)((DataRecord)navigator).GetFormatCode();
			this.panel1.AddressOffset = ((DataRecord)navigator).Address;
			this.panel1.EditMode = false;
			// Render comes after every property is set, and Invalidate then repaints the form.
			this.panel1.Render();
			this.Invalidate();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Components are released only when disposing is true, but the base class runs in both
			// cases.
			if (disposing && this.components != null)
			{
				DisposeObject(this.components);
			}
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new Container();
			ViewerSettings settings = new ViewerSettings();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphForm));
			this.panel1 = new Plotting.MatrixEditor();
			this.SuspendLayout();
			this.panel1.AddressOffset = 0;
			this.panel1.AxisX = null;
			this.panel1.AxisY = null;
			this.panel1.CurrentCursorPosition = new Point(0, 0);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.EditMode = false;
			this.panel1.FormatAdapter = null;
			this.panel1.HighlightMaps = null;
			this.panel1.Location = new Point(0, 0);
			this.panel1.MapUnits = null;
			this.panel1.Maximum = 0.0;
			this.panel1.Minimum = 0.0;
			this.panel1.ModifierMatrix = null;
			this.panel1.Name = StringTable.GetFormatName(25940);
			this.panel1.OriginalMatrix = null;
			settings.AxisBorderColor = Color.Black;
			settings.AxisInnerColor = Color.Gray;
			settings.AxisTextColor = Color.Black;
			settings.BackColor = Color.White;
			settings.CursorColor = Color.FromArgb(200, 255, 255);
			settings.EditingSensivity = 10;
			settings.LinesColor = Color.Black;
			settings.RotationSensivity = 10;
			settings.SelectionColor = Color.FromArgb(200, 255, 255);
			settings.ShowInfoInViewMode = true;
			settings.ShowInfoWhileEdit = true;
			this.panel1.SetStyle2(settings);
			this.panel1.Selection = null;
			this.panel1.Size = new Size(452, 363);
			this.panel1.TabIndex = 0;
			this.panel1.TabStop = true;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(64, 64, 64);
			this.ClientSize = new Size(452, 363);
			this.Controls.Add(this.panel1);
			this.Font = new Font(StringTable.GetFormatName(25984), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.Name = StringTable.GetFormatName(26000);
			this.Text = StringTable.GetFormatName(26030);
			this.Load += new EventHandler(this.GraphForm_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The cast throws InvalidCastException for an object that does not implement IDisposable.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object o)
		{
			((IDisposable)o).Dispose();
		}
	}
}
