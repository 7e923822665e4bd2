/*
 * Lets the user pick a branch target from the first level of a tree view, either a top-level
 * branch or a branch inside a remote folder, and reports the choice through events. FillTargets
 * fills the combo box from the tree view's first root node, and runs again whenever either radio
 * button changes. On OK, OnOkClick resolves the combo text against the tree view's model and
 * raises NodeSelected or NodeParentSelected, depending on which radio button is checked. Both OK
 * and Cancel only hide the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.MapTree;
using DocumentModel;
using Xml.Nodes;
using Items;
using ParentRefs;

namespace NodeSelection
{
    public partial class NodeSelectionForm : Form
    {
        public delegate void NodeSelectedHandler(NodeCollection node);
        public delegate void NodeParentSelectedHandler(NodeCollection parent, DocumentNode f);
        /// <summary>
        /// Raised only when the Branches radio button is checked and a non-null node was resolved.
        /// </summary>
        public event NodeSelectedHandler NodeSelected;
        public event NodeParentSelectedHandler NodeParentSelected;
        /// <summary>
        /// FillTargets reads only the children of Nodes[0] and the remote folders' own children,
        /// casting each to FolderNode.
        /// </summary>
        private readonly EditableTreeView treeView;
        private IContainer components = null;

        public NodeSelectionForm(EditableTreeView treeView)
        {
            Diagnostics2.Bootstrapper.Initialize();
            InitializeComponent();
            this.treeView = treeView;
            // This must come after InitializeComponent and the treeView assignment, because
            // FillTargets reads both the controls and the tree.
            FillTargets();
        }

        /// <summary>
        /// In Branches mode, a fixed first item is followed by one prefixed entry per remote
        /// folder. In the other mode, each branch adds its bare text, and each branch inside a
        /// remote adds the remote's text, a separator and the branch text.
        /// </summary>
        private void FillTargets()
        {
            targetComboBox.Items.Clear();
            if (branchesRadioButton.Checked)
            {
                targetComboBox.Items.Add(Localization3.StringTable.GetFormatName(46608));
                foreach (TreeNode j in treeView.Nodes[0].Nodes)
                {
                    if ((j as FolderNode).NodeType == NodeKind.NodeKind.Remote)
                        targetComboBox.Items.Add(Localization3.StringTable.GetFormatName(46640) + j.Text);
                }
                // Index 0 always exists here because the fixed first item was just added.
                targetComboBox.SelectedIndex = 0;
                return;
            }
            foreach (TreeNode j in treeView.Nodes[0].Nodes)
            {
                if ((j as FolderNode).NodeType == NodeKind.NodeKind.Branch)
                {
                    targetComboBox.Items.Add(j.Text);
                }
                else if ((j as FolderNode).NodeType == NodeKind.NodeKind.Remote)
                {
                    foreach (TreeNode i in j.Nodes)
                    {
                        if ((i as FolderNode).NodeType == NodeKind.NodeKind.Branch)
                        {
                            targetComboBox.Items.Add(j.Text + Localization3.StringTable.GetFormatName(46650) + i.Text);
                        }
                    }
                }
            }
            // Setting SelectedIndex to 0 on an empty list would throw, so the selection is left
            // unset when no branches were found.
            if (targetComboBox.Items.Count > 0)
                targetComboBox.SelectedIndex = 0;
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This removes every NodeSelected subscriber; NodeParentSelected subscribers are kept.
        /// </summary>
        public void ResetSelectedNode()
        {
            NodeSelected = null;
        }

        /// <summary>
        /// Switching mode raises CheckedChanged on both buttons, so the list is rebuilt twice for
        /// each switch.
        /// </summary>
        private void OnRemoteBranchesCheckedChanged(object sender, EventArgs e)
        {
            FillTargets();
        }

        private void OnBranchesCheckedChanged(object sender, EventArgs e)
        {
            FillTargets();
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            if (branchesRadioButton.Checked)
            {
                NodeCollection node;
                // Index 0 (the fixed first item) and -1 (typed text that matches no item) both
                // resolve to the model root.
                if (targetComboBox.SelectedIndex <= 0)
                    node = (NodeCollection)treeView.GetModel();
                else
                    node = (NodeCollection)((TreeSynchronizer)treeView.GetModel()).FindOrCreateNode(targetComboBox.Text.Trim());

                if (node != null && NodeSelected != null)
                    NodeSelected(node);
            }
            else
            {
                int i = targetComboBox.Text.IndexOf(Localization3.StringTable.GetFormatName(46658));
                DocumentNode child = null;
                NodeCollection node = null;
                string name = "";
                // A value of -1 means no separator was found and 0 means it sits at the start; in
                // both cases the whole trimmed text is the name under the root.
                if (i <= 0)
                {
                    node = (NodeCollection)treeView.GetModel();
                    name = targetComboBox.Text.Trim();
                }
                else
                {
                    string parentName = targetComboBox.Text.Substring(0, i);
                    // The parent is the text before i, and the name skips the two characters
                    // starting at i.
                    name = targetComboBox.Text.Substring(i + 2);
                    node = (NodeCollection)((TreeSynchronizer)treeView.GetModel()).FindOrCreateNode(parentName);
                }

                if (node != null)
                {
                    // NodeParentSelected is raised only when a child was found under the resolved
                    // node.
                    child = (DocumentNode)GetChildDocument(node, name);
                    if (child != null && NodeParentSelected != null)
                        NodeParentSelected(node, child);
                }
            }
            // Hide, not Close, keeps the form and its subscribers for a later Show.
            Hide();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Hide();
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
			this.modeGroupBox = new System.Windows.Forms.GroupBox();
			this.branchesRadioButton = new System.Windows.Forms.RadioButton();
			this.remoteBranchesRadioButton = new System.Windows.Forms.RadioButton();
			this.targetGroupBox = new System.Windows.Forms.GroupBox();
			this.targetComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.modeGroupBox.SuspendLayout();
			this.targetGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// modeGroupBox
			// 
			this.modeGroupBox.Controls.Add(this.branchesRadioButton);
			this.modeGroupBox.Controls.Add(this.remoteBranchesRadioButton);
			this.modeGroupBox.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.modeGroupBox.Location = new System.Drawing.Point(12, 12);
			this.modeGroupBox.Name = "modeGroupBox";
			this.modeGroupBox.Size = new System.Drawing.Size(260, 70);
			this.modeGroupBox.TabIndex = 0;
			this.modeGroupBox.TabStop = false;
			this.modeGroupBox.Text = "Go to branch or tag";
			// 
			// branchesRadioButton
			// 
			this.branchesRadioButton.AutoSize = true;
			this.branchesRadioButton.Checked = true;
			this.branchesRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.branchesRadioButton.Location = new System.Drawing.Point(17, 42);
			this.branchesRadioButton.Name = "branchesRadioButton";
			this.branchesRadioButton.Size = new System.Drawing.Size(69, 17);
			this.branchesRadioButton.TabIndex = 1;
			this.branchesRadioButton.TabStop = true;
			this.branchesRadioButton.Text = "Branches";
			this.branchesRadioButton.UseVisualStyleBackColor = true;
			this.branchesRadioButton.CheckedChanged += new System.EventHandler(this.OnBranchesCheckedChanged);
			// 
			// remoteBranchesRadioButton
			// 
			this.remoteBranchesRadioButton.AutoSize = true;
			this.remoteBranchesRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.remoteBranchesRadioButton.Location = new System.Drawing.Point(17, 19);
			this.remoteBranchesRadioButton.Name = "remoteBranchesRadioButton";
			this.remoteBranchesRadioButton.Size = new System.Drawing.Size(151, 17);
			this.remoteBranchesRadioButton.TabIndex = 0;
			this.remoteBranchesRadioButton.Text = "Branches on servers";
			this.remoteBranchesRadioButton.UseVisualStyleBackColor = true;
			this.remoteBranchesRadioButton.CheckedChanged += new System.EventHandler(this.OnRemoteBranchesCheckedChanged);
			// 
			// targetGroupBox
			// 
			this.targetGroupBox.Controls.Add(this.targetComboBox);
			this.targetGroupBox.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.targetGroupBox.Location = new System.Drawing.Point(12, 88);
			this.targetGroupBox.Name = "targetGroupBox";
			this.targetGroupBox.Size = new System.Drawing.Size(260, 52);
			this.targetGroupBox.TabIndex = 1;
			this.targetGroupBox.TabStop = false;
			this.targetGroupBox.Text = "Go to branch or tag";
			// 
			// targetComboBox
			// 
			this.targetComboBox.BackColor = System.Drawing.Color.Silver;
			this.targetComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.targetComboBox.FormattingEnabled = true;
			this.targetComboBox.Location = new System.Drawing.Point(6, 20);
			this.targetComboBox.Name = "targetComboBox";
			this.targetComboBox.Size = new System.Drawing.Size(248, 21);
			this.targetComboBox.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.okButton.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.okButton.Location = new System.Drawing.Point(12, 145);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.cancelButton.Location = new System.Drawing.Point(197, 145);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// NodeSelectionForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(284, 175);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.targetGroupBox);
			this.Controls.Add(this.modeGroupBox);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = Localization3.StringTable.GetFormatName(46970);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Goto";
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.modeGroupBox.ResumeLayout(false);
			this.modeGroupBox.PerformLayout();
			this.targetGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox modeGroupBox;
        private System.Windows.Forms.RadioButton branchesRadioButton;
        private System.Windows.Forms.RadioButton remoteBranchesRadioButton;
        private System.Windows.Forms.GroupBox targetGroupBox;
        private System.Windows.Forms.ComboBox targetComboBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
