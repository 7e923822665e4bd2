/*
 * Lets the user choose a target node collection from a tree view. On each activation the combo box
 * is refilled with a root entry plus one entry per folder under the tree's first root node. Apply
 * resolves the choice, raises SelectionChanged with it and hides the form. Cancel also hides
 * rather than closes, so the same instance can be shown again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.MapTree;
using Diagnostics2;
using Items;
using Localization3;
using Nodes;
using Xml.Nodes;
using ParentRefs;

namespace ComboSelectionDialog
{

	public class SelectionDialog : Form
	{
		public delegate void SelectionHandler(NodeCollection target);
	
		public event SelectionHandler SelectionChanged;

		readonly EditableTreeView _treeView;
        private IContainer _components = null;
        private ComboBox _cboRepositories;
        private GroupBox _groupBox;
        private Button _btnApply;
        private Button _btnCancel;

		public SelectionDialog(EditableTreeView treeView)
		{
			Bootstrapper.Initialize();
			InitializeComponent();
			_treeView = treeView;
		}

		void BtnCancelClick(object sender, EventArgs e)
		{
			this.Hide();
		}

		void OnClosed(object sender, EventArgs e)
		{
		}

		void OnActivated(object sender, EventArgs e)
		{
			// Clearing first stops entries piling up, since Activated fires every time the form
			// regains focus.
			_cboRepositories.Items.Clear();
			_cboRepositories.Items.Add(StringTable.GetFormatName(46374));
			foreach (TreeNode node in _treeView.Nodes[0].Nodes)
			{
				if ((node as FolderNode).NodeType == NodeKind.NodeKind.Folder)
				{
					_cboRepositories.Items.Add(StringTable.GetFormatName(46406) + node.Text);
				}
			}
			_cboRepositories.SelectedIndex = 0;
		}

		void BtnApplyClick(object sender, EventArgs e)
		{
			NodeCollection selected = null;
			// Index 0 (the root entry) and -1 (nothing selected) both fall back to the whole
			// model.
			if (_cboRepositories.SelectedIndex <= 0)
			{
				selected = (NodeCollection)_treeView.GetModel();
			}
			else
			{
				selected = (NodeCollection)((TreeSynchronizer)_treeView.GetModel()).FindOrCreateNode(_cboRepositories.Text.Trim());
			}
			// A null result leaves the dialog open and raises nothing.
			if (selected == null)
			{
				return;
			}
			if (SelectionChanged != null)
			{
				SelectionChanged(selected);
			}
			this.Hide();
		}

		public void ClearSelectionHandlers()
		{
			// Removes every subscriber at once.
			SelectionChanged = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _components != null)
			{
				_components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
			_btnApply = new Button();
			_groupBox = new GroupBox();
			_cboRepositories = new ComboBox();
			_btnCancel = new Button();
			_groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnApply
			// 
			_btnApply.DialogResult = DialogResult.Cancel;
			_btnApply.FlatStyle = FlatStyle.Flat;
			_btnApply.ForeColor = Color.FromArgb(224, 224, 224);
			_btnApply.Location = new System.Drawing.Point(12, 69);
			_btnApply.Name = StringTable.GetFormatName(46416);
			_btnApply.Size = new System.Drawing.Size(75, 23);
			_btnApply.TabIndex = 5;
			_btnApply.Text = StringTable.GetFormatName(46430);
			_btnApply.UseVisualStyleBackColor = true;
			_btnApply.Click += new System.EventHandler(this.BtnApplyClick);
			// 
			// groupBox
			// 
			_groupBox.Controls.Add(_cboRepositories);
			_groupBox.ForeColor = Color.FromArgb(224, 224, 224);
			_groupBox.Location = new System.Drawing.Point(12, 12);
			_groupBox.Name = StringTable.GetFormatName(46438);
			_groupBox.Size = new System.Drawing.Size(260, 52);
			_groupBox.TabIndex = 4;
			_groupBox.TabStop = false;
			_groupBox.Text = StringTable.GetFormatName(46460);
			// 
			// cboRepositories
			// 
			_cboRepositories.BackColor = Color.Silver;
			_cboRepositories.FlatStyle = FlatStyle.Flat;
			_cboRepositories.FormattingEnabled = true;
			_cboRepositories.Location = new System.Drawing.Point(6, 20);
			_cboRepositories.Name = StringTable.GetFormatName(46476);
			_cboRepositories.Size = new System.Drawing.Size(248, 21);
			_cboRepositories.TabIndex = 0;
			// 
			// btnCancel
			// 
			_btnCancel.DialogResult = DialogResult.Cancel;
			_btnCancel.FlatStyle = FlatStyle.Flat;
			_btnCancel.ForeColor = Color.FromArgb(224, 224, 224);
			_btnCancel.Location = new System.Drawing.Point(197, 69);
			_btnCancel.Name = StringTable.GetFormatName(46498);
			_btnCancel.Size = new System.Drawing.Size(75, 23);
			_btnCancel.TabIndex = 6;
			_btnCancel.Text = StringTable.GetFormatName(46516);
			_btnCancel.UseVisualStyleBackColor = true;
			_btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
			// 
			// SelectionDialog
			// 
			this.AcceptButton = _btnApply;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(64, 64, 64);
			this.CancelButton = _btnCancel;
			this.ClientSize = new System.Drawing.Size(284, 103);
			this.Controls.Add(_btnApply);
			this.Controls.Add(_groupBox);
			this.Controls.Add(_btnCancel);
			this.Font = new System.Drawing.Font(StringTable.GetFormatName(46532), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringTable.GetFormatName(46548);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = StringTable.GetFormatName(46578);
			this.Activated += new System.EventHandler(this.OnActivated);
			this.Closed += new System.EventHandler(this.OnClosed);
			_groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
