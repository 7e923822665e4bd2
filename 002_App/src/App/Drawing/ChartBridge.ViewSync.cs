/*
 * Pushes shared chart state from the parent's first item and the attached presenter into up to
 * three keyed child controls (overview, map, detail), and builds highlight ranges for tree nodes
 * whose byte spans overlap the presenter's map. UpdateControls takes the control that raised a
 * change and skips that control, so a view that has just been edited is not overwritten with its
 * own values. cacheKey holds the presenter set by AttachTo; Controlled and BuildHighlightMaps read
 * it back through casts. pendingState is replaced on layout changes and decides which child
 * controls UpdateControls refreshes and whether BuildHighlightMaps publishes its result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Graphing.Bindings;
using App.Graphing.Data;
using Contexts;
using MapMenus;
using SplitLayouts;
using MapViewKeys;
using MapAccess;
using global::Selection;
using SpanPlacement;
using Mapping.Offsets;
using DragEditableViews;

  namespace App.Drawing
{
  public partial class ChartBridge : Controllers.IController<MapPresenter>
    {
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public void UpdateControls(ControlEntry a)
        {
            // Nothing is refreshed while GetIsActive() is true.
            if (GetIsActive()) return;

            // The overview and map blocks are independent, so one call can refresh both, and then
            // the detail block as well.
            if (IsConnected(pendingState) && GetElementType(a) != ControlKey.Overview)
            {
                var entry = controls[ControlKey.Overview];
                SetAxisX(entry, GetOwnerControl(GetChildren(GetFirstItem(Parent))));
                SetAxisY(entry, GetOwnerControl(GetSelection(GetFirstItem(Parent))));
                SetOriginalMatrix(entry, GetElement(cacheKey));
                SetModifierMatrix(entry, GetContent(cacheKey));
                SetFormatAdapter(entry, GetLabel(GetMap(cacheKey)));
                SetAddressOffset(entry, (int)GetValue2(GetAddress(GetFirstItem(Parent))));
                SetEditMode(entry, IsVisible(GetControlled(Parent)));
                SetMinimum(entry, GetOffset(GetOwner(GetFirstItem(Parent))));
                SetMaximum(entry, GetScale(GetOwner(GetFirstItem(Parent))));
                InvokeRender(entry);
                // Entries that are not WinForms controls only get InvokeRender, without an
                // invalidate and repaint.
                if (entry is Control)
                {
                    InvalidateControl(entry as Control);
                    UpdateControl(entry as Control);
                }
            }

            // The map control gets the same values as the overview plus map units, which the other
            // two controls never receive here.
            if (CheckReady(pendingState) && GetElementType(a) != ControlKey.Map)
            {
                var entry = controls[ControlKey.Map];
                SetAxisX(entry, GetOwnerControl(GetChildren(GetFirstItem(Parent))));
                SetAxisY(entry, GetOwnerControl(GetSelection(GetFirstItem(Parent))));
                SetOriginalMatrix(entry, GetElement(cacheKey));
                SetModifierMatrix(entry, GetContent(cacheKey));
                SetFormatAdapter(entry, GetLabel(GetMap(cacheKey)));
                SetAddressOffset(entry, (int)GetValue2(GetAddress(GetFirstItem(Parent))));
                SetEditMode(entry, IsVisible(GetControlled(Parent)));
                SetMinimum(entry, GetOffset(GetOwner(GetFirstItem(Parent))));
                SetMaximum(entry, GetScale(GetOwner(GetFirstItem(Parent))));
                SetMapUnits(entry, ReadCurrent(GetOwner(GetFirstItem(Parent))));
                InvokeRender(entry);
                if (entry is Control)
                {
                    InvalidateControl(entry as Control);
                    UpdateControl(entry as Control);
                }
            }

            // This early return ends the method, so the detail control is the last one refreshed;
            // it gets no map units, and its minimum and maximum are set before the matrices.
            if (!HasChanges(pendingState) || GetElementType(a) == ControlKey.Detail) return;

            var detail = controls[ControlKey.Detail];
            SetAxisX(detail, GetOwnerControl(GetChildren(GetFirstItem(Parent))));
            SetAxisY(detail, GetOwnerControl(GetSelection(GetFirstItem(Parent))));
            SetMinimum(detail, GetOffset(GetOwner(GetFirstItem(Parent))));
            SetMaximum(detail, GetScale(GetOwner(GetFirstItem(Parent))));
            SetOriginalMatrix(detail, GetElement(cacheKey));
            SetModifierMatrix(detail, GetContent(cacheKey));
            SetFormatAdapter(detail, GetLabel(GetMap(cacheKey)));
            SetAddressOffset(detail, (int)GetValue2(GetAddress(GetFirstItem(Parent))));
            SetEditMode(detail, IsVisible(GetControlled(Parent)));
            InvokeRender(detail);
            if (detail is Control)
            {
                InvalidateControl(detail as Control);
                UpdateControl(detail as Control);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void OnMapChanged(Control2 project)
        {
            // Writes the control's address offset back into the parent's first item, then redraws,
            // which is the reverse of the SetAddressOffset calls in UpdateControls.
            SetValue(GetAddress(GetFirstItem(Parent)), GetAddressOffset(project));
            Redraw();
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void HandleViewUpdate(DraggableControl map)
        {
            // Validation and ApplyMatrix run before the other views are refreshed, so they read
            // the new matrix; map is passed as the source so that UpdateControls skips it.
            ValidateSelection();
            ApplyMatrix(cacheKey, GetView(map));
            UpdateControls(map as ControlEntry);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void ValidateSelection()
        {
            // When the first item's address does not resolve, no handler is attached.
            if (ResolveAddress(GetFirstItem(Parent)) == null) return;
            AttachHandler(ReadSnapshot(GetMaps(GetCurrentItem(Parent))),
                GetControlledTarget(GetStorage(GetCurrentItem(Parent))));
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void ApplySelection(IRenderable map)
        {
            // The region is cached before ApplyControlStates runs.
            cachedRegion = GetSelection2(map);
            ApplyControlStates();
        }

        public bool Enabled { [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]get => enabled; [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]set => enabled = value; }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public void AttachTo(MapPresenter game)
        {
            // Controlled and BuildHighlightMaps cast this stored value back to MapPresenter.
            this.cacheKey = game;
        }

        public  MapPresenter     Controlled { [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]get
            {
                return (MapPresenter) cacheKey;
            } }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public void BuildHighlightMaps(List<TreeNode> maps)
        {
            // Spans are in bytes: address + page size × pending page size × byte width. With
            // address 100, sizes 4 and 8 and width 2, the map covers 100 to 164. TreeNodeInfo gets
            // a length and a start, both in cells (bytes / width) relative to the map.
            List<TreeNodeInfo> infos = new List<TreeNodeInfo>();
            int mapUp = ((MapPresenter) cacheKey).Map.Address ;
            int mapDown = mapUp +
                          ((MapPresenter) cacheKey).Map.Page.Size *
                          ((MapPresenter) cacheKey).Map.PendingPage.Size *
                          ((MapPresenter) cacheKey).Map.GetFormatCode().GetByteWidth();

            foreach (TreeNode item in maps)
            {
                // Each tree node must be a DialogHost, because its Map is read straight after the
                // cast.
                PageNavigator map = (item as DialogHost).Map;
                int begin = map.Address ;
                int end = map.Page.Size * map.PendingPage.Size * map.GetFormatCode().GetByteWidth() + begin;

                // The start lies inside the map, with both ends counted. For a node from 120 to
                // 140 the phase is Both, with length 10 and start 10. For a node from 150 to 200
                // the node is cut at the map's end: the phase is Up, with length 7 and start 25.
                if (begin >= mapUp && begin <= mapDown)
                {
                    TreeNodeInfo info;
                    if (end <= mapDown)
                    {
                        info = new TreeNodeInfo(DrawPhase.Both,
                            (end - begin) / ((MapPresenter) cacheKey).Map.GetFormatCode().GetByteWidth(),
                            (begin - mapUp) /
                            ((MapPresenter) cacheKey).Map.GetFormatCode().GetByteWidth());
                    }
                    else
                        info = new TreeNodeInfo(DrawPhase.Up,
                            (mapDown - begin) / ((MapPresenter) cacheKey).Map.GetFormatCode().GetByteWidth(),
                            (begin - mapUp) /
                            ((MapPresenter) cacheKey).Map.GetFormatCode().GetByteWidth());
                    info.DisplayName = map.Name;
                    info.Tag = map.GetTitle2();
                    info.Kind = map;
                    info.Node = item;
                    infos.Add(info);
                }
                else if (end > mapUp && end <= mapDown)
                {
                    var info = new TreeNodeInfo(DrawPhase.Down,
                        (end - mapUp) / ((MapPresenter) cacheKey).Map.GetFormatCode()
                            .GetByteWidth(), 0);

                    info.DisplayName = map.Name;
                    info.Tag = map.GetTitle2();
                    info.Kind = map;
                    info.Node = item;
                    infos.Add(info);
                }
                else if (begin < mapDown && end > mapDown)
                {
                    var info = new TreeNodeInfo(DrawPhase.Middle,
                        (mapDown - mapUp) / ((MapPresenter) cacheKey).Map.GetFormatCode()
                            .GetByteWidth(), 0);

                    info.DisplayName = map.Name;
                    info.Tag = map.GetTitle2();
                    info.Kind = map;
                    info.Node = item;
                    infos.Add(info);
                }
            }

            // pendingState must be a SplitLayout here. If its second panel is hidden, the list
            // that was built is dropped rather than stored.
            if (((SplitLayout) pendingState).GetPanel2Visible())
                controls[ControlKey.Map].HighlightMaps = infos;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public void Render2(PageNavigator project)
        {
            // The binder is bound and repainted only when there is an event-source value and the
            // binder exists and is not disposed.
            if (GetEventSourceValue() == null) return;
            if (binder == null || IsControlDisposed(binder)) return;
            BindItem(binder, project, GetControlled(Parent));
            InvalidateControl(binder);
            UpdateControl(binder);
        }

        #region events
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void OnLayoutChanged(object a, EventArgs b)
        {
            // The new layout state changes which blocks UpdateControls runs on later calls.
            pendingState = GetControlled2(Layout);
            ApplyControlStates();
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void OnHostResized(object a, EventArgs b)
        {
            // A host resize only clears the canvas cache; no redraw is started here.
            FlushCache(canvas);
        }

        /// <summary>
        /// The body is empty, so attaching this handler to an event has no effect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private static void IgnoreEvent(object a, object b)
        {
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        private void QueueRefresh()
        {
            // AccumulateOffsets is not run at once; it is handed to InvokeWhenReady as a delegate.
            InvokeWhenReady(new Action(AccumulateOffsets));
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static bool CheckMapNode(object a) => ((ContextMenuBuilder) a).IsOpen;
    }
}
