/*
 * Builds the tree view's four context menus and image list, wiring each clickable item's handler
 * while layout stays suspended.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.MapTree
{
    public partial class EditableTreeView : TreeView
    {
        private void InitializeComponent()
        {
            imageCache = new Container();
            var resources = new ComponentResourceManager(typeof(EditableTreeView));
            Context = new ContextMenuStrip(imageCache);
            lastDropTarget = new ToolStripMenuItem();
            dropHighlightNode = new ToolStripMenuItem();
            menuOwner = new ToolStripSeparator();
            Filter = new ContextMenuStrip(imageCache);
            scrollTimer = new ToolStripMenuItem();
            nodeTagCache = new ToolStripSeparator();
            searchBuffer = new ToolStripMenuItem();
            searchTimer = new ToolStripMenuItem();
            ExpandOnDrag = new ContextMenuStrip(imageCache);
            clipboardNodes = new ToolStripMenuItem();
            undoStack = new ToolStripSeparator();
            redoStack = new ToolStripMenuItem();
            treeVersion = new ToolStripMenuItem();
            loadingFlag = new ToolStripMenuItem();
            NodeFilter = new ContextMenuStrip(imageCache);
            dragSourceData = new ToolStripMenuItem();
            pendingDropCount = new ToolStripSeparator();
            iconList = new ToolStripMenuItem();
            dropLineTimer = new ToolStripMenuItem();
            cursorCache = new ToolStripMenuItem();
            initialNode = new ImageList(imageCache);
            ContextMenuHandler = new global::Docking.Items.CheckableMenuItem();
            DataBindingSource = new global::Docking.Items.CheckableMenuItem();
            ColumnWidths = new global::Docking.Items.CheckableMenuItem();
            SuspendControlLayout(Context);
            SuspendControlLayout(Filter);
            SuspendControlLayout(ExpandOnDrag);
            SuspendControlLayout(NodeFilter);
            SuspendNodeLayout(this);
            // 
            // Context
            // 
            AddToolItems(GetToolItems(Context), new ToolStripItem[] {
            lastDropTarget,
            dropHighlightNode,
            menuOwner,
            ContextMenuHandler,
            DataBindingSource});
            SetControlName(Context, Localization3.StringTable.GetFormatName(44394));
            SetControlSize(Context, new Size(188, 98));
            // 
            // lastDropTarget
            // 
            SetToolItemName(lastDropTarget, Localization3.StringTable.GetFormatName(44422));
            SetToolItemSize(lastDropTarget, new Size(187, 22));
            SetToolItemText(lastDropTarget, Localization3.StringTable.GetFormatName(44460));
            AddClickHandler(lastDropTarget, new EventHandler(OnDisposeRequested));
            // 
            // dropHighlightNode
            // 
            SetToolItemName(dropHighlightNode, Localization3.StringTable.GetFormatName(44484));
            SetToolItemSize(dropHighlightNode, new Size(187, 22));
            SetToolItemText(dropHighlightNode, Localization3.StringTable.GetFormatName(44516));
            AddClickHandler(dropHighlightNode, new EventHandler(OnNodeLoad));
            // 
            // menuOwner
            // 
            SetToolItemName(menuOwner, Localization3.StringTable.GetFormatName(44534));
            SetToolItemSize(menuOwner, new Size(184, 6));
            // 
            // Filter
            // 
            AddToolItems(GetToolItems(Filter), new ToolStripItem[] {
            scrollTimer,
            nodeTagCache,
            searchBuffer,
            searchTimer});
            SetControlName(Filter, Localization3.StringTable.GetFormatName(44562));
            SetControlSize(Filter, new Size(180, 76));
            // 
            // scrollTimer
            // 
            SetToolItemName(scrollTimer, Localization3.StringTable.GetFormatName(44586));
            SetShortcutKeys(scrollTimer, System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control);
            SetToolItemSize(scrollTimer, new Size(179, 22));
            SetToolItemText(scrollTimer, Localization3.StringTable.GetFormatName(44622));
            AddClickHandler(scrollTimer, new EventHandler(OnNodeEdit));
            // 
            // nodeTagCache
            // 
            SetToolItemName(nodeTagCache, Localization3.StringTable.GetFormatName(44640));
            SetToolItemSize(nodeTagCache, new Size(176, 6));
            // 
            // searchBuffer
            // 
            SetToolItemName(searchBuffer, Localization3.StringTable.GetFormatName(44672));
            SetToolItemSize(searchBuffer, new Size(179, 22));
            SetToolItemText(searchBuffer, Localization3.StringTable.GetFormatName(44708));
            AddClickHandler(searchBuffer, new EventHandler(RefreshMenuState));
            // 
            // searchTimer
            // 
            SetToolItemName(searchTimer, Localization3.StringTable.GetFormatName(44738));
            SetShortcutKeys(searchTimer, System.Windows.Forms.Keys.Delete);
            SetToolItemSize(searchTimer, new Size(179, 22));
            SetToolItemText(searchTimer, Localization3.StringTable.GetFormatName(44774));
            AddClickHandler(searchTimer, new EventHandler(ConfirmDeleteNode));
            // 
            // ExpandOnDrag
            // 
            AddToolItems(GetToolItems(ExpandOnDrag), new ToolStripItem[] {
            clipboardNodes,
            undoStack,
            redoStack,
            treeVersion,
            loadingFlag});
            SetControlName(ExpandOnDrag, Localization3.StringTable.GetFormatName(44804));
            SetControlSize(ExpandOnDrag, new Size(157, 98));
            // 
            // clipboardNodes
            // 
            SetToolItemName(clipboardNodes, Localization3.StringTable.GetFormatName(44842));
            SetToolItemSize(clipboardNodes, new Size(156, 22));
            SetToolItemText(clipboardNodes, Localization3.StringTable.GetFormatName(44876));
            AddClickHandler(clipboardNodes, new EventHandler(OnBeforeSelect));
            // 
            // undoStack
            // 
            SetToolItemName(undoStack, Localization3.StringTable.GetFormatName(44894));
            SetToolItemSize(undoStack, new Size(153, 6));
            // 
            // redoStack
            // 
            SetToolItemName(redoStack, Localization3.StringTable.GetFormatName(44924));
            SetToolItemSize(redoStack, new Size(156, 22));
            SetToolItemText(redoStack, Localization3.StringTable.GetFormatName(44954));
            AddClickHandler(redoStack, new EventHandler(HandleAddClick));
            // 
            // treeVersion
            // 
            SetToolItemName(treeVersion, Localization3.StringTable.GetFormatName(44978));
            SetToolItemSize(treeVersion, new Size(156, 22));
            SetToolItemText(treeVersion, Localization3.StringTable.GetFormatName(45008));
            AddClickHandler(treeVersion, new EventHandler(HandleNodeLoad));
            // 
            // loadingFlag
            // 
            SetToolItemName(loadingFlag, Localization3.StringTable.GetFormatName(45032));
            SetToolItemSize(loadingFlag, new Size(156, 22));
            SetToolItemText(loadingFlag, Localization3.StringTable.GetFormatName(45066));
            AddClickHandler(loadingFlag, new EventHandler(HandleDeleteClick));
            // 
            // NodeFilter
            // 
            AddToolItems(GetToolItems(NodeFilter), new ToolStripItem[] {
            ColumnWidths,
            dragSourceData,
            pendingDropCount,
            iconList,
            dropLineTimer,
            cursorCache});
            SetControlName(NodeFilter, Localization3.StringTable.GetFormatName(45094));
            SetControlSize(NodeFilter, new Size(202, 120));
            // 
            // dragSourceData
            // 
            SetToolItemName(dragSourceData, Localization3.StringTable.GetFormatName(45112));
            SetToolItemSize(dragSourceData, new Size(201, 22));
            SetToolItemText(dragSourceData, Localization3.StringTable.GetFormatName(45144));
            AddClickHandler(dragSourceData, new EventHandler(OnSelectionChanged));
            // 
            // pendingDropCount
            // 
            SetToolItemName(pendingDropCount, Localization3.StringTable.GetFormatName(45180));
            SetToolItemSize(pendingDropCount, new Size(198, 6));
            // 
            // iconList
            // 
            SetToolItemName(iconList, Localization3.StringTable.GetFormatName(45206));
            SetToolItemSize(iconList, new Size(201, 22));
            SetToolItemText(iconList, Localization3.StringTable.GetFormatName(45232));
            AddClickHandler(iconList, new EventHandler(HandleRefresh));
            // 
            // dropLineTimer
            // 
            SetToolItemName(dropLineTimer, Localization3.StringTable.GetFormatName(45252));
            SetToolItemSize(dropLineTimer, new Size(201, 22));
            SetToolItemText(dropLineTimer, Localization3.StringTable.GetFormatName(45284));
            AddClickHandler(dropLineTimer, new EventHandler(HandleEditClick));
            // 
            // cursorCache
            // 
            SetToolItemName(cursorCache, Localization3.StringTable.GetFormatName(45332));
            SetToolItemSize(cursorCache, new Size(201, 22));
            SetToolItemText(cursorCache, Localization3.StringTable.GetFormatName(45362));
            AddClickHandler(cursorCache, new EventHandler(HandleNodeRemove));
            // 
            // initialNode
            // 
            SetImageStream(initialNode, (ImageListStreamer)GetResourceObject(resources, Localization3.StringTable.GetFormatName(45386)));
            SetImageListTransparentColor(initialNode, GetTransparentColor());
            SetImageKeyName(GetImageListImages(initialNode), 0, Localization3.StringTable.GetFormatName(45422));
            SetImageKeyName(GetImageListImages(initialNode), 1, Localization3.StringTable.GetFormatName(45446));
            SetImageKeyName(GetImageListImages(initialNode), 2, Localization3.StringTable.GetFormatName(45468));
            SetImageKeyName(GetImageListImages(initialNode), 3, Localization3.StringTable.GetFormatName(45490));
            SetImageKeyName(GetImageListImages(initialNode), 4, Localization3.StringTable.GetFormatName(45516));
            // 
            // ContextMenuHandler
            // 
            SetToolItemName(ContextMenuHandler, Localization3.StringTable.GetFormatName(45538));
            SetToolItemSize(ContextMenuHandler, new Size(187, 22));
            SetToolItemText(ContextMenuHandler, Localization3.StringTable.GetFormatName(45576));
            // 
            // DataBindingSource
            // 
            SetToolItemName(DataBindingSource, Localization3.StringTable.GetFormatName(45622));
            SetToolItemSize(DataBindingSource, new Size(187, 22));
            SetToolItemText(DataBindingSource, Localization3.StringTable.GetFormatName(45660));
            // 
            // ColumnWidths
            // 
            SetToolItemName(ColumnWidths, Localization3.StringTable.GetFormatName(45702));
            SetToolItemSize(ColumnWidths, new Size(201, 22));
            SetToolItemText(ColumnWidths, Localization3.StringTable.GetFormatName(45726));
            // 
            // EditableTreeView
            // 
            SetBackColor(this, MakeColor(64, 64, 64));
            SetForeColor(this, MakeColor(224, 224, 224));
            SetHideSelection(this, false);
            SetLineColor(this, GetBlackColor());
            SetShowNodeToolTips(this, true);
            ResumeControlLayout(Context, false);
            ResumeControlLayout(Filter, false);
            ResumeControlLayout(ExpandOnDrag, false);
            ResumeControlLayout(NodeFilter, false);
            ResumeControlLayoutWithFlag(this, false);
        }
    }
}
