using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Actions;
using App.Drawing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.MapTree;
using App.Pages;
using App.Renaming;
using Attachments;
using CarReports;
using ChildSources;
using Contexts;
using DocumentModel;
using DocumentViewer;
using Exporting;
using FileBuffers;
using Items;
using ProjectData;
using ParentRefs;
using ProjectWorkspace;
using SollaBex.Mod.Installer;
using ValueEncoding2;
using VehicleDiagnostics;

namespace MapMenus
{
    // The map context menu's build and close, its click handlers, and the member-access helpers
    // its parts call. The menu is shown only through ShowAt, which nothing in the tree calls;
    // the map views close it (ChartBridge).
    public partial class ContextMenuBuilder
    {
        /// <summary>The map exporter the tools entry and a rename hand the map to; none is set.</summary>
        private IExporter exporter;

        /// <summary>Builds the menu for the map under the pointer and gives it to the popup button.</summary>
        private void InitializeMenu(TreeNodeInfo node)
        {
            // A new strip is made on every build and handed to the popup button only after all
            // Build calls have run.
            contextMenu = new ContextMenuStrip();
            SetRenderMode(contextMenu, ToolStripRenderMode.Professional);
            BuildToolbar(node);
            BuildMainMenu(node);
            BuildLayerMenu(node);
            BuildMenu(node);
            BuildSecondaryMenu(node);
            BuildContextMenu(node);
            BuildToolMenu(node);
            BuildToolsMenu(node);
            SetContextMenuStrip(resources, contextMenu);
        }

        /// <summary>Hides the popup button and its menu.</summary>
        public void Close()
        {
            // Null until the first build, so Close works even if the menu was never built.
            if (contextMenu != null)
                contextMenu.Close();
            HideControl(resources);
            // Cleared even when there was no menu to close.
            IsOpen = false;
        }

        /// <summary>The group actions of a map: make or join a group of one of three kinds.</summary>
        private sealed class MenuHandlers
        {
            /// <summary>
            /// Both fields must be set before a click arrives, or the handler throws.
            /// </summary>
            public TreeNodeInfo map;
            public ContextMenuBuilder owner;

            public void OnSelectFirst(object sender, EventArgs e) => owner.UpdateFeatures(map, ItemKind.Info);
            public void OnSelectSecond(object sender, EventArgs e) => owner.UpdateFeatures(map, ItemKind.Warning);
            public void OnSelectThird(object sender, EventArgs e) => owner.UpdateFeatures(map, ItemKind.Error);
            /// <summary>
            /// The three Again handlers do the same as the three above them.
            /// </summary>
            public void OnSelectFirstAgain(object sender, EventArgs e) => owner.UpdateFeatures(map, ItemKind.Info);
            public void OnSelectSecondAgain(object sender, EventArgs e) => owner.UpdateFeatures(map, ItemKind.Warning);
            public void OnSelectThirdAgain(object sender, EventArgs e) => owner.UpdateFeatures(map, ItemKind.Error);
        }

        /// <summary>The rename box: a chosen or typed name renames the map.</summary>
        private sealed class SearchBoxHandlers
        {
            public TreeNodeInfo map;
            public ContextMenuBuilder owner;
            public ToolStripComboBox textBox;

            /// <summary>
            /// Each change replaces map with the resolved node, so the next lookup starts from that
            /// result.
            /// </summary>
            public void OnSearchChanged(object sender, EventArgs e)
            {
                map = owner.ResolveNode(map, textBox.Text);
            }

            public void OnSearchKeyDown(object sender, KeyEventArgs e)
            {
                // Only Return resolves and closes the menu; other keys leave it open.
                if (e.KeyCode != Keys.Return)
                    return;
                map = owner.ResolveNode(map, textBox.Text);
                owner.Close();
            }
        }

        /// <summary>The two renames: a grouped map's group, or the map itself.</summary>
        private sealed class NameEditHandlers
        {
            public TreeNodeInfo Document;
            public string name;

            /// <summary>
            /// Document.Kind must be a MapRecordAdapter; the name goes on the document it resolves
            /// to.
            /// </summary>
            public void ApplyNameToItem() => ((DocumentNode)GetSource(Document.Kind)).Name = name;

            /// <summary>
            /// Here Document.Kind must be a DataRecord; the name goes on it directly.
            /// </summary>
            public void ApplyNameToNode() => ((DataRecord)Document.Kind).Name = name;
        }

        /// <summary>The map's values: reset to zero, copy, paste, and collect the pages that follow.</summary>
        private sealed class MenuHandlers2
        {
            public TreeNodeInfo Document;
            public ContextMenuBuilder owner;

            /// <summary>
            /// The reset runs through the session's ExecuteAction under the map's display name,
            /// then the view is refreshed. owner.container must be a DocumentPresenter whose
            /// History is a ProjectSession and whose Document is a ChartBridge, or a cast throws.
            /// </summary>
            public void OnResetClick(object sender, EventArgs e)
            {
                ((ProjectSession)GetCurrentValue(owner.container)).ExecuteAction(() => owner.DrawTiles(Document, 0d), Document.DisplayName, false, false);
                ResetState(GetFirstNode(owner.container));
            }

            /// <summary>
            /// Only validates; nothing goes through the session.
            /// </summary>
            public void OnLoadRange(object sender, EventArgs e) => owner.container.Controlled.ValidateState();

            /// <summary>
            /// Same path as the reset, with the container's ApplyChanges as the action.
            /// </summary>
            public void OnApplyRange(object sender, EventArgs e)
            {
                ((ProjectSession)GetCurrentValue(owner.container)).ExecuteAction(owner.container.Controlled.ApplyChanges, Document.DisplayName, false, false);
                ResetState(GetFirstNode(owner.container));
            }

            public void OnCollectItems(object sender, EventArgs e) => owner.ArrangeItems(Document);
        }

        /// <summary>The grouping entries of a map outside any group, and the closing entry of one inside.</summary>
        private sealed class NavigationHandlers
        {
            public TreeNodeInfo Document;
            public ContextMenuBuilder owner;

            public void OnOpenOne(object sender, EventArgs e) => owner.UpdateFeatures(Document, ItemKind.Info);
            public void OnOpenTwo(object sender, EventArgs e) => owner.UpdateFeatures(Document, ItemKind.Warning);
            public void OnOpenThree(object sender, EventArgs e) => owner.UpdateFeatures(Document, ItemKind.Error);
            /// <summary>
            /// Dismiss closes the menu; the three others group the map as MenuHandlers does.
            /// </summary>
            public void OnDismiss(object sender, EventArgs e) => owner.Close();
        }

        // The editor presenter and what it holds.
        internal static object GetLabel(object a) => ((DocumentPresenter)a).Loader;
        internal static object GetSubject(object a) => ((DocumentPresenter)a).Model;
        internal static object GetCurrentValue(object a) => ((DocumentPresenter)a).History;
        internal static object GetFirstNode(object a) => ((DocumentPresenter)a).Document;
        internal static void ClearNodes(object a) => ((DocumentPresenter)a).RefreshTree();
        internal static void ResetState(object a) => ((ChartBridge)a).Refresh();
        /// <summary>
        /// Returns the same member as GetFirstNode.
        /// </summary>
        internal static object GetSelectionText(object a) => ((DocumentPresenter)a).Document;
        /// <summary>
        /// Same call as ResetState; a must be a ChartBridge.
        /// </summary>
        internal static void RefreshSource(object a) => ((ChartBridge)a).Refresh();
        /// <summary>
        /// Same call as ClearNodes.
        /// </summary>
        internal static void ClearSelection(object a) => ((DocumentPresenter)a).RefreshTree();
        internal static object GetMaps(object a) => ((MapDocumentNode)a).Maps;
        internal static object GetStorage(object a) => ((MapDocumentNode)a).Storage;
        internal static object GetInitialValue(object a) => ((MapDocumentNode)a).GetEcuSession();
        internal static object GetControlledSource(object a) => ((EcuSession)a).Controlled;
        internal static object GetPayload(object a) => ((AttachableBehavior)a).GetLeftAttachment();
        internal static object GetControlledTarget(object a) => ((CarReportController)a).Controlled;
        internal static object GetControlledOwner(object a) => ((AttachableBehavior)a).Controlled;
        internal static object GetNextValue(object a) => ((PageEditor)a).GetModel();
        internal static object GetControlledValue(object a) => ((PageEditor)a).Controlled;
        /// <summary>
        /// Arguments go in order exporter, navigator, view, file.
        /// </summary>
        internal static void Serialize2(object a, object b, object c, object d) => ((IExporter)a).Serialize((PageNavigator)b, (ProjectView)c, (BufferedFile)d);

        // The map tree.
        internal static void AddTreeNode(object a, object b, object c) => ((EditableTreeView)a).LoadChildNodes((TreeNode)b, (NodeCollection)c);
        internal static void InsertNode(object a, object b, ItemKind c, object d) => ((EditableTreeView)a).AddNode((string)b, c, (TreeNode)d);
        internal static void AddChild(object a, object b) => ((EditableTreeView)a).RefreshTree((NodeCollection)b);
        internal static void InvokeTreeAction(object a, object b, object c, object d) => ((EditableTreeView)a).AddNodeToGroup((TreeNode)b, (NodeCollection)c, (DocumentNode)d);
        /// <summary>
        /// Same call as AddChild.
        /// </summary>
        internal static void AttachValidator(object a, object b) => ((EditableTreeView)a).RefreshTree((NodeCollection)b);
        /// <summary>
        /// Same TryLink call as ContainsItem, with the result dropped.
        /// </summary>
        internal static void ValidateNode(object a, object b, object c) => ((TreeSynchronizer)a).TryLink((PageNavigator)b, (DocumentNode)c);
        internal static bool ContainsItem(object a, object b, object c) => ((TreeSynchronizer)a).TryLink((PageNavigator)b, (DocumentNode)c);
        internal static object GetChildren(object a) => ((TreeSynchronizer)a).GetNonSystemNodes();
        internal static object GetNodeName(object a) => ((NodeCollection)a).Name;
        internal static object GetNodeParent(object a) => ((TreeNode)a).Parent;
        internal static void SetNodeText(object a, object b) => ((TreeNode)a).Text = (string)b;

        // Maps, groups and their axes.
        internal static bool GetSystemFlag(object a) => ((DataRecord)a).System;
        internal static void SetSystemFlag(object a, bool b) => ((DataRecord)a).System = b;
        internal static object GetItemName(object a) => ((DataRecord)a).Name;
        /// <summary>
        /// Same as GetItemName.
        /// </summary>
        internal static object GetName(object a) => ((DataRecord)a).Name;
        internal static void SetName(object a, object b) => ((DataRecord)a).Name = (string)b;
        internal static int GetAddress(object a) => ((DataRecord)a).Address;
        internal static object GetLinkedObject(object a) => ((DataRecord)a).GetFormatCode();
        internal static bool IsSigned(object a) => ((DataFormatAdapter)a).Signed;
        /// <summary>
        /// a must be a MapRecordAdapter; NameEditHandlers passes Document.Kind here.
        /// </summary>
        internal static object GetSource(object a) => ((MapRecordAdapters.MapRecordAdapter)a).ResolveDocument();
        internal static object GetItemList(object a) => ((PageNavigator)a).Page;
        internal static object GetValues(object a) => ((PageNavigator)a).PendingPage;
        internal static int GetSize(object a) => ((Items3.Axis)a).Size;
        /// <summary>
        /// For an Axis, b is an index; for anything else it is an address looked up on a
        /// DocumentNode.
        /// </summary>
        internal static object GetItemAt(object a, int b) => a is Items3.Axis ? (object)((Items3.Axis)a)[b] : ((DocumentNode)a).FindByAddress(b);
        /// <summary>
        /// Invariant culture, so a point is the decimal separator whatever the user's locale; null
        /// or malformed text throws.
        /// </summary>
        internal static double ParseDouble(object a) => double.Parse((string)a, System.Globalization.CultureInfo.InvariantCulture);
        internal static object GetParent(object a) => ((DocumentNode)a).Parent;
        internal static object GetDisplayName(object a) => ((DocumentNode)a).Name;
        internal static object WrapObject(object a) => ((DocumentNode)a).GetKind();
        /// <summary>
        /// Both sides are typed DocumentNode, so an == defined on that type applies; without one,
        /// references are compared.
        /// </summary>
        internal static bool IsEqual(object a, object b) => (DocumentNode)a == (DocumentNode)b;
        internal static bool IsNotEqual(object a, object b) => (DocumentNode)a != (DocumentNode)b;
        internal static void SetCell(object a, int b, int c, double d) => ((MatrixWrapper)a)[b, c] = d;
        internal static void AttachItem(object a, object b, int c) => ((ValueEncoder)a).ResetGridRange((MatrixWrapper)b, c);
        internal static object FindByName(object a, object b) => ((NameMapper)a).ResolveName((string)b);
        internal static object GetEntries(object a) => ((NameMapper)a).Store;
        internal static object GetRecords(object a) => ((AutocompleteStore)a).GetNames();

        // Menus, items and the rename box.
        internal static object GetImages(object a) => ((ImageList)a).Images;
        /// <summary>
        /// An index outside the list throws.
        /// </summary>
        internal static object GetImageAt(object a, int b) => ((ImageList.ImageCollection)a)[b];
        internal static void SetForeColor(object a, Color b) => ((ToolStripItem)a).ForeColor = b;
        internal static void SetBackColor(object a, Color b) => ((ToolStripItem)a).BackColor = b;
        internal static void SetText(object a, object b) => ((ToolStripItem)a).Text = (string)b;
        internal static void AddClickHandler(object a, EventHandler b) => ((ToolStripItem)a).Click += b;
        internal static void AddItem(object a, object b) => ((ToolStripItemCollection)a).Add((ToolStripItem)b);
        internal static void AddToolStripItems(object a, ToolStripItem[] b) => ((ToolStripItemCollection)a).AddRange(b);
        internal static object GetDropDownItems(object a) => ((ToolStripDropDownItem)a).DropDownItems;
        internal static object GetToolStripItems(object a) => ((ToolStrip)a).Items;
        internal static int GetCount(object a) => ((ToolStripItemCollection)a).Count;
        internal static void SetCheckOnClick(object a, bool b) => ((ToolStripMenuItem)a).CheckOnClick = b;
        internal static void SetChecked(object a, bool b) => ((ToolStripMenuItem)a).Checked = b;
        internal static void SetAutoCompleteMode(object a, AutoCompleteMode b) => ((ToolStripComboBox)a).AutoCompleteMode = b;
        internal static void SetAutoCompleteSource(object a, AutoCompleteSource b) => ((ToolStripComboBox)a).AutoCompleteSource = b;
        internal static object GetComboItems(object a) => ((ToolStripComboBox)a).Items;
        /// <summary>
        /// a must be the list from GetComboItems.
        /// </summary>
        internal static void AddComboItems(object a, object[] b) => ((ComboBox.ObjectCollection)a).AddRange(b);
        internal static object GetComboBox(object a) => ((ToolStripComboBox)a).ComboBox;
        /// <summary>
        /// Takes a Control, such as the one from GetComboBox, not the ToolStripComboBox.
        /// </summary>
        internal static void SetWidth(object a, int b) => ((Control)a).Width = b;
        internal static void SetFlatStyle(object a, FlatStyle b) => ((ToolStripComboBox)a).FlatStyle = b;
        internal static void AddSelectedIndexChanged(object a, EventHandler b) => ((ToolStripComboBox)a).SelectedIndexChanged += b;
        internal static void AddKeyUpHandler(object a, KeyEventHandler b) => ((ToolStripControlHost)a).KeyUp += b;
        /// <summary>
        /// Text comes first, caption second.
        /// </summary>
        internal static DialogResult ShowMessage(object a, object b, MessageBoxButtons c, MessageBoxIcon d) => MessageBox.Show((string)a, (string)b, c, d);

        // Text.
        internal static object ConcatThree(object a, object b, object c) => string.Concat(a, b, c);
        internal static object ConcatFour(object a, object b, object c, object d) => string.Concat(a, b, c, d);
        /// <summary>
        /// Same as ConcatThree; string.Concat turns each part to text and skips nulls.
        /// </summary>
        internal static object JoinStrings(object a, object b, object c) => string.Concat(a, b, c);
        /// <summary>
        /// The first argument must be the format string; b and c fill {0} and {1}.
        /// </summary>
        internal static object FormatThree(object a, object b, object c) => string.Format((string)a, b, c);
        internal static object FormatFour(object a, object b, object c, object d) => string.Format((string)a, b, c, d);

        // Colours.
        internal static double GetAbsoluteValue(double a) => Math.Abs(a);
        internal static Color GetLightGray() => Color.LightGray;
        internal static Color GetLightBlue() => Color.LightBlue;
        internal static Color GetLightGreen() => Color.LightGreen;
        internal static Color GetLightGoldenrodYellow() => Color.LightGoldenrodYellow;
        internal static Color GetWhite() => Color.White;
        internal static Color GetMenuBackColor() => Color.Gray;
        /// <summary>
        /// Alpha comes first; each part must be 0 to 255, or it throws.
        /// </summary>
        internal static Color MakeColor(int a, int r, int g, int b) => Color.FromArgb(a, r, g, b);
        internal static Color GetLawnGreen() => Color.LawnGreen;
        internal static Color GetLowRangeColor() => Color.GreenYellow;
        internal static Color GetYellow() => Color.Yellow;
        internal static Color GetOrange() => Color.Orange;
        internal static Color GetIndianRed() => Color.IndianRed;
    }
}
