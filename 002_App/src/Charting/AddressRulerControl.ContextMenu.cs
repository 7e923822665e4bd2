/*
 * Builds a themed right-click menu for the address ruler and handles four of its commands, each
 * working from the cell under `cursorPosition`. `BuildContextMenu` creates the items and gives
 * them localized names and text, sizes and shortcuts. It wires `newItem`, `SelectItem`,
 * `ReplaceItem` and `cursor` to handlers that share one formula: `cursorPosition` is turned into a
 * byte offset from the row length given by `AxisX` and the unit count given by `FormatAdapter`.
 * That offset is then used in one of three ways: sent out as an absolute address through
 * `changedHandler`, written as a block address on `AxisX` or `AxisY`, or added into
 * `AddressOffset` itself.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Charting
{
    using DragEditableViews;
    using App.Graphing.Matrices;
    using DeviceMessages;
    using global::Selection;
    using Docking.Items;
    using App.Addressing;
    using MenuRendering;
    using Mapping.Offsets;
    using Theming;
    using KeyedMapViews;
    using ColorSchemedViews;
    using Rendering.Contracts;

    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, Control2, IColorScheme, IZoomable, IAxisBound
    {
        /// <summary>
        /// Creates the context menu and its thirteen entries (ten menu items and three separators)
        /// and configures each one. Layout is suspended on both the menu and this control while
        /// items are added and set up, and resumed at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildContextMenu()
        {
            // `brush` holds a component container. Building the menu with it registers the menu in
            // that container, so disposing the container also disposes the menu.
            this.brush = new System.ComponentModel.Container();
            this.contextMenu = new ContextMenuStrip((IContainer)this.brush);
            // The Professional render mode is paired with a renderer whose colour table comes from
            // a `ThemePalette`, so the menu follows the theme colours instead of the system ones.
            SetRenderMode(this.contextMenu, System.Windows.Forms.ToolStripRenderMode.Professional);

            SetRenderer(
                this.contextMenu,
                new System
                    .Windows
                    .Forms
                    .ToolStripProfessionalRenderer(
                        new MenuColorTable(new ThemePalette())
                    )
            );

            this.EditItem = new CheckableMenuItem();
            this.layout = new ToolStripSeparator();
            this.newItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReplaceItem = new System.Windows.Forms.ToolStripMenuItem();
            this.brushCache = new ToolStripSeparator();
            this.RefreshItem = new CheckableMenuItem();
            this.PrintItem = new CheckableMenuItem();
            this.ExportItem = new CheckableMenuItem();
            this.UnderlineItem = new CheckableMenuItem();
            this.thirdSeparator = new ToolStripSeparator();
            this.QuitItem = new CheckableMenuItem();
            this.cursor = new System.Windows.Forms.ToolStripMenuItem();
            SuspendControlLayout(this.contextMenu);
            SuspendControlLayoutDeferred(this);
            // The order of this array is the display order. `cursor` is created last but appears
            // fourth, directly after `newItem`.
            AddItemRange(
                GetItems(this.contextMenu),
                new ToolStripItem[]
                {
                    (ToolStripItem)this.EditItem,
                    (ToolStripItem)this.layout,
                    (ToolStripItem)this.newItem,
                    (ToolStripItem)this.cursor,
                    (ToolStripItem)this.SelectItem,
                    (ToolStripItem)this.ReplaceItem,
                    (ToolStripItem)this.brushCache,
                    (ToolStripItem)this.RefreshItem,
                    (ToolStripItem)this.PrintItem,
                    (ToolStripItem)this.ExportItem,
                    (ToolStripItem)this.UnderlineItem,
                    (ToolStripItem)this.thirdSeparator,
                    (ToolStripItem)this.QuitItem
                }
            );
            SetControlName(this.contextMenu, Localization3.StringTable.GetFormatName(686));

            // Fixed design size of 236 by 242 for the menu itself.
            SetControlSize(this.contextMenu, new System.Drawing.Size(
                236,
                242
            ));

            // Only `EditItem` toggles its checked state on click. It gets no click handler here,
            // so its check state is its only effect in this method.
            SetCheckOnClick(this.EditItem, true);
            SetItemName(this.EditItem, Localization3.StringTable.GetFormatName(700));
            SetItemShortcutKeys(this.EditItem, System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Alt);
            SetItemSize(this.EditItem, new System.Drawing.Size(235, 22));
            SetItemText(this.EditItem, Localization3.StringTable.GetFormatName(726));
            SetItemForeColor(this.EditItem, GetLightGrayColor());

            // Separators are 232 by 6, while menu items are 235 by 22.
            SetItemName(this.layout, Localization3.StringTable.GetFormatName(748));

            SetItemSize(this.layout, new System.Drawing.Size(
                232,
                6
            ));

            SetItemName(this.newItem, Localization3.StringTable.GetFormatName(768));
            SetItemShortcutKeys(this.newItem, System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control);
            SetItemSize(this.newItem, new System.Drawing.Size(235, 22));
            SetItemText(this.newItem, Localization3.StringTable.GetFormatName(796));
            // `newItem` shifts the ruler's own `AddressOffset` by the cursor offset; see
            // `UpdateOffsetFromTarget`.
            AddItemClickHandler(this.newItem, new EventHandler(this.UpdateOffsetFromTarget));
            SetItemForeColor(this.newItem, GetLightGrayColor());

            SetItemName(this.SelectItem, Localization3.StringTable.GetFormatName(834));

            SetItemSize(this.SelectItem, new System.Drawing.Size(235, 22));
            SetItemText(this.SelectItem, Localization3.StringTable.GetFormatName(860));
            // `SelectItem` writes the cursor address onto `AxisX`.
            AddItemClickHandler(this.SelectItem, new EventHandler(this.OnSelectedAxisChanged));
            SetItemForeColor(this.SelectItem, GetLightGrayColor());

            SetItemName(this.ReplaceItem, Localization3.StringTable.GetFormatName(908));

            SetItemSize(this.ReplaceItem, new System.Drawing.Size(235, 22));
            SetItemText(this.ReplaceItem, Localization3.StringTable.GetFormatName(934));
            // `ReplaceItem` writes the cursor address onto `AxisY`.
            AddItemClickHandler(this.ReplaceItem, new EventHandler(this.UpdateAxisOffsets));
            SetItemForeColor(this.ReplaceItem, GetLightGrayColor());

            SetItemName(this.brushCache, Localization3.StringTable.GetFormatName(982));

            SetItemSize(this.brushCache, new System.Drawing.Size(
                232,
                6
            ));

            // `RefreshItem`, `PrintItem`, `ExportItem` and `UnderlineItem` get shortcuts and text
            // here but no click handlers. Ctrl+E on `ExportItem` is distinct from Alt+E on
            // `EditItem`.
            SetItemName(this.RefreshItem, Localization3.StringTable.GetFormatName(1002));
            SetItemShortcutKeys(this.RefreshItem, System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control);
            SetItemSize(this.RefreshItem, new System.Drawing.Size(235, 22));
            SetItemText(this.RefreshItem, Localization3.StringTable.GetFormatName(1040));
            SetItemForeColor(this.RefreshItem, GetLightGrayColor());

            SetItemName(this.PrintItem, Localization3.StringTable.GetFormatName(1074));
            SetItemShortcutKeys(this.PrintItem, System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control);
            SetItemSize(this.PrintItem, new System.Drawing.Size(235, 22));
            SetItemText(this.PrintItem, Localization3.StringTable.GetFormatName(1116));
            SetItemForeColor(this.PrintItem, GetLightGrayColor());

            SetItemName(this.ExportItem, Localization3.StringTable.GetFormatName(1154));

            SetItemShortcutKeys(this.ExportItem, System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control);

            SetItemSize(this.ExportItem, new System.Drawing.Size(
                235,
                22
            ));

            SetItemText(this.ExportItem, Localization3.StringTable.GetFormatName(1186));
            SetItemForeColor(this.ExportItem, GetLightGrayColor());

            SetItemName(this.UnderlineItem, Localization3.StringTable.GetFormatName(1208));
            SetItemShortcutKeys(this.UnderlineItem, System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Control);
            SetItemSize(this.UnderlineItem, new System.Drawing.Size(235, 22));
            SetItemText(this.UnderlineItem, Localization3.StringTable.GetFormatName(1238));
            SetItemForeColor(this.UnderlineItem, GetLightGrayColor());

            SetItemName(this.thirdSeparator, Localization3.StringTable.GetFormatName(1280));

            SetItemSize(this.thirdSeparator, new System.Drawing.Size(
                232,
                6
            ));

            // `QuitItem` starts disabled, so its Ctrl+Q shortcut and click have no effect until
            // something enables it.
            SetItemEnabled(this.QuitItem, false);
            SetItemName(this.QuitItem, Localization3.StringTable.GetFormatName(1300));
            SetItemShortcutKeys(this.QuitItem, System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Control);
            SetItemSize(this.QuitItem, new System.Drawing.Size(235, 22));
            SetItemText(this.QuitItem, Localization3.StringTable.GetFormatName(1336));
            SetItemForeColor(this.QuitItem, GetLightGrayColor());

            SetItemName(this.cursor, Localization3.StringTable.GetFormatName(1374));
            SetItemShortcutKeys(this.cursor, System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control);
            SetItemSize(this.cursor, new System.Drawing.Size(235, 22));
            SetItemText(this.cursor, Localization3.StringTable.GetFormatName(1402));
            SetItemForeColor(this.cursor, GetLightGrayColor());

            // Passing false resumes layout without forcing an immediate layout pass. It pairs with
            // the suspend call on the menu above.
            ResumeControlLayout(
                this.contextMenu,
                false
            );

            // The `cursor` item's click handler is attached after the menu layout resumes. It
            // raises the address-changed event rather than changing any state.
            AddItemClickHandler(this.cursor, new EventHandler(this.RaisePositionChanged));
            // Ends the suspend started on this control near the top of the method.
            ResumeHostLayout(this, false);
        }

        /// <summary>
        /// Exposes `fallbackMatrix` as a `MatrixWrapper`. The getter uses a cast, so a stored value
        /// of an incompatible type fails when read, not when set.
        /// </summary>
        public MatrixWrapper OriginalMatrix
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (MatrixWrapper)fallbackMatrix;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fallbackMatrix = value;
            }
        }

        /// <summary>
        /// Reports the absolute address of the cell under the cursor to subscribers of
        /// `changedHandler`. It changes no state of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaisePositionChanged(
              object sender,
              EventArgs e
          )
        {
            // `EmptyPoint` marks "no cell under the cursor". In that case the click does nothing.
            if (!this.cursorPosition.Equals(
                EmptyPoint
            ))
            {
                // Row-major index times unit size. For example, with cursor (3, 2), a row length
                // of 16 and a count of 4, the index is 2*16+3 = 35 and the offset is 35*4 = 140.
                int num = this.cursorPosition.Y * GetElementSize(this.AxisX) + this.cursorPosition.X;
                num *= GetCountValue(this.FormatAdapter);
                // Copying the delegate to a local keeps the null check and the call on the same
                // instance, even if the field changes in between.
                EventHandler<AddressEventArgs> handler = this.changedHandler;
                if (handler != null)
                {
                    AddressEventArgs args = new AddressEventArgs();
                    // The offset is relative to the ruler's start, so `AddressOffset` is added.
                    // With `AddressOffset` 4096 and the offset 140 from the example above,
                    // subscribers receive 4236.
                    SetMemoryAddress(args, num + this.AddressOffset);
                    handler(
                        this,
                        args
                    );
                }
            }
        }

        /// <summary>
        /// Computes the same cursor address as `RaisePositionChanged` and stores it as the block
        /// address of `AxisY`, then notifies `commandTarget`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAxisOffsets(
              object sender,
              EventArgs e
          )
        {
            if (!this.cursorPosition.Equals(
                EmptyPoint
            ))
            {
                int num = this.cursorPosition.Y * GetElementSize(this.AxisX) + this.cursorPosition.X;
                num *= GetCountValue(this.FormatAdapter);
                // Nothing is written or raised unless `AxisY` reports ready, even when the cursor
                // is on a valid cell.
                if (IsElementReady(this.AxisY))
                {
                    // The `as` cast passes null when `AxisY` is not a `DeviceRecord`.
                    SetBlockAddress(
                        (object)this.AxisY as DeviceRecord,
                        this.AddressOffset + num
                    );

                    // Listeners get this control as the sender and null as the event arguments, so
                    // they must not read the args.
                    if (this.commandTarget != null)
                    {
                        RaiseEventHandler(
                            this.commandTarget,
                            this,
                            null
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of `UpdateAxisOffsets` that targets `AxisX` instead of `AxisY`. It also checks
        /// readiness on `AxisX` before writing, then notifies `commandTarget`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectedAxisChanged(
              object sender,
              EventArgs e
          )
        {
            if (!this.cursorPosition.Equals(
                EmptyPoint
            ))
            {
                int num = this.cursorPosition.Y * GetElementSize(this.AxisX) + this.cursorPosition.X;
                num *= GetCountValue(this.FormatAdapter);
                if (IsElementReady(this.AxisX))
                {
                    SetBlockAddress(
                        (object)this.AxisX as DeviceRecord,
                        this.AddressOffset + num
                    );

                    if (this.commandTarget != null)
                    {
                        RaiseEventHandler(
                            this.commandTarget,
                            this,
                            null
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Moves the ruler's base address to the clicked cell by adding the cursor offset into
        /// `AddressOffset`, then notifies `context`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateOffsetFromTarget(
              object sender,
              EventArgs e
          )
        {
            if (!this.cursorPosition.Equals(
                EmptyPoint
            ))
            {
                int num = this.cursorPosition.Y * GetElementSize(this.AxisX) + this.cursorPosition.X;
                num *= GetCountValue(this.FormatAdapter);
                // The shift accumulates. With `AddressOffset` 4096 and offset 140, it becomes
                // 4236, and a second click on the same cell makes it 4376, because later offsets
                // are measured from the new base.
                this.AddressOffset += num;
                // Only `context` is notified here, not `commandTarget`. The sender is this control
                // and the args are null.
                if (this.context != null)
                {
                    RaiseEventHandler(
                        this.context,
                        this,
                        null
                    );
                }
            }
        }
    }
}
