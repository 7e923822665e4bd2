/*
 * Lays out overlay labels on a horizontal ruler where each cell stands for a fixed number of
 * address units, counted from AddressOffset. DrawSegments picks a matrix (ModifierMatrix, else
 * OriginalMatrix) whose cell count bounds the visible address window. It then walks HighlightMaps
 * to place range labels with captions and source/target block markers, and then walks items to
 * place numbered page markers with their own source/target markers. Each label is fetched from
 * cachedGraphics through ReadCurrentValue. The shared fields hoverTarget and isInitialized are
 * cleared on entry and set again only when a map matched clickArgs, in which case a tooltip sprite
 * is placed near that map's label.
 */
using System;
using System.Drawing;
using App.Graphing.Data;
using App.Graphing.Matrices;
using Contexts;
using DeviceMessages;
using Direct3DOverlay;
using SpanPlacement;
using ParentRefs;
using SlimDX;

namespace Charting
{
    public partial class AddressRulerControl
    {
        /// <summary>
        /// NoInlining keeps this method out of its callers when the JIT compiles them, so it stays
        /// a separate frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawSegments()
        {
            // Because of short-circuiting, this exits only when HighlightMaps and items are both
            // null and GetItemListCount(items) returns 0; any non-null collection lets drawing
            // proceed.
            if (!(HighlightMaps != null || items != null || GetItemListCount(items) != 0))
                return;

            MatrixWrapper matrix;
            // Both fields are cleared before the matrix check, so an early return below still
            // leaves no stale tooltip state.
            hoverTarget = null;
            isInitialized = false;
            // ModifierMatrix takes precedence; with neither matrix set there is no window to
            // measure, so nothing is drawn.
            if (ModifierMatrix == null)
            {
                if (OriginalMatrix == null)
                    return;
                matrix = OriginalMatrix;
            }
            else
            {
                matrix = ModifierMatrix;
            }

            // Divides the drawable width by the total cell count of the axes. For example, a width
            // of 820 with 10-pixel margins gives 800 / (16 * 32) = 1.5625 pixels per cell. The
            // float casts keep the fraction.
            float cellWidth = (float)(GetControlWidth(this) - rightMargin - leftMargin) / (float)(GetElementSize(AxisX) * GetElementSize(AxisY));
            // Taken from the chosen matrix, not the axes; the block-marker window tests below use
            // AddressOffset + cellCount * GetCountValue(FormatAdapter) as their upper bound.
            int cellCount = GetMatrixColumns(matrix) * GetMatrixRowCount(matrix);
            PointF? clickPoint = null;

            if (HighlightMaps != null && GetEntryListCount(HighlightMaps) > 0)
            {
                foreach (TreeNodeInfo map in HighlightMaps)
                {
                    TextOverlay2 label = (TextOverlay2)ReadCurrentValue(cachedGraphics);
                    int start;
                    int end;
                    // Range spans cells Level to Level + Length, Leading spans from the left
                    // margin to Length cells, and Trailing spans from Level to the right edge. For
                    // example, Range with Level 4, Length 3, leftMargin 10 and cellWidth 1.5625
                    // runs from x = 16.25 to x = 20.9375. Any other key leaves the label
                    // unpositioned but still colored and captioned.
                    switch (map.Key)
                    {
                        case DrawPhase.Range:
                            start = map.Level;
                            end = start + map.Length;
                            MoveLabelTo(label, new PointF(leftMargin + start * cellWidth, (float)topMargin));
                            ResizeLabelTo(label, new PointF(leftMargin + end * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                            break;
                        case DrawPhase.Leading:
                            MoveLabelTo(label, new PointF((float)leftMargin, (float)topMargin));
                            ResizeLabelTo(label, new PointF(leftMargin + map.Length * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                            break;
                        case DrawPhase.Trailing:
                            start = map.Level;
                            MoveLabelTo(label, new PointF(leftMargin + start * cellWidth, (float)topMargin));
                            ResizeLabelTo(label, new PointF((float)(GetControlWidth(this) - rightMargin), (float)(GetControlHeight(this) - bottomMargin)));
                            break;
                    }

                    SetLabelForeColor(label, new Color4(ComputeMapColor(GetColorSource())));
                    // System nodes use the detected primary/secondary colors and other maps use
                    // the map background/foreground. In both branches the map whose item value
                    // equals clickArgs gets the fixed ARGB(224, 224, 0, 0) tint instead.
                    if (!IsNodeSystem(map.Kind))
                    {
                        ApplyLabelColor(label, ToColor4(GetMapBackgroundColor(GetColorSource())));
                        if (!(GetItemValue(map.Kind) == clickArgs))
                            TintLabel(label, ToColor4(GetMapForegroundColor(GetColorSource())));
                        else
                            TintLabel(label, ToColor4(MakeArgbColor(224, 224, 0, 0)));
                    }
                    else
                    {
                        ApplyLabelColor(label, ToColor4(GetDetectedBackgroundPrimary(GetColorSource())));
                        if (!(GetItemValue(map.Kind) == clickArgs))
                            TintLabel(label, ToColor4(GetDetectedBackgroundSecondary(GetColorSource())));
                        else
                            TintLabel(label, ToColor4(MakeArgbColor(224, 224, 0, 0)));
                    }

                    // The caption is built only when the tag differs from table entry 1474;
                    // otherwise the label keeps whatever text it already had.
                    if (IsStringDifferent(map.Tag, Localization3.StringTable.GetFormatName(1474)))
                    {
                        string caption;
                        // A parent that is a TreeSynchronizer, or no parent, gives the bare
                        // display name. Any other parent is prefixed with its name and the
                        // separator from entry 1484.
                        if (GetNodeParent(map.Kind) is TreeSynchronizer || GetNodeParent(map.Kind) == null)
                            caption = map.DisplayName;
                        else
                            caption = (string)ConcatThreeStrings(GetNamedName(GetNodeParent(map.Kind)), Localization3.StringTable.GetFormatName(1484), map.DisplayName);

                        // The first line is the caption; the second line wraps the tag between
                        // entries 1492 and 1500.
                        string[] parts = new string[5];
                        parts[0] = caption;
                        parts[1] = (string)GetNewLineText();
                        parts[2] = Localization3.StringTable.GetFormatName(1492);
                        parts[3] = map.Tag;
                        parts[4] = Localization3.StringTable.GetFormatName(1500);
                        SetLabelText(label, ConcatStringArray(parts));

                        if (!TextStartsWith(map.Tag, Localization3.StringTable.GetFormatName(1506)) && !TextEndsWith(map.Tag, Localization3.StringTable.GetFormatName(1514)))
                            SetLabelText(label, ConcatThreeStrings(GetLabelText(label), GetNewLineText(), Localization3.StringTable.GetFormatName(1536)));
                        else
                            SetLabelText(label, ConcatThreeStrings(GetLabelText(label), GetNewLineText(), Localization3.StringTable.GetFormatName(1522)));

                        // The last caption line formats entry 1554 with the node address.
                        SetLabelText(label, ConcatThreeStrings(GetLabelText(label), GetNewLineText(), FormatText(Localization3.StringTable.GetFormatName(1554), (object)GetNodeAddress(map.Kind))));
                    }

                    if (IsElementReady(GetItemLabel(map.Kind)))
                    {
                        DeviceRecord source = GetItemLabel(map.Kind) as DeviceRecord;
                        // The block covers [address, address + size * count). It is drawn only if
                        // it lies wholly inside the window; one that crosses either edge is
                        // skipped rather than clipped, and ending exactly on the upper bound still
                        // counts as inside.
                        bool outside = GetBlockAddress(source) < AddressOffset
                            || GetBlockAddress(source) + GetBlockSize(source) * GetCountValue(GetBlockData(source)) > AddressOffset + cellCount * GetCountValue(FormatAdapter);
                        if (!outside)
                        {
                            TextOverlay2 marker = (TextOverlay2)ReadCurrentValue(cachedGraphics);
                            // Integer division converts addresses to cell indices and truncates.
                            // For example, with AddressOffset 4096, a unit of 2 and a block at
                            // 4352 of 4 × 8, first = 256 / 2 = 128 and last = 288 / 2 = 144.
                            int first = (GetBlockAddress(source) - AddressOffset) / GetCountValue(FormatAdapter);
                            int last = (GetBlockAddress(source) + GetBlockSize(source) * GetCountValue(GetBlockData(source)) - AddressOffset) / GetCountValue(FormatAdapter);
                            MoveLabelTo(marker, new PointF(leftMargin + first * cellWidth, (float)topMargin));
                            ResizeLabelTo(marker, new PointF(leftMargin + last * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                            SetLabelForeColor(marker, new Color4(ComputeMapColor(GetColorSource())));
                            ApplyLabelColor(marker, ToColor4(GetMapTintColor(GetColorSource())));
                            TintLabel(marker, ToColor4(GetMapTintColor(GetColorSource())));
                            SetLabelText(marker, Localization3.StringTable.GetFormatName(1578));
                        }
                    }

                    // Same placement as the source marker above, but with the highlight color and
                    // entry 1584 as text.
                    if (IsElementReady(GetItemDetail(map.Kind)))
                    {
                        DeviceRecord target = GetItemDetail(map.Kind) as DeviceRecord;
                        bool outside = GetBlockAddress(target) < AddressOffset
                            || GetBlockAddress(target) + GetBlockSize(target) * GetCountValue(GetBlockData(target)) > AddressOffset + cellCount * GetCountValue(FormatAdapter);
                        if (!outside)
                        {
                            TextOverlay2 marker = (TextOverlay2)ReadCurrentValue(cachedGraphics);
                            int first = (GetBlockAddress(target) - AddressOffset) / GetCountValue(FormatAdapter);
                            int last = (GetBlockAddress(target) + GetBlockSize(target) * GetCountValue(GetBlockData(target)) - AddressOffset) / GetCountValue(FormatAdapter);
                            MoveLabelTo(marker, new PointF(leftMargin + first * cellWidth, (float)topMargin));
                            ResizeLabelTo(marker, new PointF(leftMargin + last * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                            SetLabelForeColor(marker, new Color4(ComputeMapColor(GetColorSource())));
                            ApplyLabelColor(marker, ToColor4(GetMapHighlightColor(GetColorSource())));
                            TintLabel(marker, ToColor4(GetMapHighlightColor(GetColorSource())));
                            SetLabelText(marker, Localization3.StringTable.GetFormatName(1584));
                        }
                    }

                    // Only the label position is kept, so if several maps match clickArgs the last
                    // one in iteration order decides where the tooltip goes.
                    if (GetItemValue(map.Kind) == clickArgs)
                        clickPoint = new PointF?(GetLabelLocation(label));
                }
            }

            if (items != null && GetItemListCount(items) > 0)
            {
                // Starts at 1 and rises only when a page marker is actually placed, so the shown
                // numbers stay consecutive among the visible pages.
                int counter = 1;
                foreach (PageNavigator page in items)
                {
                    try
                    {
                        int start = AddressOffset;
                        // This window comes from the axis sizes, unlike the matrix-based window
                        // used for the block markers.
                        int visible = GetElementSize(AxisX) * GetElementSize(AxisY) * GetCountValue(FormatAdapter);
                        // The lower test is strict, so a page starting exactly at AddressOffset
                        // gets no numbered marker.
                        if (GetNodeAddress(page) > start && GetNodeAddress(page) < start + visible)
                        {
                            // The page length is the product of the label size, the detail size
                            // and the node data count. The page is drawn only if start + length
                            // does not pass the window end.
                            int length = GetElementSize(GetItemLabel(page)) * GetElementSize(GetItemDetail(page)) * GetCountValue(GetNodeData(page));
                            if (!(length + GetNodeAddress(page) > start + visible))
                            {
                                TextOverlay2 marker = (TextOverlay2)ReadCurrentValue(cachedGraphics);
                                int first = (GetNodeAddress(page) - AddressOffset) / GetCountValue(FormatAdapter);
                                int last = (GetNodeAddress(page) + length - AddressOffset) / GetCountValue(FormatAdapter);
                                MoveLabelTo(marker, new PointF(leftMargin + first * cellWidth, (float)topMargin));
                                ResizeLabelTo(marker, new PointF(leftMargin + last * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                                SetLabelForeColor(marker, new Color4(ComputeMapColor(GetColorSource())));
                                ApplyLabelColor(marker, new Color4(1f, 0.1f, 0.2f, 0.1f));
                                TintLabel(marker, new Color4(1f, 0.1f, 0.4f, 0.1f));
                                SetLabelText(marker, ConcatObjects(Localization3.StringTable.GetFormatName(1590), (object)counter));
                                SetLabelVisibleFlag(marker, true);
                                // When neither dimension is 1, the detail size is passed to
                                // SetLabelIndex and auto-size is turned on; a page that is a
                                // single row or column keeps the plain label.
                                if (!(GetElementSize(GetItemDetail(page)) == 1 || GetElementSize(GetItemLabel(page)) == 1))
                                {
                                    SetLabelIndex(marker, GetElementSize(GetItemDetail(page)));
                                    SetLabelAutoSize(marker, true);
                                }
                                counter++;
                            }
                        }
                    }
                    catch (ArgumentNullException ex)
                    {
                        ShowMessageDialog(ex.ToString());
                    }

                    // Same source marker as for highlight maps, with entry 1606 as its text.
                    if (IsElementReady(GetItemLabel(page)))
                    {
                        DeviceRecord source = GetItemLabel(page) as DeviceRecord;
                        bool outside = GetBlockAddress(source) < AddressOffset
                            || GetBlockAddress(source) + GetBlockSize(source) * GetCountValue(GetBlockData(source)) > AddressOffset + cellCount * GetCountValue(FormatAdapter);
                        if (!outside)
                        {
                            TextOverlay2 marker = (TextOverlay2)ReadCurrentValue(cachedGraphics);
                            int first = (GetBlockAddress(source) - AddressOffset) / GetCountValue(FormatAdapter);
                            int last = (GetBlockAddress(source) + GetBlockSize(source) * GetCountValue(GetBlockData(source)) - AddressOffset) / GetCountValue(FormatAdapter);
                            MoveLabelTo(marker, new PointF(leftMargin + first * cellWidth, (float)topMargin));
                            ResizeLabelTo(marker, new PointF(leftMargin + last * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                            SetLabelForeColor(marker, new Color4(ComputeMapColor(GetColorSource())));
                            ApplyLabelColor(marker, ToColor4(GetMapTintColor(GetColorSource())));
                            TintLabel(marker, ToColor4(GetMapTintColor(GetColorSource())));
                            SetLabelText(marker, Localization3.StringTable.GetFormatName(1606));
                        }
                    }

                    // Same target marker as for highlight maps, with entry 1612 as its text.
                    if (IsElementReady(GetItemDetail(page)))
                    {
                        DeviceRecord target = GetItemDetail(page) as DeviceRecord;
                        bool outside = GetBlockAddress(target) < AddressOffset
                            || GetBlockAddress(target) + GetBlockSize(target) * GetCountValue(GetBlockData(target)) > AddressOffset + cellCount * GetCountValue(FormatAdapter);
                        if (!outside)
                        {
                            TextOverlay2 marker = (TextOverlay2)ReadCurrentValue(cachedGraphics);
                            int first = (GetBlockAddress(target) - AddressOffset) / GetCountValue(FormatAdapter);
                            int last = (GetBlockAddress(target) + GetBlockSize(target) * GetCountValue(GetBlockData(target)) - AddressOffset) / GetCountValue(FormatAdapter);
                            MoveLabelTo(marker, new PointF(leftMargin + first * cellWidth, (float)topMargin));
                            ResizeLabelTo(marker, new PointF(leftMargin + last * cellWidth, (float)(GetControlHeight(this) - bottomMargin)));
                            SetLabelForeColor(marker, new Color4(ComputeMapColor(GetColorSource())));
                            ApplyLabelColor(marker, ToColor4(GetMapHighlightColor(GetColorSource())));
                            TintLabel(marker, ToColor4(GetMapHighlightColor(GetColorSource())));
                            SetLabelText(marker, Localization3.StringTable.GetFormatName(1612));
                        }
                    }
                }
            }

            // Without a highlight map matching clickArgs, the tooltip stays cleared from the reset
            // at the top.
            if (!clickPoint.HasValue)
                return;

            // Set only on this path, so isInitialized being true means hoverTarget holds a placed
            // sprite.
            isInitialized = true;
            hoverTarget = ReadSavedValue(cachedGraphics);
            SetSpriteText(hoverTarget, Localization3.StringTable.GetFormatName(1618));
            AssignSpriteTexture(hoverTarget, resourceHandle);
            // The sprite is placed 5 pixels right of and 60 pixels below the matched label's
            // location, and is then moved to TooltipAnchor.
            PlaceSpriteAt(hoverTarget, new PointF(clickPoint.Value.X + 5f, clickPoint.Value.Y + 60f));
            MoveSpriteTo(hoverTarget, TooltipAnchor);
        }
    }
}
