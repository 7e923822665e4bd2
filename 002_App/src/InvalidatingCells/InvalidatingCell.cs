/*
 * Repaints its own cell on each mouse down, up, enter and leave, after the base handler has run,
 * so the cell's drawing follows the mouse state over it. One shared object is built in the static
 * constructor and exposed as Instance.
 */
using GridBase;
using System;
using System.Windows.Forms;
using CellEvents;
using GridControls;

namespace InvalidatingCells;

public class InvalidatingCell : InteractiveControlBase
{
	public static readonly object Instance;

	public override void OnMouseDown(CellReference A_0, MouseEventArgs A_1)
	{
		base.OnMouseDown(A_0, A_1);
		((GridBase2)A_0.Grid).InvalidateCell(A_0.Position);
	}

	public override void OnMouseUp(CellReference A_0, MouseEventArgs A_1)
	{
		base.OnMouseUp(A_0, A_1);
		((GridBase2)A_0.Grid).InvalidateCell(A_0.Position);
	}

	public override void OnMouseEnter(CellReference A_0, EventArgs A_1)
	{
		base.OnMouseEnter(A_0, A_1);
		((GridBase2)A_0.Grid).InvalidateCell(A_0.Position);
	}

	public override void OnMouseLeave(CellReference A_0, EventArgs A_1)
	{
		base.OnMouseLeave(A_0, A_1);
		((GridBase2)A_0.Grid).InvalidateCell(A_0.Position);
	}

    static InvalidatingCell()
    {
        // The shared object has no instance fields, so it can serve any number of cells.
        Instance = new InvalidatingCell();
    }
}
