/*
 * Context-menu handlers that act on a map tree node. One widens and clamps a value range, one
 * hands a map to the builder's exporter, and one moves a group, optionally carrying matching
 * series items with it. Each handler reaches the document model through its Owner's container
 * presenter. Its Owner and node fields must be set before the event fires, because apart from the
 * exporter they are used without null checks. The small static helpers cast untyped objects to
 * concrete document types, so a wrong type throws InvalidCastException.
 */
namespace MapMenus {
    using System;
    using System.Windows.Forms;
    using App.Graphing.Addressing;
    using App.Graphing.Data;
    using App.Graphing.Formatting;
    using App.Pages;
    using Attachments;
    using CarReports;
    using Contexts;
    using DocumentModel;
    using DocumentSaving;
    using DocumentViewer;
    using SollaBex.Mod.Installer;
    using FileBuffers;
    using MapRecordAdapters;
    using Exporting;
    using Items;
    using Localization3;
    using ProjectData;
    using Utilities;
    using VehicleDiagnostics;
    public partial class ContextMenuBuilder {
        private sealed partial class MenuStateUpdater {
            /// <summary>
            /// Takes the observed min/max of the map, or of each child of its resolved document,
            /// and widens it to twice its span around the same midpoint. It then clamps the result
            /// to the format's Minimum and Maximum. Example: an observed 10..30 has span 20 and
            /// becomes 0..40; with a format Minimum of 5, the low value written is 5.
            /// </summary>
            public void OnValueSearch(object sender, EventArgs args) {
                int index;
                double low, high, span;
                // A null resolved document means a single map. Its range is written straight to
                // map.Kind and the method returns without touching any children.
                if (!IsNotEqual(GetItemValue(map.Kind), null)) {
                    ObjectExtensions.GetMinMax(map.Kind, GetControlledItem(GetStorage(GetTarget(Owner.container))), out low, out high);
                    span = high - low;
                    low -= span / 2d;
                    high += span / 2d;
                    // Clamping comes after widening, so the written range stays inside the format
                    // bounds. If the observed values already lie outside them, the bounds still
                    // win.
                    if (low < ReadAmount(GetScale(map.Kind))) {
                        low = ReadAmount(GetScale(map.Kind));
                    }
                    if (high > ReadLimit(GetScale(map.Kind))) {
                        high = ReadLimit(GetScale(map.Kind));
                    }
                    WriteAmount(map.Kind, low);
                    WriteLimit(map.Kind, high);
                    return;
                }
                // Each child gets its own observed range and its own format bounds. The child
                // count is re-read on every pass of the loop.
                for (index = 0; index < CountChildren(GetItemValue(map.Kind)); index++) {
                    object item = GetChild(GetItemValue(map.Kind), index);
                    ObjectExtensions.GetMinMax(GetLabel(item as DataRecord), GetControlledItem(GetStorage(GetTarget(Owner.container))), out low, out high);
                    span = high - low;
                    low -= span / 2d;
                    high += span / 2d;
                    if (low < ReadAmount(GetScale(item as DataRecord))) {
                        low = ReadAmount(GetScale(item as DataRecord));
                    }
                    if (high > ReadLimit(GetScale(item as DataRecord))) {
                        high = ReadLimit(GetScale(item as DataRecord));
                    }
                    // On this path the limit is written before the amount, the reverse of the
                    // single-map path above.
                    if (item is DocumentBinder) {
                        WriteLimit(item as DocumentBinder, high);
                        WriteAmount(item as DocumentBinder, low);
                    } else {
                        WriteLimit(item as PageNavigator, high);
                        WriteAmount(item as PageNavigator, low);
                    }
                }
            }
            internal static object GetItemValue(object a) => ((MapRecordAdapter)a).ResolveDocument();
            /// <summary>
            /// Both operands are typed as DocumentNode, so the comparison is made on DocumentNode
            /// values. With b null, this tests whether a resolved to anything.
            /// </summary>
            internal static bool IsNotEqual(object a, object b) {
                return (DocumentNode)a != (DocumentNode)b;
            }
            internal static bool IsChecked(object a) => ((ToolStripMenuItem)a).Checked;
            internal static object GetChild(object a, int b) => ((DocumentNode)a).FindElement(b);
            internal static object GetScale(object a) => ((DataRecord)a).GetFormatCode();
            internal static void SetSigned(object a, bool b) => ((DataFormatAdapter)a).Signed = b;
            internal static double ReadAmount(object a) => ((DataFormatAdapter)a).Minimum;
            internal static void WriteAmount(object a, double b) => ((MapRecordAdapter)a).SetScale(b);
            internal static double ReadLimit(object a) => ((DataFormatAdapter)a).Maximum;
            internal static void WriteLimit(object a, double b) => ((MapRecordAdapter)a).SetOffset(b);
            internal static int CountChildren(object a) => ((DocumentNode)a).GetCount();
            internal static object GetLabel(object a) => ((DataRecord)a).GetNavigator();
            internal static object GetTarget(object a) => ((DocumentPresenter)a).Model;
            internal static object GetStorage(object a) => ((MapDocumentNode)a).Storage;
            internal static object GetControlledItem(object a) => ((AttachableBehavior)a).Controlled;
        }
        /// <summary>
        /// Passes the selected map, together with its project view and buffered file, to the
        /// builder's exporter.
        /// </summary>
        private sealed class SerializeHandler {
            public ContextMenuBuilder Owner;
            public TreeNodeInfo map;
            public void OnSerialize(object sender, EventArgs args) {
                // With no exporter set, the menu action does nothing.
                if (Owner.exporter == null) {
                    return;
                }
                // The page is map.Kind, the project view comes from the model's ECU session, and
                // the buffered file comes from the storage's left attachment. Each is cast to the
                // type Serialize expects.
                SerializeItem(Owner.exporter, map.Kind, GetSerializedItem(GetOwnerStorage(GetTargetItems(Owner.container))), GetSerializer(GetItemSource(GetItemStorage(GetTargetItems(Owner.container)))));
            }
            internal static object GetTargetItems(object a) => ((DocumentPresenter)a).Model;
            internal static object GetOwnerStorage(object a) => ((MapDocumentNode)a).GetEcuSession();
            internal static object GetSerializedItem(object a) => ((EcuSession)a).Controlled;
            internal static object GetItemStorage(object a) => ((MapDocumentNode)a).Storage;
            internal static object GetItemSource(object a) => ((AttachableBehavior)a).GetLeftAttachment();
            internal static object GetSerializer(object a) => ((CarReportController)a).Controlled;
            internal static void SerializeItem(object a, object b, object c, object d) => ((IExporter)a).Serialize((PageNavigator)b, (ProjectView)c, (BufferedFile)d);
        }
        /// <summary>
        /// Carries the owning builder and the tree node being acted on, for use by Forwarders.
        /// </summary>
        private sealed class FlagProvider {
            public ContextMenuBuilder Owner;
            public TreeNodeInfo document;
        }
        private sealed partial class Forwarders {
            public FlagProvider Flags;
            public DocumentNode groupToMove;
            /// <summary>
            /// Moves groupToMove into its parent collection and, if the owner reports related
            /// series, offers to bring those items along. The selection is refreshed and cleared at
            /// the end.
            /// </summary>
            public void OnMoveGroup(object sender, EventArgs args) {
                object parent = GetParent(groupToMove);
                // A group with no parent falls back to the maps editor's controlled node as its
                // destination. That node must be a NodeCollection, or the cast below throws.
                if (parent == null) {
                    parent = GetControlledNode(GetMaps(GetSelection(Flags.Owner.container)));
                }
                NodeCollection target = (NodeCollection)parent;
                // The document's System flag is cleared before the tree action. Each moved series
                // item has the same flag cleared in the loop below.
                SetSystemFlag(Flags.document.Kind, false);
                InvokeTreeAction(GetNodeId(GetMaps(GetSelection(Flags.Owner.container))), Flags.document.Node, target, groupToMove);
                PageNavigator[] series;
                // The user is asked only when the owner finds related series. The message puts the
                // series count between two table strings, so three items show "3".
                if (Flags.Owner.TryGetSeries(Flags.document, out series)) {
                    string prefix = StringTable.GetFormatName(30276);
                    int count = series.Length;
                    if (ShowMessage(JoinStrings(prefix, count.ToString(), StringTable.GetFormatName(30300)), StringTable.GetFormatName(30446), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                        PageNavigator[] items = series;
                        for (int index = 0; index < items.Length; index++) {
                            PageNavigator item = items[index];
                            // Items already present at their address in the group are skipped, so
                            // repeating the move does not add them twice. Skipped items keep their
                            // own flag and name.
                            if (GetItemAt(groupToMove, GetAddress(item)) == null) {
                                ValidateNode(GetControlledNode(GetMaps(GetSelection(Flags.Owner.container))), item, groupToMove);
                                SetSystemFlag(item, false);
                                // Each moved item is renamed to the document's name.
                                SetName(item, GetName(Flags.document.Kind));
                            }
                        }
                        // Runs once after the loop, and only when the user answered Yes.
                        AttachValidator(GetNodeId(GetMaps(GetSelection(Flags.Owner.container))), GetControlledNode(GetMaps(GetSelection(Flags.Owner.container))));
                    }
                }
                // Refreshing and clearing the selection happen on every path, including a No
                // answer or no series at all.
                RefreshSource(GetSelectionText(Flags.Owner.container));
                ClearSelection(Flags.Owner.container);
            }
            internal static object GetParent(object a) => ((DocumentNode)a).Parent;
            internal static object GetSelection(object a) => ((DocumentPresenter)a).Model;
            internal static object GetMaps(object a) => ((MapDocumentNode)a).Maps;
            internal static object GetControlledNode(object a) => ((PageEditor)a).Controlled;
            internal static void SetSystemFlag(object a, bool b) => ((DataRecord)a).System = b;
            internal static object GetNodeId(object a) => ((PageEditor)a).GetModel();
        }
    }
}
