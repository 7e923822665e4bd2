/*
 * A borderless popup that filters a list of content entries by typed text and opens the chosen
 * entry through the browser view. Initialize binds the view model: one binding shows or hides the
 * form from IsShown, the other reloads the list from Items. Each search edit replaces the list
 * filter and resizes the form to fit the rows. Keys pressed in the list return to the search box,
 * Return or a click opens the selected entry, and Escape or losing activation hides the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using App.Presentation;
using Content;
using Localization3;
using Matrices3;
using Models;
using PropertyBinding;
using TextBoxControls;
using Browsing;
using Delegates.Accessors;
using Columns;
using Platform;

namespace App.Inventory.Ui
{
	public partial class InventoryBrowserForm : Form, IViewInitializer<IBrowserView, ContentListBase>
	{
		/// <summary>
		/// Starts true, so the form stays at its compact height with the list hidden until the
		/// first search edit.
		/// </summary>
		private bool isCollapsed = true;

		private IBrowserView browserView;

		private IContainer components = null;

		private Panel contentPanel;

		private Label searchLabel;

		private CustomTextBox searchTextBox;

		private ItemBindingSource itemListView;

		private ListColumn iconColumn;

		private ListColumn nameColumn;

		private ListColumn detailColumn;

		private ImageList typeImageList;

		public InventoryBrowserForm()
		{
			this.InitializeComponent();
			this.itemListView.UseFiltering = true;
			this.iconColumn.ImageGetter = new ColumnFilter(this.GetItemImage);
		}

		public void AdjustHeight()
		{
			if (!this.isCollapsed)
			{
				// Each row adds 18 pixels, matching the list's RowHeight, plus 10, capped at 360.
				// For example, 5 rows give 100 and 30 rows give 370, which is capped to 360. The
				// form adds 40 for the search row.
				int height = this.itemListView.Items.Count * 18 + 10;
				if (height > 360)
				{
					height = 360;
				}
				this.itemListView.Height = height;
				this.Height = height + 40;
				this.itemListView.Visible = true;
			}
			else
			{
				// The collapsed form shows only the search row.
				this.Height = 65;
				this.itemListView.Visible = false;
			}
			this.itemListView.Scrollable = false;
		}

		private void OnSearchTextChanged(object sender, EventArgs e)
		{
			this.isCollapsed = false;
			// The filter is rebuilt from the whole current text, not added to the previous one.
			this.itemListView.AdditionalFilter = FilterBuilder.TextMatch(this.itemListView, new string[] { this.searchTextBox.Text });
			this.AdjustHeight();
		}

		private void OnSearchTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// With no rows there is nothing to select, so the arrow keys keep focus in the search
			// box.
			if (this.itemListView.Items.Count <= 0)
			{
				return;
			}
			if (e.KeyCode == Keys.Down)
			{
				this.itemListView.Focus();
				this.itemListView.SelectedIndex = 0;
			}
			else if (e.KeyCode == Keys.Up)
			{
				this.itemListView.Focus();
				this.itemListView.SelectedIndex = this.itemListView.Items.Count - 1;
			}
		}

		private void OnItemListViewChanged(object sender, EventArgs e)
		{
		}

		private void OnItemListViewKeyDown(object sender, KeyEventArgs e)
		{
			// Letters, digits and separators typed in the list are appended in lowercase to the
			// search text, with the caret at the end, so typing continues the search.
			char key = (char)e.KeyValue;
			if (char.IsLetterOrDigit(key) || char.IsSeparator(key))
			{
				this.searchTextBox.Focus();
				this.searchTextBox.Text = this.searchTextBox.Text + key.ToString(CultureInfo.InvariantCulture).ToLower();
				this.searchTextBox.SelectionStart = this.searchTextBox.TextLength;
				this.searchTextBox.SelectionLength = 0;
			}
			if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Back)
			{
				this.searchTextBox.Focus();
			}
			if (e.KeyCode == Keys.Return)
			{
				this.OpenSelectedItem();
			}
		}

		private void OpenSelectedItem()
		{
			// Nothing happens without a selected ContentEntry. The entry's Item is cast directly,
			// so an item that is not a ContentNode throws.
			ContentEntry entry = this.itemListView.SelectedObject as ContentEntry;
			if (entry == null)
			{
				return;
			}
			this.browserView.Visit((ContentNode)entry.Item);
		}

		public void Initialize(IBrowserView view, ContentListBase viewModel)
		{
			this.browserView = view;
			new PropertyBinder<ContentListBase>(viewModel, this)
				.BindAction(StringTable.GetFormatName(6300), () => (viewModel.IsShown ? new Action(this.Show) : new Action(this.Hide))(), false)
				.BindAction(StringTable.GetFormatName(6318), () => this.itemListView.SetObjects(viewModel.Items), false);
		}

		private void OnItemListViewMouseDown(object sender, MouseEventArgs e)
		{
			// A click below the last row finds no item and is ignored. A click on a row selects it
			// and opens it at once.
			ListViewItem item = this.itemListView.GetItemAt(e.X, e.Y);
			if (item == null)
			{
				return;
			}
			this.itemListView.SelectedIndex = item.Index;
			this.OpenSelectedItem();
		}

		private void OnFormKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Escape)
			{
				return;
			}
			this.Hide();
		}

		/// <summary>
		/// The form hides whenever another window takes focus.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			this.Hide();
			base.OnDeactivate(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(InventoryBrowserForm));
			this.contentPanel = new Panel();
			this.itemListView = new ItemBindingSource();
			this.iconColumn = new ListColumn();
			this.nameColumn = new ListColumn();
			this.detailColumn = new ListColumn();
			this.searchLabel = new Label();
			this.typeImageList = new ImageList(this.components);
			this.searchTextBox = new CustomTextBox();
			this.contentPanel.SuspendLayout();
			((ISupportInitialize)this.itemListView).BeginInit();
			this.SuspendLayout();
			this.contentPanel.BorderStyle = BorderStyle.FixedSingle;
			this.contentPanel.Controls.Add(this.itemListView);
			this.contentPanel.Controls.Add(this.searchTextBox);
			this.contentPanel.Controls.Add(this.searchLabel);
			this.contentPanel.Dock = DockStyle.Fill;
			this.contentPanel.Location = new Point(0, 0);
			this.contentPanel.Name = StringTable.GetFormatName(6332);
			this.contentPanel.Size = new Size(373, 330);
			this.contentPanel.TabIndex = 0;
			this.itemListView.AllColumns.Add(this.iconColumn);
			this.itemListView.AllColumns.Add(this.nameColumn);
			this.itemListView.AllColumns.Add(this.detailColumn);
			this.itemListView.BackColor = Color.FromArgb(40, 40, 40);
			this.itemListView.BorderStyle = BorderStyle.None;
			this.itemListView.Columns.AddRange(new ColumnHeader[] { this.iconColumn, this.nameColumn, this.detailColumn });
			this.itemListView.DataSource = null;
			this.itemListView.Dock = DockStyle.Bottom;
			this.itemListView.ForeColor = Color.FromArgb(224, 224, 224);
			this.itemListView.FullRowSelect = true;
			this.itemListView.HeaderStyle = ColumnHeaderStyle.None;
			this.itemListView.HideSelection = false;
			this.itemListView.HighlightBackgroundColor = Color.FromArgb(0, 64, 0);
			this.itemListView.HighlightForegroundColor = Color.FromArgb(224, 224, 224);
			this.itemListView.Location = new Point(0, 34);
			this.itemListView.Name = StringTable.GetFormatName(6348);
			this.itemListView.OwnerDraw = true;
			this.itemListView.RowHeight = 18;
			this.itemListView.Scrollable = false;
			this.itemListView.SelectedColumnTint = Color.FromArgb(15, 255, 128, 0);
			this.itemListView.ShowGroups = false;
			this.itemListView.MNTBZC38uOr = false;
			this.itemListView.Size = new Size(371, 294);
			this.itemListView.Sorting = SortOrder.Ascending;
			this.itemListView.TabIndex = 4;
			this.itemListView.UnfocusedHighlightBackgroundColor = Color.FromArgb(0, 64, 0);
			this.itemListView.UnfocusedHighlightForegroundColor = Color.FromArgb(224, 224, 224);
			this.itemListView.UseCompatibleStateImageBehavior = false;
			this.itemListView.UseCustomSelectionColors = true;
			this.itemListView.UseFiltering = true;
			this.itemListView.View = View.Details;
			this.itemListView.VirtualMode = true;
			AddListViewHandler(this.itemListView, new EventHandler(this.OnItemListViewChanged));
			this.itemListView.KeyDown += new KeyEventHandler(this.OnItemListViewKeyDown);
			this.itemListView.MouseDown += new MouseEventHandler(this.OnItemListViewMouseDown);
			this.iconColumn.ApplyCellPadding(null);
			this.iconColumn.Text = "";
			this.iconColumn.ColumnWidth = 35;
			this.nameColumn.AspectPath = StringTable.GetFormatName(6368);
			this.nameColumn.ApplyCellPadding(null);
			this.nameColumn.Text = StringTable.GetFormatName(6380);
			this.nameColumn.ColumnWidth = 250;
			this.detailColumn.AspectPath = StringTable.GetFormatName(6392);
			this.detailColumn.ApplyCellPadding(null);
			this.detailColumn.sfaBLVvnmcv = HorizontalAlignment.Right;
			this.detailColumn.Text = StringTable.GetFormatName(6404);
			this.detailColumn.TextAlign = HorizontalAlignment.Right;
			this.detailColumn.ColumnWidth = 80;
			this.searchLabel.AutoSize = true;
			this.searchLabel.BackColor = Color.Transparent;
			this.searchLabel.ForeColor = Color.FromArgb(224, 224, 224);
			this.searchLabel.Location = new Point(11, 9);
			this.searchLabel.Name = StringTable.GetFormatName(6416);
			this.searchLabel.Size = new Size(44, 13);
			this.searchLabel.TabIndex = 0;
			this.searchLabel.Text = StringTable.GetFormatName(6432);
			this.typeImageList.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetFormatName(6450));
			this.typeImageList.TransparentColor = Color.Transparent;
			this.typeImageList.Images.SetKeyName(0, StringTable.GetFormatName(6484));
			this.typeImageList.Images.SetKeyName(1, StringTable.GetFormatName(6510));
			this.typeImageList.Images.SetKeyName(2, StringTable.GetFormatName(6532));
			this.typeImageList.Images.SetKeyName(3, StringTable.GetFormatName(6554));
			this.searchTextBox.BackColor = Color.FromArgb(64, 64, 64);
			this.searchTextBox.BorderStyle = BorderStyle.FixedSingle;
			this.searchTextBox.ForeColor = Color.White;
			this.searchTextBox.Location = new Point(61, 7);
			this.searchTextBox.Name = StringTable.GetFormatName(6582);
			this.searchTextBox.Size = new Size(299, 21);
			this.searchTextBox.TabIndex = 3;
			AddSearchTextHandler(this.searchTextBox, new EventHandler(this.OnSearchTextChanged));
			this.searchTextBox.KeyDown += new KeyEventHandler(this.OnSearchTextBoxKeyDown);
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(40, 40, 40);
			this.ClientSize = new Size(373, 330);
			this.Controls.Add(this.contentPanel);
			this.Font = new Font(StringTable.GetFormatName(6602), 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Icon = (Icon)resources.GetObject(StringTable.GetFormatName(6618));
			this.KeyPreview = true;
			this.Name = StringTable.GetFormatName(6642);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = StringTable.GetFormatName(6678);
			this.KeyDown += new KeyEventHandler(this.OnFormKeyDown);
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			((ISupportInitialize)this.itemListView).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Tries four Type strings in order and maps each to the icon at the matching index in the
		/// image list.
		/// </summary>
		private object GetItemImage(object row)
		{
			ContentEntry entry = row as ContentEntry;
			return MatrixExtensions.SelectWhereMapped<ContentEntry, Image>(entry, x => x.Type == StringTable.GetFormatName(6776), x => this.typeImageList.Images[0])
				.AddRule(x => x.Type == StringTable.GetFormatName(6756), x => this.typeImageList.Images[1])
				.AddRule(x => x.Type == StringTable.GetFormatName(6742), x => this.typeImageList.Images[2])
				.AddRule(x => x.Type == StringTable.GetFormatName(6718), x => this.typeImageList.Images[3])
				.Resolve();
		}
	}
}
