using Columns;
using ModuleSelection;
using Platform;
using Localization3;
using SlimDX;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace ModuleSelection
{
	partial class ModuleSelectionForm
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ModuleSelectionForm));
			this.listView2 = new ModuleListViewBase();
			this.columnHeader1 = new ListColumn();
			this.columnHeader2 = new ListColumn();
			this.columnHeader3 = new ListColumn();
			this.acceptButton = new Button();
			this.cancelButton = new Button();
			this.button1 = new Button();
			this.button2 = new Button();
			((ISupportInitialize)(this.listView2)).BeginInit();
			this.SuspendLayout();
			// 
			// listView2
			// 
			this.listView2.AllColumns.Add(this.columnHeader1);
			this.listView2.AllColumns.Add(this.columnHeader2);
			this.listView2.AllColumns.Add(this.columnHeader3);
			this.listView2.AllowColumnReorder = true;
			this.listView2.AlternateRowBackColorValue = Color.FromArgb(255, 240, 240);
			this.listView2.BackColor = Color.White;
			this.listView2.View = View.Details;
			this.listView2.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
			this.listView2.Font = new Font(StringTable.GetFormatName(24070), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.listView2.FullRowSelect = true;
			this.listView2.GridLines = true;
			this.listView2.HighlightBackgroundColor = Color.White;
			this.listView2.Location = new Point(12, 12);
			this.listView2.Name = StringTable.GetFormatName(24086);
			this.listView2.ShowGroups = false;
			this.listView2.ShowItemToolTips = true;
			this.listView2.Size = new Size(474, 226);
			this.listView2.TabIndex = 1;
			this.listView2.UseAlternatingBackColors = true;
			this.listView2.UseCompatibleStateImageBehavior = false;
			this.listView2.UseFiltering = true;
			this.listView2.VirtualMode = true;
			AddSelectionChangedHandler(this.listView2, new EventHandler(this.listView2_SelectionChanged));
			// 
			// columnHeader1
			// 
			this.columnHeader1.AspectPath = StringTable.GetFormatName(24112);
			this.columnHeader1.ApplyCellPadding(null);
			this.columnHeader1.Text = StringTable.GetFormatName(24124);
			this.columnHeader1.ColumnWidth = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.AspectPath = StringTable.GetFormatName(24136);
			this.columnHeader2.ApplyCellPadding(null);
			this.columnHeader2.Text = StringTable.GetFormatName(24154);
			this.columnHeader2.ColumnWidth = 200;
			// 
			// columnHeader3
			// 
			this.columnHeader3.AspectPath = StringTable.GetFormatName(24172);
			this.columnHeader3.ApplyCellPadding(null);
			this.columnHeader3.Text = StringTable.GetFormatName(24190);
			this.columnHeader3.ColumnWidth = 120;
			// 
			// acceptButton
			// 
			this.acceptButton.DialogResult = DialogResult.OK;
			this.acceptButton.Location = new Point(12, 245);
			this.acceptButton.Name = StringTable.GetFormatName(24218);
			this.acceptButton.Size = new Size(75, 23);
			this.acceptButton.TabIndex = 2;
			this.acceptButton.Text = StringTable.GetFormatName(24236);
			this.acceptButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(411, 244);
			this.cancelButton.Name = StringTable.GetFormatName(24248);
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = StringTable.GetFormatName(24270);
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// button1
			// 
			this.button1.Location = new Point(93, 245);
			this.button1.Name = StringTable.GetFormatName(24286);
			this.button1.Size = new Size(75, 23);
			this.button1.TabIndex = 4;
			this.button1.Text = StringTable.GetFormatName(24308);
			this.button1.UseVisualStyleBackColor = true;
			AddClickHandler(this.button1, new EventHandler(this.button1_Click));
			// 
			// button2
			// 
			this.button2.Location = new Point(174, 245);
			this.button2.Name = StringTable.GetFormatName(24324);
			this.button2.Size = new Size(75, 23);
			this.button2.TabIndex = 5;
			this.button2.Text = StringTable.GetFormatName(24344);
			this.button2.UseVisualStyleBackColor = true;
			AddClickHandler(this.button2, new EventHandler(this.button2_Click));
			// 
			// ModuleSelectionForm
			// 
			this.AcceptButton = this.acceptButton;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(499, 276);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.acceptButton);
			this.Controls.Add(this.listView2);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Font = new Font(StringTable.GetFormatName(24358), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.Icon = (System.Drawing.Icon)(resources.GetObject(StringTable.GetFormatName(24374)));
			this.Name = StringTable.GetFormatName(24398);
			this.Text = StringTable.GetFormatName(24420);
			AddLoadHandler(this, new EventHandler(this.ModuleSelectionForm_Load));
			((ISupportInitialize)(this.listView2)).EndInit();
			this.ResumeLayout(false);
		}

		ObjectListView listView2;
		ListColumn columnHeader1;
		ListColumn columnHeader2;
		ListColumn columnHeader3;
		Button acceptButton;
		Button cancelButton;
		Button button1;
		Button button2;
		internal static void AddSelectionChangedHandler(object a, object b) => ((ObjectListView)a).SelectionChanged += (EventHandler)b;
		internal static void AddClickHandler(object a, object b) => ((Control)a).Click += (EventHandler)b;
		internal static void AddLoadHandler(object a, object b) => ((Form)a).Load += (EventHandler)b;
	}
}
