/*
 * Static wrappers cast untyped object arguments to document, file and WinForms types and forward a
 * single property or call. Three nested handler classes react when the map tree or its menu
 * changes. MapMenuHandler and ItemBinding both clear the System flag on the map's navigator,
 * reload the children of the map's tree node through the tree view reached from the owner's
 * container, and then call InitializeMenu. The two handlers differ only in where the node
 * collection comes from. MenuStateUpdater copies the signed check state and value ranges onto
 * either the map's navigator or each child of its item value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.MapTree;
using App.Pages;
using Contexts;
using Contexts2;
using DocumentModel;
using DocumentSaving;
using DocumentViewer;
using SollaBex.Mod.Installer;
using FileBuffers;
using Items;
using Lists3;
using Utilities;

namespace MapMenus
{
    public partial class ContextMenuBuilder
    {
        /// <summary>
        /// Each wrapper below uses an unchecked cast, so an argument of the wrong type throws
        /// InvalidCastException instead of yielding a default.
        /// </summary>
        internal static int GetCount2(object adapter) => ((DataFormatAdapter)adapter).NumBytes;

        internal static void SetAddress(object record, int address) => ((DataRecord)record).Address = address;

        internal static object GetValue(object link) => ((ObjectLink)link).GetSource();

        internal static double Interpolate(object first, object second, object third)
        {
            // Passes the three arguments unchanged to PageNavigator.ComputeStandardDeviation;
            // nothing is computed here.
            return PageNavigator.ComputeStandardDeviation(first, second, third);
        }

        /// <summary>
        /// The result is whatever TryAddElement returns for the node, so this call is not a
        /// read-only lookup.
        /// </summary>
        internal static bool ContainsItem(object node, object element) => ((DocumentNode)node).TryAddElement((IElement)element);

        internal static int GetLength(object file) => ((BufferedFile)file).GetSize();

        internal static void SetTopMost(object form, bool topMost) => ((Form)form).TopMost = topMost;

        internal static bool IsVisible(object control) => ((Control)control).Visible;

        internal static void ShowControl(object control) => ((Control)control).Show();

        internal static Point GetCursorPosition()
        {
            // Cursor.Position is in screen coordinates, as are the locations SetFormLocation and
            // ShowDropDown take.
            return Cursor.Position;
        }

        internal static void SetFormLocation(object form, Point location) => ((Form)form).Location = location;

        /// <summary>
        /// WinForms returns false when the control cannot take focus, for example when it is hidden
        /// or disabled.
        /// </summary>
        internal static bool FocusControl(object control) => ((Control)control).Focus();

        internal static Point GetFormLocation(object form) => ((Form)form).Location;

        internal static void ShowDropDown(object dropDown, Point location) => ((ToolStripDropDown)dropDown).Show(location);

        internal static void SetRenderMode(object toolStrip, ToolStripRenderMode mode) => ((ToolStrip)toolStrip).RenderMode = mode;

        /// <summary>
        /// In WinForms, assigning a renderer switches RenderMode to Custom, and a later
        /// SetRenderMode call replaces that renderer, so the order of these two calls matters.
        /// </summary>
        internal static void SetRenderer(object toolStrip, object renderer) => ((ToolStrip)toolStrip).Renderer = (ToolStripRenderer)renderer;

        internal static void SetContextMenuStrip(object control, object menu) => ((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;

        internal static void HideControl(object control) => ((Control)control).Hide();

        /// <summary>Reloads the child nodes of a map's tree node and rebuilds its menu.</summary>
        private sealed class MapMenuHandler
        {
            /// <summary>
            /// Both fields must be set before the handler is attached, because OnTreeExpanded
            /// dereferences them without checks.
            /// </summary>
            public ContextMenuBuilder owner;
            public TreeNodeInfo map;

            public void OnTreeExpanded(object s, EventArgs e)
            {
                SetEnabled(map.Kind, false);
                // The tree view is reached through the presenter's model, its Maps editor and
                // GetModel, and the children are loaded from that editor's Controlled collection.
                AddNode(GetNodes(GetMaps(GetRootItem(owner.container))), map.Node, GetControlledItem(GetMaps(GetRootItem(owner.container))));
                // InitializeMenu runs only after the children have been loaded.
                owner.InitializeMenu(map);
            }

            internal static void SetEnabled(object record, bool value) => ((DataRecord)record).System = value;

            internal static object GetRootItem(object presenter) => ((DocumentPresenter)presenter).Model;

            internal static object GetMaps(object node) => ((MapDocumentNode)node).Maps;

            internal static object GetNodes(object editor) => ((PageEditor)editor).GetModel();

            internal static object GetControlledItem(object editor) => ((PageEditor)editor).Controlled;

            internal static void AddNode(object treeView, object node, object nodes) => ((EditableTreeView)treeView).LoadChildNodes((TreeNode)node, (NodeCollection)nodes);
        }

        /// <summary>Reloads a map's tree node from a given node collection and rebuilds its menu.</summary>
        private sealed class ItemBinding
        {
            public MapMenuHandler expander;
            /// <summary>
            /// This is the node collection loaded under the map's node, used in place of the
            /// editor's Controlled collection that MapMenuHandler loads.
            /// </summary>
            public NodeCollection updateAction;

            public void OnTreeUpdated(object sender, EventArgs args)
            {
                SetEnabled(expander.map.Kind, false);
                AddNode(GetNodes(GetMaps(GetRootItem(expander.owner.container))), expander.map.Node, updateAction);
                expander.owner.InitializeMenu(expander.map);
            }

            internal static void SetEnabled(object record, bool value) => ((DataRecord)record).System = value;

            internal static object GetRootItem(object presenter) => ((DocumentPresenter)presenter).Model;

            internal static object GetMaps(object node) => ((MapDocumentNode)node).Maps;

            internal static object GetNodes(object editor) => ((PageEditor)editor).GetModel();

            internal static void AddNode(object treeView, object node, object nodes) => ((EditableTreeView)treeView).LoadChildNodes((TreeNode)node, (NodeCollection)nodes);
        }

        /// <summary>Applies the menu state to the selected item or to each of its children.</summary>
        private sealed partial class MenuStateUpdater
        {
            public ToolStripMenuItem menuSigned;
            public ContextMenuBuilder Owner;
            public TreeNodeInfo map;

            public void OnMenuStateChanged(object sender, EventArgs args)
            {
                // When IsNotEqual reports the item value as equal to null, the navigator is
                // updated as a single item; otherwise each child of the item value is updated.
                if (!IsNotEqual(GetItemValue(map.Kind), null))
                {
                    SetSigned(GetScale(map.Kind), IsChecked(menuSigned));
                    PageNavigator navigator = map.Kind;
                    // Amount and limit are read back from the scale after the signed flag is set
                    // and then written to the navigator.
                    WriteAmount(navigator, ReadAmount(GetScale(navigator)));
                    WriteLimit(navigator, ReadLimit(GetScale(navigator)));
                    return;
                }

                // CountChildren and GetItemValue are re-evaluated on every pass, so the loop bound
                // follows any change in the number of children.
                for (int index = 0; index < CountChildren(GetItemValue(map.Kind)); index++)
                {
                    object child = GetChild(GetItemValue(map.Kind), index);
                    SetSigned(GetScale(child as DataRecord), IsChecked(menuSigned));
                    IElement element = (IElement)child;
                    // Every child gets the signed flag, but only DocumentBinder and PageNavigator
                    // children have amount and limit rewritten; any other element keeps its old
                    // range.
                    if (element is DocumentBinder)
                    {
                        WriteAmount(element, ReadAmount(GetScale(element)));
                        WriteLimit(element, ReadLimit(GetScale(element)));
                    }
                    else if (element is PageNavigator)
                    {
                        WriteAmount(element, ReadAmount(GetScale(element)));
                        WriteLimit(element, ReadLimit(GetScale(element)));
                    }
                }
            }

            public void OnRefresh(object sender, EventArgs args)
            {
                double minimum;
                double maximum;
                if (!IsNotEqual(GetItemValue(map.Kind), null))
                {
                    // GetMinMax measures the navigator against the controlled item of the
                    // container's storage target; the maximum becomes the limit and the minimum
                    // becomes the amount.
                    ObjectExtensions.GetMinMax(map.Kind, GetControlledItem(GetStorage(GetTarget(Owner.container))), out minimum, out maximum);
                    WriteLimit(map.Kind, maximum);
                    WriteAmount(map.Kind, minimum);
                    return;
                }

                for (int index = 0; index < CountChildren(GetItemValue(map.Kind)); index++)
                {
                    object child = GetChild(GetItemValue(map.Kind), index);
                    // For children, the range is computed from the child's label rather than from
                    // the child itself.
                    ObjectExtensions.GetMinMax(GetLabel(child as DataRecord), GetControlledItem(GetStorage(GetTarget(Owner.container))), out minimum, out maximum);
                    if (child is DocumentBinder)
                    {
                        WriteLimit(child as DocumentBinder, maximum);
                        WriteAmount(child as DocumentBinder, minimum);
                    }
                    else
                    {
                        // Any child that is not a DocumentBinder is written to as a PageNavigator.
                        WriteLimit(child as PageNavigator, maximum);
                        WriteAmount(child as PageNavigator, minimum);
                    }
                }
            }
        }
    }
}
