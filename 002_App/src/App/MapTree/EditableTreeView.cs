/*
 * Adds drag-and-drop between map tree nodes and a temporary red highlight on the node under the
 * pointer to a WinForms tree view. Native double buffering is switched on when the window handle
 * is created. ItemDrag starts every drag as a move, and DragEnter accepts any data as a move.
 * DragOver and, while keyboard navigation is active, NodeMouseHover recolor the node under the
 * pointer. DragDrop picks a handler by the type of the dragged data, and each handler decides by
 * the type of the target node whether to move data in the underlying model. The fields
 * highlightTarget and highlightColor carry the highlight state between these handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Xml.Nodes;

namespace App.MapTree
{
    /// <summary>
    /// Extended treeview
    /// </summary>
    public partial class EditableTreeView : TreeView
    {
        // TVM_SETEXTENDEDSTYLE and TVS_EX_DOUBLEBUFFER
        private const int TvmSetExtendedStyle = 4396;
        /// <summary>
        /// Bit value of the native double-buffer extended style; OnHandleCreated passes it as both
        /// mask and style.
        /// </summary>
        private const int DoubleBufferStyle = 4;
        private object dataSource;
        private object provider;
        private PasswordDialog.PasswordForm contextMenu2;
        private SelectionDialog.SelectionForm hoverExpandTimer;
        private SettingsDialog.SettingsForm autoScrollEnabled;
        private NodeSelection.NodeSelectionForm contextMenu;
        private ComboSelectionDialog.SelectionDialog cancelHandler;
        private EventHandler editRequested;
        private EventHandler deleteRequested;
        private EventHandler saveHandler;
        private NodeEvents.NodeEventHandler nodeList;
        public ContextMenuStrip Context;
        private System.ComponentModel.IContainer imageCache;
        private ToolStripMenuItem lastDropTarget;
        private ToolStripMenuItem dropHighlightNode;
        private ToolStripSeparator menuOwner;
        public global::Docking.Items.CheckableMenuItem ContextMenuHandler;
        public global::Docking.Items.CheckableMenuItem DataBindingSource;
        public ContextMenuStrip Filter;
        private ToolStripSeparator nodeTagCache;
        private ToolStripMenuItem searchBuffer;
        private ToolStripMenuItem searchTimer;
        public ContextMenuStrip ExpandOnDrag;
        private ToolStripMenuItem clipboardNodes;
        private ToolStripSeparator undoStack;
        private ToolStripMenuItem redoStack;
        private ToolStripMenuItem loadingFlag;
        public ContextMenuStrip NodeFilter;
        public global::Docking.Items.CheckableMenuItem ColumnWidths;
        private ToolStripSeparator pendingDropCount;
        private ToolStripMenuItem dropLineTimer;
        private ToolStripMenuItem cursorCache;
        private ToolStripMenuItem scrollTimer;
        private ToolStripMenuItem dragSourceData;
        private ImageList initialNode;
        private ToolStripMenuItem treeVersion;
        private ToolStripMenuItem iconList;
        private TreeViewNodes.ContextTreeNode rootNode;
        private EventHandler nodeSelected;
        /// <summary>
        /// The node currently shown in the highlight color, or null when none is; kept together
        /// with highlightColor.
        /// </summary>
        private TreeNode highlightTarget;

        /// <summary>
        /// The fore color highlightTarget had before it was recolored, written back when the
        /// highlight moves on or the drop ends.
        /// </summary>
        private Color highlightColor = Color.Empty;
        private object editorSession;
        private Size clientSize = new Size(1, 16);
        private DocumentViewer.DocumentPresenter indicatorStyle;
        private Color hoverBackColor;
        private Color dropLineColor;
        private Color dragIndicatorColor;
        private TreeNode hoverNode;
        private App.Graphing.Data.PageNavigator dropTargetSelection;
        private bool allowDropFlag;
        private bool doubleBufferedFlag;
        private bool dragInProgress;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr p0, int p1, IntPtr p2, IntPtr p3);

        public DocumentViewer.DocumentPresenter GetIndicatorStyle() => indicatorStyle;

        public void SetIndicatorStyle(DocumentViewer.DocumentPresenter a) => indicatorStyle = a;

        public Color GetHoverBackColor() => hoverBackColor;

        public void SetHoverBackColor(Color a) => hoverBackColor = a;

        public Color GetDropLineColor() => dropLineColor;

        public void SetDropLineColor(Color a) => dropLineColor = a;

        public Color GetDragIndicatorColor() => dragIndicatorColor;

        public void SetDragIndicatorColor(Color a) => dragIndicatorColor = a;

        public event EventHandler NodeDragStarted { add => editRequested += value; remove => editRequested -= value; }

        public event EventHandler NodeDragEnded { add => deleteRequested += value; remove => deleteRequested -= value; }

        public event EventHandler NodeHovered { add => saveHandler += value; remove => saveHandler -= value; }

        public event NodeEvents.NodeEventHandler NodeDropped { add => nodeList += value; remove => nodeList -= value; }

        public TreeNode GetHoverNode() => hoverNode;

        private void SetHoverNode(TreeNode a) => hoverNode = a;

        public App.Graphing.Data.PageNavigator GetDropTarget() => dropTargetSelection;

        private void SetDropTarget(App.Graphing.Data.PageNavigator a) => dropTargetSelection = a;

        public event EventHandler NodeEditRequested { add => nodeSelected += value; remove => nodeSelected -= value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableTreeView"/> class.
        /// </summary>
        public EditableTreeView() 
        {
            // The image list is attached only after InitializeComponent, the designer step that
            // sets up component fields such as initialNode.
            ResetSharedState();
            PrepareControl(this);
            InitializeComponent();
            SetImageList(this, initialNode);
            SetHoverBackColor(GetLightYellowColor());
            // Default drop-line color, a medium blue; the hover and drag-indicator defaults come
            // from the two color helpers around it.
            SetDropLineColor(Color.FromArgb(64, 64, 220));
            SetDragIndicatorColor(GetLightGreenColor());
            SetAllowDrop(this, true);
            SetDoubleBuffered(this, true);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.HandleCreated"/> event and turns on native double buffering.
        /// </summary>
        /// <param name="a">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnHandleCreated(EventArgs a) 
        {
            // The extended style goes to the native control before the base HandleCreated logic
            // runs, so handlers of that event already see a double-buffered control.
            SendMessage(GetHandle(this), TvmSetExtendedStyle, ToIntPtr(DoubleBufferStyle), ToIntPtr(DoubleBufferStyle));
            RaiseHandleCreated(this, a);
        }

        /// <summary>
        /// Gets or sets whether the control accepts dropped data.
        /// </summary>
        public override bool AllowDrop
        {
            // Stores the value only in allowDropFlag; the constructor sets it to true.
            get => allowDropFlag;
            set => allowDropFlag = value;
        }

        /// <summary>
        /// Gets or sets whether the control is double buffered.
        /// </summary>
        protected override bool DoubleBuffered
        {
            // Stores the value only in doubleBufferedFlag; the constructor sets it to true,
            // alongside the native style set in OnHandleCreated.
            get => doubleBufferedFlag;
            set => doubleBufferedFlag = value;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.ItemDrag" /> event.
        /// </summary>
        /// <param name="a">A <see cref="T:System.Windows.Forms.ItemDragEventArgs" /> that contains the event data.</param>
        protected override void OnItemDrag(ItemDragEventArgs a) 
        {
            // The dragged item starts a drag with only the Move effect allowed, before ItemDrag
            // subscribers are notified.
            StartDragDrop(this, GetDragItem(a), DragDropEffects.Move);
            RaiseItemDrag(this, a);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.DragEnter" /> event.
        /// </summary>
        /// <param name="a">A <see cref="T:System.Windows.Forms.DragEventArgs" /> that contains the event data.</param>
        protected override void OnDragEnter(DragEventArgs a) 
        {
            // Every drag that enters is offered the Move effect whatever its data, so the choice
            // of what to do is left to OnDragDrop.
            SetDragEffect(a, DragDropEffects.Move);
            RaiseDragEnter(this, a);
        }

        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs a)
        {
            // The hover highlight is applied only while IsKeyboardNavigating returns true;
            // otherwise the event is just passed on.
            if (IsKeyboardNavigating())
            {
                // Takes the node from the hover event args through the one-argument helper, not
                // from the hoverNode field.
                var node = (TreeNode)GetHoverNode(a);

                // The previous highlight is undone first, so at most one node carries the red
                // color at a time.
                if (highlightTarget != null)
                {
                    SetNodeForeColor(highlightTarget, highlightColor);
                }

                if (node != null)
                {
                    highlightTarget = node;
                    // The node's own color is saved before recoloring so the next restore brings
                    // back its real color, not the red.
                    highlightColor = GetNodeForeColor(node);
                    SetNodeForeColor(node, GetIndianRedColor());
                }
            }

            RaiseNodeMouseHover(this, a);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.DragOver" /> event.
        /// </summary>
        /// <param name="a">A <see cref="T:System.Windows.Forms.DragEventArgs" /> that contains the event data.</param>
        protected override void OnDragOver(DragEventArgs a) 
        {
            // Drag coordinates arrive in screen space and must be converted to client space before
            // a node lookup; a point over empty space yields null.
            var point = ToClientPoint(this, new Point(GetDragX(a), GetDragY(a)));
            var node = (TreeNode)GetNodeAtPoint(this, point);

            // Same restore-then-highlight order as in OnNodeMouseHover; if no node is under the
            // pointer, the old node gets its color back but stays recorded in highlightTarget.
            if (highlightTarget != null)
            {
                SetNodeForeColor(highlightTarget, highlightColor);
            }

            if (node != null)
            {
                highlightTarget = node;
                highlightColor = GetNodeForeColor(node);
                SetNodeForeColor(node, GetIndianRedColor());
            }

            RaiseDragOver(this, a);
        }

        protected override void OnDragDrop(DragEventArgs a)
        {
            // The data-type checks run in a fixed order and only the first match is handled:
            // MapTreeNode2 data, then ProjectTreeNode, then MapLeafNode; other data changes
            // nothing in the model.
            if (HasDataOfType(GetDragData(a), ResolveType(typeof(TreeViewNodes2.MapTreeNode2).TypeHandle)))
            {
                HandleFileDrop(a);
            }
            else if (HasDataOfType(GetDragData(a), ResolveType(typeof(App.Navigation.ProjectTreeNode).TypeHandle)))
            {
                HandleFolderDrop(a);
            }
            else if (HasDataOfType(GetDragData(a), ResolveType(typeof(TreeViewLeaves.MapLeafNode).TypeHandle)))
            {
                HandleDataNodeDrop(a);
            }

            // The highlight is cleared after any drop, handled or not, so no node stays red once
            // the drag ends.
            if (highlightTarget != null)
            {
                SetNodeForeColor(highlightTarget, highlightColor);
                highlightTarget = null;
            }

            RaiseDragDrop(this, a);
        }

        private void HandleDataNodeDrop(DragEventArgs a)
        {
            var point = ToClientPoint(this, new Point(GetDragX(a), GetDragY(a)));
            TreeNode targetNode = (TreeNode)GetNodeAtPoint(this, point);
            var draggedNode =
                (TreeViewLeaves.MapLeafNode)GetDataOfType(GetDragData(a),
                        ResolveType(typeof(TreeViewLeaves.MapLeafNode).TypeHandle));

            // Both sides are cast to object, so this is a reference comparison; dropping a node
            // onto itself does nothing.
            if ((object)targetNode == (object)draggedNode)
                return;

            // A leaf dropped on a project node is added under that node's item, with the item's
            // parent as the collection; drops on any other node type are ignored.
            var projectNode = (object)targetNode as App.Navigation.ProjectTreeNode;
            if (projectNode != null)
            {
                AddNodeToGroup(draggedNode,
                    (Items.NodeCollection)GetParentNode(GetInnerItem(projectNode)),
                    (DocumentModel.DocumentNode)GetInnerItem(projectNode));
            }
        }

        private void HandleFolderDrop(DragEventArgs a)
        {
            var point = ToClientPoint(this, new Point(GetDragX(a), GetDragY(a)));
            TreeNode targetNode = (TreeNode)GetNodeAtPoint(this, point);
            var draggedNode =
                (App.Navigation.ProjectTreeNode)GetDataOfType(GetDragData(a), 
                        ResolveType(typeof(App.Navigation.ProjectTreeNode).TypeHandle));

            if ((object)targetNode == (object)draggedNode)
                return;

            // A dragged project node is bound only when it lands on a ContextTreeNode, using the
            // collection that GetNextValue2 returns for that target.
            if ((object)targetNode is TreeViewNodes.ContextTreeNode)
            {
                BindFolderNode(draggedNode, (Items.NodeCollection)GetNextValue2((object)targetNode as TreeViewNodes.ContextTreeNode));
            }
        }


        private void HandleFileDrop(DragEventArgs a)
        {
            var point = ToClientPoint(this, new Point(GetDragX(a), GetDragY(a)));
            TreeNode targetNode = (TreeNode)GetNodeAtPoint(this, point);
            var draggedNode = (TreeViewNodes2.MapTreeNode2)GetDataOfType(GetDragData(a),
                ResolveType(typeof(TreeViewNodes2.MapTreeNode2).TypeHandle));

            if ((object)targetNode == (object)draggedNode)
                return;

            // For a MapTreeNode2 drop, a ContextTreeNode target wins: the dragged node is loaded
            // into that target's collection and no name check is made.
            if ((object)targetNode is TreeViewNodes.ContextTreeNode)
            {
                LoadChildNodes(draggedNode, (Items.NodeCollection)GetNextValue2((object)targetNode as TreeViewNodes.ContextTreeNode));
                return;
            }

            // Targets that are neither a ContextTreeNode nor a ProjectTreeNode, including a null
            // target from empty space, leave the model unchanged.
            if (!((object)targetNode is App.Navigation.ProjectTreeNode))
                return;

            // The name used for matching comes from the object mapped to the dragged node.
            string draggedName = (string)GetInnerObject(GetMappedObject(draggedNode));

            var projectNode = (object)targetNode as App.Navigation.ProjectTreeNode;

            // Reads child 0; a project item with no children has nothing to match, so the drop is
            // ignored.
            string targetName;
            try
            {
                targetName = (string)GetInnerNode(GetChildAt(GetInnerItem(projectNode), 0));
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }

            // The dragged node joins the project item's group only when its name matches the text
            // of the item's first child. For example, a dragged name equal to that child's text
            // leads to AddNodeToGroup; any other name leaves the tree unchanged.
            if (AreStringsEqual(draggedName, targetName))
            {
                AddNodeToGroup(draggedNode,
                    (Items.NodeCollection)GetParentNode(GetInnerItem(projectNode)),
                    (DocumentModel.DocumentNode)GetInnerItem(projectNode));
            }
        }
        /// <summary>
        /// Has an empty body, so the constructor's call to it has no effect.
        /// </summary>
        internal static void PrepareControl(object a) { }
    }
}
