/*
 * When the pointer moves over a cell, asks PartLocator which part of the cell's bounds the point
 * falls in, and applies the hover cursor only when that part is Inside. Leaving the cell restores
 * the cursor, and a closing request sets the host's cursor row to the cell's row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CellAddressing;
using CellHosting;
using Drawing.Regions;


namespace PointerControls
{
	public class HitTestPanel : GridBase.InteractiveControlBase
	{
		public static readonly object Prototype = new HitTestPanel();
		
		public App.Borders.CellBorder PartLocator = new App.Borders.CellBorder(HitRegion.Inside, System.Drawing.Color.Black);
		
		object hoverCursor = DefaultFactory.Create();

		public override void OnMouseMove(CellEvents.CellReference a, System.Windows.Forms.MouseEventArgs b)
		{
			System.Drawing.Rectangle cellBounds;
			System.Drawing.Point mousePoint;
			
			HitRegion part;
			
			bool flag;
			
			float offset;
			
			base.OnMouseMove(a, b);
			
			cellBounds = a.Grid.GetCellBounds(a.Position);
			
			mousePoint = new System.Drawing.Point(b.X, b.Y);

			part = PartLocator.GetPointPartType(cellBounds, mousePoint, out offset);

			flag = part != HitRegion.Inside;

			// Any part other than Inside returns early, so the cursor is left as it was.
			if(flag)
			{
				return;
			}

			((CursorEffects.HoverCursorControl)hoverCursor).ApplyHoverCursor(a, b);


		}
		
		public override void OnMouseLeave(CellEvents.CellReference a, System.EventArgs b)
		{
			base.OnMouseLeave(a, b);
			
			((CursorEffects.HoverCursorControl)hoverCursor).RestoreCursor(a, b);
		}

		public override void OnClosingRequested(CellEvents.CellReference a, System.ComponentModel.CancelEventArgs b)
		{
			// The base handler runs first; after it, the host receives the row of the cell being
			// closed.
			base.OnClosingRequested(a, b);

			((CellHost)a.Grid.Source).SetCursorRow(a.Position.GetRow());

		}

	}
}
