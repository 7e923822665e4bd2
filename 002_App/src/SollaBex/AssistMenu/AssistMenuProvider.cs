/*
 * Builds a context-menu entry for a map that toggles its data format's signedness. For maps that
 * are MapDataProvider instances, it also narrows or widens the provider's Minimum and Maximum.
 * Each click runs as one action through the presenter's ProjectSession history, and when the map's
 * parent is a BoundItem the change goes to every linked map in that group. Narrowing and widening
 * use the actual minimum and maximum of the map's cells, read from the first DumpBuffer in the
 * presenter's document.
 */
using Addressing;
using App.Dumps;
using App.Maps;
using BinaryDataReading;
using Children;
using Docking.Hotkeys;
using Docking.Items;
using DocumentViewer;
using MenuHotkeys;
using Elements2;
using Localization3;
using Matrices;
using MapHotkeyHandlers;
using Nodes;
using SollaBex.Core.Metadata;
using SollaBex.Menus;
using SollaBex.Properties;
using ProjectWorkspace;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SollaBex.AssistMenu
{
    public class AssistMenuProvider : IExtension, IAsyncGroupProvider<ParameterMenu>
    {
        /// <summary>
        /// Forwards to CreateMenuItems, so both paths produce the same menu entry.
        /// </summary>
        IEnumerable<ToolStripItem> IExtension.GetMenuItems(MapEntity map) => CreateMenuItems(map);

        // Fields

        private readonly object presenter;

        // Constructors

        public AssistMenuProvider(DocumentPresenter presenter)
        {
            // The presenter is stored as object and cast back to DocumentPresenter wherever it is
            // used; those casts hold because this constructor accepts only a DocumentPresenter.
            this.presenter = presenter;
        }

        // Methods

        public IEnumerable<ToolStripItem> CreateMenuItems(MapEntity map)
        {
            // This is an iterator, so no items are built until the caller enumerates the result;
            // it yields exactly one parent item.
            CheckableMenuItem parentItem = new CheckableMenuItem
            {
                ForeColor = Color.Thistle,
                Text = StringTable.GetFormatName(38714),
                Image = Resources.AssistSettings
            };
            CheckableMenuItem toggleItem = new CheckableMenuItem
            {
                Text = "Signed",
                Checked = ((DataFormat)map.GetFormat()).Signed,
                ForeColor = Color.LightGray
            };
            // Signed is read again at click time rather than taken from the Checked value captured
            // when the menu was built, so each click flips whatever the format holds at that
            // moment.
            toggleItem.Click += delegate (object _, EventArgs __)
            {
                SetSigned(map, !((DataFormat)map.GetFormat()).Signed);
            };
            parentItem.DropDownItems.Add(toggleItem);
            // The decimal-place items are added only for MapDataProvider maps, since only those
            // have the Minimum and Maximum these actions change.
            MapDataProvider dataFormat = map as MapDataProvider;
            if (dataFormat != null)
            {
                CheckableMenuItem largerItem = new CheckableMenuItem
                {
                    Text = "Add Decimal Place",
                    ForeColor = Color.LightGray
                };
                largerItem.Click += delegate (object _, EventArgs __)
                {
                    AdjustToLargerFormat(map);
                };
                CheckableMenuItem smallerItem = new CheckableMenuItem
                {
                    Text = "Remove Decimal Place",
                    ForeColor = Color.LightGray
                };
                smallerItem.Click += delegate (object _, EventArgs __)
                {
                    AdjustToSmallerFormat(map);
                };
                parentItem.DropDownItems.AddRange(new ToolStripItem[] { largerItem, smallerItem });
            }
            yield return parentItem;
        }

        private void AdjustToSmallerFormat(MapEntity map)
        {
            ((ProjectSession)((DocumentPresenter)presenter).History).ExecuteAction(delegate
            {
                BoundItem group = map.Parent as BoundItem;
                if (group == null)
                {
                    ApplySmallerFormat(map);
                }
                else
                {
                    // Cast throws if any child of the group is not a DocumentLink, and each linked
                    // entity must be a MapDataProvider for the cast in ApplySmallerFormat; all of
                    // them change within the one history action.
                    group.Cast<DocumentLink>().ToList().ForEach(link => ApplySmallerFormat((MapEntity)link.GetEntity()));
                }
            }, string.Format("AdjustDataTypeToSmallerFormat '{0}'", map.Name), false, false);
        }

        private void ApplySmallerFormat(MapEntity map)
        {
            Tuple<double, double> tuple = GetFormatRange(map);
            double num = tuple.Item2 - tuple.Item1;
            MapDataProvider mda = (MapDataProvider)map;
            // This widens the bounds by half the data span on each side, clamped to the format's
            // limits. For example, data 10..30 gives a span of 20, so bounds of 10..30 become
            // 0..40; with format limits 0..255 they stay 0..40.
            double m = mda.Minimum - num / 2.0;
            double m2 = mda.Maximum + num / 2.0;
            mda.Minimum = (m > ((DataFormat)map.GetFormat()).Minimum) ? m : ((DataFormat)map.GetFormat()).Minimum;
            mda.Maximum = (m2 < ((DataFormat)map.GetFormat()).Maximum) ? m2 : ((DataFormat)map.GetFormat()).Maximum;
        }

        private void AdjustToLargerFormat(MapEntity map)
        {
            ((ProjectSession)((DocumentPresenter)presenter).History).ExecuteAction(delegate
            {
                BoundItem group = map.Parent as BoundItem;
                if (group == null)
                {
                    ApplyLargerFormat(map);
                }
                else
                {
                    group.Cast<DocumentLink>().ToList().ForEach(link => ApplyLargerFormat((MapEntity)link.GetEntity()));
                }
            }, string.Format("AdjustDataTypeToLargerFormat '{0}'", map.Name), false, false);
        }

        private void ApplyLargerFormat(MapEntity map)
        {
            Tuple<double, double> tuple = GetFormatRange(map);
            MapDataProvider mda = (MapDataProvider)map;
            // The bounds are set to exactly the data's minimum and maximum, so repeated clicks
            // give the same result while the data is unchanged.
            mda.Minimum = tuple.Item1;
            mda.Maximum = tuple.Item2;
        }

        private Tuple<double, double> GetFormatRange(MapEntity map)
        {
            // First throws if the document holds no DumpBuffer.
            DumpBuffer dumpBuffer = ((DocumentPresenter)presenter).Model.Controlled.Document.OfType<DumpBuffer>().First();
            EntityContext entityContext = new EntityContext(dumpBuffer);
            DataFormatSequence sequence = entityContext.CreateSourceView(map.GetFormat());
            // The cursor starts at the map's address and spans the Y-axis size, then the X-axis
            // size; its minimum and maximum form the returned pair.
            DenseMatrix matrix = sequence.CreateCursor(map.Address, map.GetYAxis().GetSize(), map.GetXAxis().GetSize());
            return new Tuple<double, double>(matrix.GetMinimum(), matrix.GetMaximum());
        }

        private void SetSigned(MapEntity map, bool val)
        {
            ((ProjectSession)((DocumentPresenter)presenter).History).ExecuteAction(delegate
            {
                // Follows the same grouping rule as the decimal-place actions, but the undo text
                // names the parent node rather than the map.
                BoundItem group = map.Parent as BoundItem;
                if (group == null)
                {
                    ApplySigned(map, val);
                }
                else
                {
                    foreach (DocumentLink link in group.Cast<DocumentLink>())
                    {
                        ApplySigned((MapEntity)link.GetEntity(), val);
                    }
                }
            }, string.Format("SetSigned '{0}'", map.GetParentNode()), false, false);
        }

        private void ApplySigned(MapEntity map, bool val)
        {
            ((DataFormat)map.GetFormat()).Signed = val;
            MapDataProvider mda = map as MapDataProvider;
            if (mda == null)
            {
                return;
            }
            // These limits are read after Signed is set, so the provider takes the format's limits
            // under the new setting; maps that are not providers only get the flag.
            mda.Minimum = ((DataFormat)map.GetFormat()).Minimum;
            mda.Maximum = ((DataFormat)map.GetFormat()).Maximum;
        }

        /// <summary>
        /// Registers no hotkeys, and the supplied callback is never called.
        /// </summary>
        public void Initialize(Action<KeyCombination, MapEntityCallback> registerHotkey)
        {
        }
    }
}
