namespace App.MapTree
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using App.Graphing.Addressing;
    using App.Graphing.Data;
    using App.Graphing.Formatting;
    using App.Graphing.ProjectModels;
    using App.Graphing.Projects;
    using App.Navigation;
    using DocumentModel;
    using DocumentViewer;
    using Items;
    using Items3;
    using MapAccess;
    using ParentRefs;
    using Text.Rendering;
    using TreeViewNodes;
    using TreeViewNodes2;
    using MapTreeEntries;
    using Xml.Nodes;

    /// <summary>
    /// The tree's member-access helpers that the other parts call: each casts
    /// its object arguments to the type it works on and reads, writes or calls one member.
    /// </summary>
    public partial class EditableTreeView
    {
        /// <summary>
        /// NoInlining keeps this call in its own stack frame instead of letting the JIT fold it
        /// into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSharedState() => Diagnostics2.Bootstrapper.Initialize();

        // Form and control wiring of InitializeComponent and the constructor.
        internal static void SuspendControlLayout(object a) => ((Control)a).SuspendLayout();
        /// <summary>
        /// This is the same call as SuspendControlLayout; InitializeComponent uses this one for the
        /// tree itself.
        /// </summary>
        internal static void SuspendNodeLayout(object a) => ((Control)a).SuspendLayout();
        internal static object GetToolItems(object a) => ((ToolStrip)a).Items;
        /// <summary>
        /// Items are added in array order, which is the order they show in the menu.
        /// </summary>
        internal static void AddToolItems(object a, object b) => ((ToolStripItemCollection)a).AddRange((ToolStripItem[])b);
        internal static void SetControlName(object a, object b) => ((Control)a).Name = (string)b;
        internal static void SetControlSize(object a, Size b) => ((Control)a).Size = b;
        internal static void SetToolItemName(object a, object b) => ((ToolStripItem)a).Name = (string)b;
        internal static void SetToolItemSize(object a, Size b) => ((ToolStripItem)a).Size = b;
        internal static void SetToolItemText(object a, object b) => ((ToolStripItem)a).Text = (string)b;
        /// <summary>
        /// Each call adds one more subscription; wiring the same item twice runs the handler twice.
        /// </summary>
        internal static void AddClickHandler(object a, object b) => ((ToolStripItem)a).Click += (EventHandler)b;
        internal static void SetShortcutKeys(object a, Keys b) => ((ToolStripMenuItem)a).ShortcutKeys = b;
        /// <summary>
        /// GetObject returns null when the resource name is missing, and the cast to
        /// ImageListStreamer at the call site passes that null on.
        /// </summary>
        internal static object GetResourceObject(object a, object b) => ((System.Resources.ResourceManager)a).GetObject((string)b);
        internal static Color MakeColor(int a, int b, int c) => Color.FromArgb(a, b, c);
        internal static void SetImageList(object a, object b) => ((TreeView)a).ImageList = (ImageList)b;
        internal static Color GetLightYellowColor() => Color.LightYellow;
        internal static Color GetLightGreenColor() => Color.LightGreen;
        internal static Color GetIndianRedColor() => Color.IndianRed;
        internal static void SetAllowDrop(object a, bool b) => ((Control)a).AllowDrop = b;
        internal static void SetDoubleBuffered(object a, bool b) => ((EditableTreeView)a).DoubleBuffered = b;
        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet.
        /// </summary>
        internal static IntPtr GetHandle(object a) => ((Control)a).Handle;
        internal static IntPtr ToIntPtr(int a) => new IntPtr(a);

        // Events passed on to the base control.
        internal static void RaiseHandleCreated(object a, object b) => ((EditableTreeView)a).BaseOnHandleCreated((EventArgs)b);
        internal static void RaiseItemDrag(object a, object b) => ((EditableTreeView)a).BaseOnItemDrag((ItemDragEventArgs)b);
        internal static void RaiseDragEnter(object a, object b) => ((EditableTreeView)a).BaseOnDragEnter((DragEventArgs)b);
        internal static void RaiseNodeMouseHover(object a, object b) => ((EditableTreeView)a).BaseOnNodeMouseHover((TreeNodeMouseHoverEventArgs)b);
        internal static void RaiseDragOver(object a, object b) => ((EditableTreeView)a).BaseOnDragOver((DragEventArgs)b);
        internal static void RaiseDragDrop(object a, object b) => ((EditableTreeView)a).BaseOnDragDrop((DragEventArgs)b);
        /// <summary>
        /// base calls are allowed only from instance members of this class, so the static Raise
        /// helpers above go through these wrappers.
        /// </summary>
        private void BaseOnHandleCreated(EventArgs e) => base.OnHandleCreated(e);
        private void BaseOnItemDrag(ItemDragEventArgs e) => base.OnItemDrag(e);
        private void BaseOnDragEnter(DragEventArgs e) => base.OnDragEnter(e);
        private void BaseOnNodeMouseHover(TreeNodeMouseHoverEventArgs e) => base.OnNodeMouseHover(e);
        private void BaseOnDragOver(DragEventArgs e) => base.OnDragOver(e);
        private void BaseOnDragDrop(DragEventArgs e) => base.OnDragDrop(e);

        // Drag and drop.
        internal static object GetDragItem(object a) => ((ItemDragEventArgs)a).Item;
        /// <summary>
        /// DoDragDrop does not return until the drop ends; it returns the effect the target chose,
        /// or None when cancelled.
        /// </summary>
        internal static DragDropEffects StartDragDrop(object a, object b, DragDropEffects c) => ((Control)a).DoDragDrop(b, c);
        internal static void SetDragEffect(object a, DragDropEffects b) => ((DragEventArgs)a).Effect = b;
        internal static object GetDragData(object a) => ((DragEventArgs)a).Data;
        /// <summary>
        /// X and Y are screen coordinates. GetNodeAtPoint expects client coordinates, so they need
        /// ToClientPoint first.
        /// </summary>
        internal static int GetDragX(object a) => ((DragEventArgs)a).X;
        internal static int GetDragY(object a) => ((DragEventArgs)a).Y;
        internal static Point ToClientPoint(object a, Point b) => ((Control)a).PointToClient(b);
        /// <summary>
        /// This is null when no node lies under the point, for example a drop below the last node.
        /// </summary>
        internal static object GetNodeAtPoint(object a, Point b) => ((TreeView)a).GetNodeAt(b);
        internal static Type ResolveType(RuntimeTypeHandle a) => Type.GetTypeFromHandle(a);
        internal static bool HasDataOfType(object a, Type b) => ((IDataObject)a).GetDataPresent(b);
        /// <summary>
        /// This is null when the data holds nothing of that type; HasDataOfType checks first.
        /// </summary>
        internal static object GetDataOfType(object a, Type b) => ((IDataObject)a).GetData(b);
        internal static object GetHoverNode(object a) => ((TreeNodeMouseHoverEventArgs)a).Node;

        // Tree nodes.
        internal static object GetNodes(object a) => ((TreeView)a).Nodes;
        internal static object GetChildNodes(object a) => ((TreeNode)a).Nodes;
        internal static void ClearNodes(object a) => ((TreeNodeCollection)a).Clear();
        internal static int AddNode(object a, object b) => ((TreeNodeCollection)a).Add((TreeNode)b);
        internal static void RemoveNode(object a) => ((TreeNode)a).Remove();
        internal static object GetSelectedNode(object a) => ((TreeView)a).SelectedNode;
        /// <summary>
        /// Setting the selection raises BeforeSelect and AfterSelect, so selection handlers run
        /// inside this call.
        /// </summary>
        internal static void SetSelectedNode(object a, object b) => ((TreeView)a).SelectedNode = (TreeNode)b;
        internal static void SetNodeText(object a, object b) => ((TreeNode)a).Text = (string)b;
        internal static object GetNodeText(object a) => ((TreeNode)a).Text;
        internal static void SetNodeForeColor(object a, Color b) => ((TreeNode)a).ForeColor = b;
        internal static Color GetNodeForeColor(object a) => ((TreeNode)a).ForeColor;
        internal static Color GetForeColor(object a) => ((Control)a).ForeColor;
        internal static void SetContextMenu(object a, object b) => ((TreeNode)a).ContextMenuStrip = (ContextMenuStrip)b;
        internal static void ExpandNode(object a) => ((TreeNode)a).Expand();
        internal static void CollapseNode(object a) => ((TreeNode)a).Collapse();
        internal static void ExpandAllNodes(object a) => ((TreeView)a).ExpandAll();
        internal static object GetNodeEnumerator(object a) => ((TreeNodeCollection)a).GetEnumerator();
        /// <summary>
        /// MoveToNext must return true before each GetCurrent; Current is not valid before the
        /// first move or after the last.
        /// </summary>
        internal static bool MoveToNext(object a) => ((IEnumerator)a).MoveNext();
        internal static object GetCurrent(object a) => ((IEnumerator)a).Current;
        internal static void DisposeEnumerator(object a) => ((IDisposable)a).Dispose();
        /// <summary>
        /// DoEvents runs queued messages now, so clicks, drags and other handlers can re-enter the
        /// tree before it returns.
        /// </summary>
        internal static void ProcessPendingEvents() => Application.DoEvents();
        internal static void ResetState2(object a) => ((ContextTreeNode)a).PopulateChildren();
        internal static void Refresh(object a) => ((ProjectTreeNode)a).LoadChildren();
        internal static global::NodeKind.NodeKind GetNodeKind(object a) => ((FolderNode)a).NodeType;
        internal static object GetNextValue2(object a) => ((ContextTreeNode)a).GetParentGroup();
        internal static object GetInnerItem(object a) => ((ProjectTreeNode)a).Document;
        internal static object GetMappedObject(object a) => ((DialogHost)a).Map;
        internal static object GetLookupMap(object a) => ((DialogHost)a).Map;

        /// <summary>
        /// The tree is sorted by TreeViewSorting.TreeNodeComparer: system folders first, then by
        /// name.
        /// </summary>
        internal static void SortNodes(object a)
        {
            ((TreeView)a).TreeViewNodeSorter = new TreeViewSorting.TreeNodeComparer();
            ((TreeView)a).Sort();
        }

        // The map model.
        internal static int GetCount(object a) => ((TreeSynchronizer)a).ItemCount();
        internal static object GetItemAt(object a, int b) => ((TreeSynchronizer)a).GetNodeAt(b);
        internal static int GetSize(object a) => ((NodeCollection)a).CountNodes();
        internal static object GetViewAt(object a, int b) => ((NodeCollection)a)[b];
        internal static MapTreeElementKinds.ElementType GetNodeType(object a) => ((ChildView)a).Type;
        internal static object GetValue(object a) => ((DataRecord)a).GetNavigator();
        internal static object GetName(object a) => ((NodeCollection)a).Name;
        internal static void SetName(object a, object b) => ((NodeCollection)a).Name = (string)b;
        internal static bool GetSystemFlag(object a) => ((NodeCollection)a).System;
        internal static void SetSystemFlag(object a, bool b) => ((NodeCollection)a).System = b;
        internal static object FindByName(object a, object b) => ((TreeSynchronizer)a).FindOrCreateNode((string)b);
        internal static object GetChildren(object a) => ((NodeCollection)a).ToEntryArray();
        internal static object GetEntryName(object a) => ((ChildView)a).Name;
        internal static object GetParentNode(object a) => ((DocumentNode)a).Parent;
        internal static object GetChildAt(object a, int b) => ((DocumentNode)a).FindElement(b);
        /// <summary>
        /// These use DocumentNode's own == and != operators rather than reference comparison, so
        /// whatever those define applies.
        /// </summary>
        internal static bool AreSameObject(object a, object b) => DocumentNode.op_Equality(a, b);
        internal static bool IsNodeNotNull(object a, object b) => DocumentNode.op_Inequality(a, b);
        internal static object GetItemName(object a) => ((DataRecord)a).Name;
        internal static void SetItemName(object a, object b) => ((DataRecord)a).Name = (string)b;
        internal static int GetAddress(object a) => ((DataRecord)a).Address;
        internal static object GetInnerObject(object a) => ((Lists3.IElement)a).GetTitle2();
        internal static object GetInnerNode(object a) => ((Lists3.IElement)a).GetTitle2();
        internal static object GetNextItem(object a) => ((PageNavigator)a).Page;
        internal static object GetFinalValue(object a) => ((PageNavigator)a).PendingPage;
        internal static int GetSizeValue(object a) => ((Axis)a).Size;
        internal static void AssignItem(object a, object b) => ((DataRecord)a).SetFormatCode((DataFormatAdapter)b);
        internal static object GetItemValue(object a) => ((DataFormatAdapter)a).Format;
        /// <summary>
        /// This is the static object.Equals: true when both are null, false when only one is, else
        /// a.Equals(b).
        /// </summary>
        internal static bool AreEqual(object a, object b) => Equals(a, b);
        internal static object GetProject(object a) => ((ProjectPresenter)a).Project;
        internal static object GetDocument2(object a) => ((DocumentModel2)a).Document;

        // The editor presenter and its project session.
        internal static object GetRawValue(object a) => ((DocumentPresenter)a).History;
        internal static void Flush(object a) => ((DocumentPresenter)a).RefreshTree();

        // Texts.
        internal static object GetLanguage(object a) => ((Localization2.ViewerSettings)a).Language;
        internal static object FindByKey(object a, InfoCode b) => ((LanguageInfo)a).GetInfoMessage(b);
        /// <summary>
        /// Concat treats a null part as empty.
        /// </summary>
        internal static object JoinStrings(object a, object b, object c) => string.Concat((string)a, (string)b, (string)c);
        /// <summary>
        /// The format may use only {0} and {1}; a higher index throws FormatException.
        /// </summary>
        internal static object FormatText(object a, object b, object c) => string.Format((string)a, b, c);
        /// <summary>
        /// The casts make this a value comparison of the strings; on plain object arguments ==
        /// would compare references.
        /// </summary>
        internal static bool AreStringsEqual(object a, object b) => (string)a == (string)b;
        internal static bool IsNameDifferent(object a, object b) => (string)a != (string)b;
        /// <summary>
        /// The comparison is ordinal and case-sensitive; a null b throws ArgumentNullException.
        /// </summary>
        internal static bool NameContains(object a, object b) => ((string)a).Contains((string)b);
        /// <summary>
        /// b must be a string array of separators; RemoveEmptyEntries in c drops empty pieces, for
        /// example those from doubled separators.
        /// </summary>
        internal static object SplitText(object a, object b, StringSplitOptions c) => ((string)a).Split((string[])b, c);
        /// <summary>
        /// This blocks until the user closes the box and returns the button pressed.
        /// </summary>
        internal static DialogResult ShowMessage(object a, object b, MessageBoxButtons c, MessageBoxIcon d) => MessageBox.Show((string)a, (string)b, c, d);

        // Handlers.
        internal static void RaiseEvent(object a, object b, object c) => ((EventHandler)a)(b, (EventArgs)c);
        /// <summary>
        /// b must be a PageNavigator or the cast throws before the handler runs.
        /// </summary>
        internal static void InvokeHandler(object a, object b) => ((NodeEvents.NodeEventHandler)a)((PageNavigator)b);
        internal static void RefreshItem(object a) => ((DumpViewCursors.ControlInvokerBase)a).Reset();
        internal static void CommitItem(object a) => ((SollaBexUi.TunerForm)a).Close();

        /// <summary>
        /// The root menu's first item asks for a name (OnDisposeRequested) and hands it here: a
        /// new folder of that name.
        /// </summary>
        private void RenameSelectedNode(string name) => AddFolder(name);
    }
}
