/*
 * Shows one document group as a Windows Forms tree node and fills it with leaf nodes for the
 * group's maps. The constructor builds the label, tooltip, icon and colour from the document and
 * the owning tree. LoadChildren and CreateChildNode both add MapLeafNode children that share the
 * tree's NodeFilter menu. CreateChildNode also registers a new navigator with the document before
 * the leaf is shown. The small static helpers take object arguments and cast them back to their
 * real types, so a wrong argument type fails with InvalidCastException at the call.
 */
#pragma warning disable

using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Actions;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.MapTree;
using DocumentModel;
using Indexing;
using Lists3;
using Localization2;
using Localization3;
using SollaBex2;
using Text.Rendering;
using TreeViewLeaves;

namespace App.Navigation {
    public class ProjectTreeNode : System.Windows.Forms.TreeNode, Xml.Nodes.FolderNode {
       /// <summary>
       /// Held as object and cast back to DocumentNode wherever it is used; it is set once in the
       /// constructor and never replaced.
       /// </summary>
       readonly object document;

        public DocumentNode Document
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DocumentNode)document;
            }
        }

        /// <summary>
        /// Also held as object; every use casts it to EditableTreeView, the type the constructor
        /// receives.
        /// </summary>
        readonly object treeView;

        /// <summary>
        /// A group of bound maps: its text is the group's name followed by its kind, as the rename
        /// dialog writes it (EditableTreeView.ItemRenameContext), its tooltip the group's caption,
        /// and it takes the tree's hover colour; the group's name is the node's name, by which the tree sorts. The maps after the first are added by
        /// LoadChildren.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProjectTreeNode(DocumentNode document, EditableTreeView treeView)
        {
            this.document = document;
            this.treeView = treeView;
            this.Text = (string)JoinFourParts(GetItemName(document), StringTable.GetFormatName(46084), GetKindLabel(document), StringTable.GetFormatName(46090));
            this.Name = (string)GetItemName(document);
            SetImageIndex(this, 3);
            SetSelectedImageIndex(this, 3);
            SetToolTipText(this, GetToolTip(document));
            SetForeColor(this, GetColor(treeView));
        }

        /// <summary>
        /// Maps the item's kind to a string-table entry: Root and Folder have their own entries,
        /// and every other kind falls to the default entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DescribeKind(object item)
        {
            string text;
            switch (GetItemKind(item))
            {
                case ItemKind.Root:
                    text = StringTable.GetFormatName(44014);
                    break;
                case ItemKind.Folder:
                    text = StringTable.GetFormatName(44020);
                    break;
                default:
                    text = StringTable.GetFormatName(44026);
                    break;
            }
            return text;
        }

        /// <summary>
        /// Builds two lines: the localized name caption, a separator, the item's name and a
        /// newline, then a separator, the kind caption and a closing string. Only a Folder gets the
        /// folder caption; any other kind, Root included, gets the item caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildToolTip(object item)
        {
            string kindText;
            if (GetItemKind(item) == ItemKind.Folder)
            {
                // The settings resource must be a ViewerSettings; otherwise the as-cast yields
                // null and reading Language throws NullReferenceException.
                kindText = (string)GetLocalizedText(GetLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Settings] as ViewerSettings), LookupKey.FolderCaption);
            }
            else
            {
                kindText = (string)GetLocalizedText(GetLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Settings] as ViewerSettings), LookupKey.ItemCaption);
            }
            string[] array = new string[]
            {
                (string)GetLocalizedText(GetLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Settings] as ViewerSettings), LookupKey.NameCaption),
                StringTable.GetFormatName(44044),
                (string)GetItemName(item),
                (string)GetNewLine(),
                StringTable.GetFormatName(44052),
                kindText,
                StringTable.GetFormatName(44058)
            };
            return (string)JoinLines(array);
        }

        /// <summary>
        /// The navigator must be both an IElement for the document and a MapRecordAdapter.
        /// Otherwise a cast in RegisterChild or AttachItem throws after the leaf is built but
        /// before it is added to the tree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MapLeafNode CreateChildNode(PageNavigator navigator)
        {
            MapLeafNode node = new MapLeafNode(navigator, (EditableTreeView)treeView);
            // Adds the navigator to the document's elements first, so the document's count already
            // includes it. Then AttachItem points the navigator back at this document.
            RegisterChild(document, navigator);
            AttachItem(navigator, document);
            SetContextMenu(node, ((EditableTreeView)treeView).NodeFilter);
            AddNode(GetNodes(this), node);
            // Expands the group so the newly added leaf is visible at once.
            ExpandNode(this);
            return node;
        }

        public NodeKind.NodeKind NodeType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A group always reports itself as a group, whatever kind its document reports.
                return NodeKind.NodeKind.Group;
            }
        }

        /// <summary>
        /// Index 0 is skipped. For example, a count of 3 adds leaves for elements 1 and 2, and a
        /// count of 0 or 1 adds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadChildren()
        {
            if (GetChildCount(document) <= 1)
            {
                return;
            }
            for (int index = 1; index < GetChildCount(document); index++)
            {
                // Each element must be a DataRecord. Otherwise the as-cast gives null and
                // GetTarget throws NullReferenceException.
                MapLeafNode node = new MapLeafNode((PageNavigator)GetTarget(GetChildAt(document, index) as DataRecord), (EditableTreeView)treeView);
                SetContextMenu(node, ((EditableTreeView)treeView).NodeFilter);
                AddNode(GetNodes(this), node);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ItemKind GetItemKind(object a) => ((DocumentNode)a).GetKind();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemName(object a) => ((DocumentNode)a).Name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKindLabel(object a)
        {
            return DescribeKind(a);
        }
        /// <summary>
        /// string.Concat treats a null part as empty, so a missing name or kind label shortens the
        /// text instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinFourParts(object a, object b, object c, object d)
        {
            return string.Concat((string)a, (string)b, (string)c, (string)d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChildAt(object a, int b) => ((DocumentNode)a).FindElement(b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTarget(object a) => ((DataRecord)a).GetNavigator();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetContextMenu(object a, object b) => ((System.Windows.Forms.TreeNode)a).ContextMenuStrip = (System.Windows.Forms.ContextMenuStrip)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNodes(object a) => ((System.Windows.Forms.TreeNode)a).Nodes;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddNode(object a, object b) => ((System.Windows.Forms.TreeNodeCollection)a).Add((System.Windows.Forms.TreeNode)b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetImageIndex(object a, int b) => ((System.Windows.Forms.TreeNode)a).ImageIndex = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectedImageIndex(object a, int b) => ((System.Windows.Forms.TreeNode)a).SelectedImageIndex = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetToolTip(object a)
        {
            return BuildToolTip(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolTipText(object a, object b) => ((System.Windows.Forms.TreeNode)a).ToolTipText = (string)b;
        /// <summary>
        /// The tree's hover back colour is applied as this node's fore colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetColor(object a) => ((EditableTreeView)a).GetHoverBackColor();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetForeColor(object a, Color b) => ((System.Windows.Forms.TreeNode)a).ForeColor = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExpandNode(object a) => ((System.Windows.Forms.TreeNode)a).Expand();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguage(object a) => ((ViewerSettings)a).Language;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalizedText(object a, LookupKey b) => ((LanguageInfo)a).GetHintMessage(b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNewLine() => Environment.NewLine;

        /// <summary>
        /// Concatenates the array with no separator added, so line breaks come only from the
        /// NewLine element that BuildToolTip puts in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinLines(object a)
        {
            return string.Concat((string[])a);
        }
#pragma warning restore

        /// <summary>
        /// Returns whether TryAddElement accepted the element; CreateChildNode does not read this
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool RegisterChild(object a, object b) => ((DocumentNode)a).TryAddElement((IElement)b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AttachItem(object a, object b) => ((MapRecordAdapters.MapRecordAdapter)a).AssignDocument((DocumentNode)b);
        /// <summary>
        /// Read again on each pass of LoadChildren's loop, so the loop bound follows the document's
        /// current count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChildCount(object a) => ((DocumentNode)a).GetCount();
    }
}
