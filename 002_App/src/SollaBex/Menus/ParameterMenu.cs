/*
 * Adds a menu group to a map's context menu whose items overwrite every cell of that map in the
 * right-hand attachment, which must be a DiffRom. The fill value can be the format's minimum or
 * maximum, or the smallest or largest value already in the map, or the items can copy the bytes
 * from the document's first DumpBuffer. Each edit runs through the presenter's
 * History.ExecuteAction with a label built from the map name. After the action, RefreshViews
 * redraws the document and refreshes the tree. No hotkeys are registered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Addressing;
using App.Dumps;
using BinaryDataReading;
using Children;
using Docking.Hotkeys;
using Docking.Items;
using DocumentViewer;
using DumpDiffBytes;
using MenuHotkeys;
using GroupMenu;
using Localization3;
using Matrices;
using MapHotkeyHandlers;
using SollaBex.Core.Metadata;
using SollaBex.Properties;
using ValueEncoding;

namespace SollaBex.Menus
{
    public class ParameterMenu : IExtension, IAsyncGroupProvider<ColoredGroupMenu>, GroupMarker
    {
        /// <summary>
        /// The explicit interface member hands back the lazy sequence from EnumerateMenuItems, so
        /// the items are built only when the caller enumerates it.
        /// </summary>
        IEnumerable<ToolStripItem> IExtension.GetMenuItems(MapEntity map) => EnumerateMenuItems(map);

        /// <summary>
        /// Held as object and cast to DocumentPresenter at every use, so it must always be a
        /// DocumentPresenter.
        /// </summary>
        private readonly object presenter;

        public ParameterMenu(DocumentPresenter presenter)
        {
            this.presenter = presenter;
        }

        public ToolStripItem[] BuildMenuItems(MapEntity map)
        {
            CheckableMenuItem setMinimumItem;
            CheckableMenuItem setMapMinimumItem;
            CheckableMenuItem setMapMaximumItem;
            CheckableMenuItem setMaximumItem;
            CheckableMenuItem copyItem;

            // fill with the format's minimum
            setMinimumItem = new CheckableMenuItem();
            setMinimumItem.ForeColor = Color.LightGray;
            // The label shows the format's minimum as it is when the menu is built, while the
            // click handler reads the minimum again when it runs.
            setMinimumItem.Text = string.Format(StringTable.GetFormatName(38242), map.GetFormat().Minimum);
            setMinimumItem.Click += (sender, e) => SetAllValues(map, map.GetFormat().Minimum);

            // fill with the map's own minimum
            setMapMinimumItem = new CheckableMenuItem();
            setMapMinimumItem.ForeColor = Color.LightGray;
            setMapMinimumItem.Text = StringTable.GetFormatName(38270);
            setMapMinimumItem.Click += (sender, e) => SetToMapMinimum(map);

            // fill with the map's own maximum
            setMapMaximumItem = new CheckableMenuItem();
            setMapMaximumItem.ForeColor = Color.LightGray;
            setMapMaximumItem.Text = StringTable.GetFormatName(38310);
            setMapMaximumItem.Click += (sender, e) => SetToMapMaximum(map);

            // fill with the format's maximum
            setMaximumItem = new CheckableMenuItem();
            setMaximumItem.ForeColor = Color.LightGray;
            setMaximumItem.Text = string.Format(StringTable.GetFormatName(38350), map.GetFormat().Maximum);
            setMaximumItem.Click += (sender, e) => SetAllValues(map, map.GetFormat().Maximum);

            // copy from the source dump
            copyItem = new CheckableMenuItem();
            copyItem.ForeColor = Color.LightGray;
            copyItem.Text = StringTable.GetFormatName(38378);
            copyItem.ShortcutKeyDisplayString = StringTable.GetFormatName(38414);
            copyItem.ShowShortcutKeys = true;
            copyItem.Click += (sender, e) => CopyFromSource(map);

            // The array order, not the order of construction, sets the order in the submenu:
            // format minimum, format maximum, map maximum, map minimum, then copy.
            ToolStripItem[] items = new ToolStripItem[]
            {
                setMinimumItem,
                setMaximumItem,
                setMapMaximumItem,
                setMapMinimumItem,
                copyItem
            };

            return items;
        }

        /// <summary>
        /// Copies the map's bytes from the dump view into the target writer, one address offset at
        /// a time, both created with a default DataFormat.
        /// </summary>
        private void CopyFromSource(MapEntity map)
        {
            ((DocumentPresenter)presenter).History.ExecuteAction(() =>
            {
                // First() throws if the document holds no DumpBuffer.
                DumpBuffer dump = ((DocumentPresenter)presenter).Model.Controlled.Document.OfType<DumpBuffer>().First();
                DiffRom target = ((DocumentPresenter)presenter).Model.Storage.GetRightAttachment().Controlled.GetData() as DiffRom;
                if (target == null)
                {
                    // This leaves the action without writing, and RefreshViews below still runs.
                    return;
                }

                EntityContext context = new EntityContext(dump);
                context.SetTarget(target);
                MatrixEncoder writer = (MatrixEncoder)context.CreateTargetWriter(new DataFormat());
                DataFormatSequence source = (DataFormatSequence)context.CreateSourceView(new DataFormat());
                // The count is in bytes, not cells: a 16 by 8 map with a 2-byte format gives
                // 16*8*2 = 256 reads and writes at Address through Address+255.
                int count = map.GetXAxis().GetSize() * map.GetYAxis().GetSize() * map.GetFormat().NumBytes;
                Enumerable.Range(0, count).ToList().ForEach(i => writer.WriteValue(map.Address + i, source.ReadValue(map.Address + i)));
            }, string.Format(StringTable.GetFormatName(38430), map.Name), false, false);
            RefreshViews();
        }

        /// <summary>
        /// Takes the smallest value now stored in the map's target cells and writes it back to
        /// every cell, which flattens the map to its own minimum.
        /// </summary>
        private void SetToMapMinimum(MapEntity map)
        {
            DataFormatSequence view = GetTargetView(map);
            if (view == null)
            {
                return;
            }

            // The cursor takes rows first, then columns, so the Y size comes before the X size.
            DenseMatrix matrix = (DenseMatrix)view.CreateCursor(map.Address, map.GetYAxis().GetSize(), map.GetXAxis().GetSize());
            SetAllValues(map, matrix.GetMinimum());
        }

        private void SetToMapMaximum(MapEntity map)
        {
            DataFormatSequence view = GetTargetView(map);
            if (view == null)
            {
                return;
            }

            DenseMatrix matrix = (DenseMatrix)view.CreateCursor(map.Address, map.GetYAxis().GetSize(), map.GetXAxis().GetSize());
            SetAllValues(map, matrix.GetMaximum());
        }

        /// <summary>
        /// Builds a target view in the map's own format. It returns null when the right
        /// attachment's data is not a DiffRom, which its callers treat as "do nothing".
        /// </summary>
        private DataFormatSequence GetTargetView(MapEntity map)
        {
            DumpBuffer dump = ((DocumentPresenter)presenter).Model.Controlled.Document.OfType<DumpBuffer>().First();
            DiffRom target = ((DocumentPresenter)presenter).Model.Storage.GetRightAttachment().Controlled.GetData() as DiffRom;
            if (target == null)
            {
                return null;
            }

            EntityContext context = new EntityContext(dump);
            context.SetTarget(target);
            return (DataFormatSequence)context.CreateTargetView(map.GetFormat());
        }

        /// <summary>
        /// Same as GetTargetView but returns a writer; SetAllValues checks it for null.
        /// </summary>
        private MatrixEncoder GetTargetWriter(MapEntity map)
        {
            DumpBuffer dump = ((DocumentPresenter)presenter).Model.Controlled.Document.OfType<DumpBuffer>().First();
            DiffRom target = ((DocumentPresenter)presenter).Model.Storage.GetRightAttachment().Controlled.GetData() as DiffRom;
            if (target == null)
            {
                return null;
            }

            EntityContext context = new EntityContext(dump);
            context.SetTarget(target);
            return (MatrixEncoder)context.CreateTargetWriter(map.GetFormat());
        }

        /// <summary>
        /// Writes one value to every cell inside a single history action, so one undo reverts the
        /// whole fill.
        /// </summary>
        private void SetAllValues(MapEntity map, double value)
        {
            ((DocumentPresenter)presenter).History.ExecuteAction(() =>
            {
                MatrixEncoder writer = GetTargetWriter(map);
                if (writer == null)
                {
                    return;
                }

                // Here the count is in cells and each address steps by the format width: a 4 by 3
                // map with 2-byte values gives 12 writes at Address, Address+2, up to Address+22.
                int count = map.GetXAxis().GetSize() * map.GetYAxis().GetSize();
                int numBytes = map.GetFormat().NumBytes;
                Enumerable.Range(0, count).ToList().ForEach(i => writer.WriteValue(map.Address + i * numBytes, value));
            }, string.Format(StringTable.GetFormatName(38488), map.Name), false, false);
            RefreshViews();
        }

        private void RefreshViews()
        {
            ((DocumentPresenter)presenter).Document.Redraw();
            ((DocumentPresenter)presenter).RefreshTree();
        }

        /// <summary>
        /// Yields a single parent item; BuildMenuItems runs only when the sequence is enumerated,
        /// and it runs again on every enumeration.
        /// </summary>
        public IEnumerable<ToolStripItem> EnumerateMenuItems(MapEntity map)
        {
            CheckableMenuItem groupItem;

            groupItem = new CheckableMenuItem();
            groupItem.Text = StringTable.GetFormatName(38526);
            groupItem.Image = Resources.AssistEdit;
            groupItem.ForeColor = Color.LightGray;
            groupItem.DropDownItems.AddRange(BuildMenuItems(map));
            yield return groupItem;
        }

        /// <summary>
        /// The body is empty, so the callback passed in is never used and no key combination is
        /// bound.
        /// </summary>
        public void Initialize(Action<KeyCombination, MapEntityCallback> registerHotkey)
        {
        }
    }
}
