/*
 * Selects the clicked cell's row once the base click handling has run.
 */
using System;
using CellEvents;
using GridBase;
using GridControls;
using CellHosting;

namespace App.Controls3
{
    public class SelectButton : InteractiveControlBase
    {
    	public override void OnClick(CellReference cell, EventArgs e)
    	{
            base.OnClick(cell, e);

            // Both casts throw InvalidCastException unless the grid is a GridBase2 whose
            // SelectionHost is a CellHost.
            var tviChildren = (CellHost)((GridBase2)cell.Grid).SelectionHost;
            tviChildren.SetRowSelected(cell.Position.GetRow(), true);
    	}
    }
}
