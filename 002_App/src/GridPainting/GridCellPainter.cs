/*
 * Paints the highlight for a cell host's set of ranges during a grid selection paint event, and
 * matches a text range by asking the host whether it intersects it. Draw takes the RangeSet
 * returned by the host's Clone call and clips each range to the grid's visible area. It fills each
 * clipped range with the host's back color, leaving a hole where the current cell sits, and may
 * draw the host's border on it. It then fills the current cell with the host's FocusBackColor. The
 * static helpers are thin casting wrappers around calls on the host, the grid, the graphics scope
 * and GDI+ objects.
 */
using System;
using System.Runtime.CompilerServices;

namespace GridPainting
{
	public class GridCellPainter : App.Rules.RuleBase
	{
		/// <summary>
		/// Host object that every helper casts to CellHost; it supplies the ranges, colors, border,
		/// grid and current cell used by Draw.
		/// </summary>
		private object cellHost;

		public GridCellPainter(object host)
		{
			cellHost = host;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Matches(RangeModel.TextRange a)
		{
			// The match result is exactly the host's IntersectsWith answer for the given range.
			return IntersectsCell(cellHost, a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Draw(Events.GridSelection.GridSelectionEventArgs a)
		{
			// RangeSet returned by the host's Clone call; the loop below enumerates it and its
			// Count decides where borders are drawn.
			global::Ranges.RangeSet ranges = (global::Ranges.RangeSet)GetCellBuffer(cellHost);
			// With an empty set nothing is painted at all, not even the final focus fill of the
			// current cell.
			if (IsEmptyBuffer(ranges))
			{
				return;
			}
			// Visible area of the host's grid; each range is intersected with it so only its
			// on-screen part is measured and filled.
			RangeModel.TextRange visibleRange = GetCellBounds(GetGrid(cellHost), global::CellLayout.CellBounds.Visible);
			global::System.Drawing.Brush backBrush = (global::System.Drawing.Brush)CreateBrush(GetClipBrush(GetGraphics(a)), GetBackColor(cellHost));
			// Reference to the current cell on the event's grid; the loop uses it only to skip
			// drawing the border when that cell is empty.
			CellEvents.CellReference cell = new CellEvents.CellReference((GridControls.GridBase2)GetPaintGrid(a), GetCellIndex(cellHost));
			// Intersecting the visible area with a one-position range at the current cell gives
			// the range whose Start locates the cell rectangle.
			RangeModel.TextRange currentRange = visibleRange.IntersectWith(new RangeModel.TextRange(GetCellIndex(cellHost), GetCellIndex(cellHost)));
			// This rectangle is cut out of every range fill and is then filled on its own after
			// the loop.
			global::System.Drawing.Rectangle cellRectangle = GetCellRectangle(GetPaintGrid(a), currentRange.Start);
			global::System.Collections.Generic.IEnumerator<RangeModel.TextRange> enumerator = ranges.GetEnumerator();
			try
			{
				while (MoveNextCell(enumerator))
				{
					RangeModel.TextRange range = visibleRange.IntersectWith(enumerator.Current);
					global::System.Drawing.Rectangle bounds = GetBoundsOf(GetPaintGrid(a), range);
					// Ranges whose bounds equal Rectangle.Empty are skipped before a Region is
					// created, so they get neither a fill nor a border.
					if (RectanglesEqual(bounds, global::System.Drawing.Rectangle.Empty))
					{
						continue;
					}
					// A Region is used so the current cell rectangle can be excluded from the
					// fill; it is disposed right after filling.
					global::System.Drawing.Region region = new global::System.Drawing.Region(bounds);
					if (bounds.IntersectsWith(cellRectangle))
					{
						// Cutting the cell out keeps the back color off it, so the focus fill
						// after the loop is the only paint the cell gets.
						ExcludeFromRegion(region, cellRectangle);
					}
					FillRegionWith(GetTargetGraphics(GetGraphics(a)), backBrush, region);
					region.Dispose();
					// A border is drawn on a range that contains the current cell, and on every
					// range when the set holds exactly one range. For example, with three ranges
					// and the cell in the second, only the second gets a border; with one range
					// that lacks the cell, that range still gets one.
					if (!range.ContainsPosition(GetCellIndex(cellHost)) && GetCount(ranges) != 1)
					{
						continue;
					}
					if (cell.IsCellEmpty())
					{
						continue;
					}
					App.Borders.CellBorder border = GetRowState(cellHost);
					// The border is drawn on the clipped pixel bounds, widened to a RectangleF.
					border.Draw((GraphicsScopes.GraphicsScope)GetGraphics(a), ToRectangleF(bounds));
				}
			}
			finally
			{
				// The finally block disposes the enumerator even when painting throws partway
				// through the ranges.
				if (enumerator != null)
				{
					DisposeEnumerator(enumerator);
				}
			}
			// Despite its name, GetForeColor returns the host's FocusBackColor, so the current
			// cell is filled with that color on top of the range fills.
			global::System.Drawing.Brush foreBrush = (global::System.Drawing.Brush)CreateBrush(GetClipBrush(GetGraphics(a)), GetForeColor(cellHost));
			FillRectangleWith(GetTargetGraphics(GetGraphics(a)), foreBrush, cellRectangle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IntersectsCell(object a, RangeModel.TextRange b)
		{
			return ((global::CellHosting.CellHost)a).IntersectsWith(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCellBuffer(object a)
		{
			return ((global::CellHosting.CellHost)a).Clone();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEmptyBuffer(object a)
		{
			return ((global::Ranges.RangeSet)a).IsEmpty();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGrid(object a)
		{
			return ((global::CellHosting.CellHost)a).Grid;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RangeModel.TextRange GetCellBounds(object a, global::CellLayout.CellBounds b)
		{
			return ((GridControls.GridBase2)a).GetAreaRange(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGraphics(object a)
		{
			return ((Events.GridSelection.GridSelectionEventArgs)a).Cell();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetClipBrush(object a)
		{
			return ((GraphicsScopes.GraphicsScope)a).Buffer();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Color GetBackColor(object a)
		{
			return ((global::CellHosting.CellHost)a).BackColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateBrush(object a, global::System.Drawing.Color b)
		{
			return ((BrushCache.BrushCache2)a).GetBrush(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPaintGrid(object a)
		{
			return ((Events.GridSelection.GridSelectionEventArgs)a).Grid;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static CellAddressing.GridPosition GetCellIndex(object a)
		{
			return ((global::CellHosting.CellHost)a).GetCurrentCell();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Rectangle GetCellRectangle(object a, CellAddressing.GridPosition b)
		{
			return ((GridControls.GridBase2)a).GetCellBounds(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Rectangle GetBoundsOf(object a, RangeModel.TextRange b)
		{
			return ((GridControls.GridBase2)a).GetRangeBounds(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool RectanglesEqual(global::System.Drawing.Rectangle a, global::System.Drawing.Rectangle b)
		{
			// Rectangle equality compares X, Y, Width and Height, so only a zero rectangle at the
			// origin counts as Empty.
			return a == b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ExcludeFromRegion(object a, global::System.Drawing.Rectangle b)
		{
			((global::System.Drawing.Region)a).Exclude(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTargetGraphics(object a)
		{
			return ((GraphicsScopes.GraphicsScope)a).Graphics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillRegionWith(object a, object b, object c)
		{
			((global::System.Drawing.Graphics)a).FillRegion((global::System.Drawing.Brush)b, (global::System.Drawing.Region)c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCount(object a)
		{
			return ((global::Ranges.RangeSet)a).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static App.Borders.CellBorder GetRowState(object a)
		{
			return ((global::CellHosting.CellHost)a).Border;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.RectangleF ToRectangleF(global::System.Drawing.Rectangle a)
		{
			// Rectangle converts implicitly to RectangleF with the same position and size.
			return a;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveNextCell(object a)
		{
			return ((global::System.Collections.IEnumerator)a).MoveNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeEnumerator(object a)
		{
			((IDisposable)a).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Color GetForeColor(object a)
		{
			return ((global::CellHosting.CellHost)a).FocusBackColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillRectangleWith(object a, object b, global::System.Drawing.Rectangle c)
		{
			((global::System.Drawing.Graphics)a).FillRectangle((global::System.Drawing.Brush)b, c);
		}
	}
}
