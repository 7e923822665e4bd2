/*
 * Responds to a grid cell's closing request by running the base handling and then asking the
 * grid's selection host whether the cell's column is selected. A shared Instance is built once,
 * and each construction runs the diagnostics bootstrapper.
 */
using System.ComponentModel;

namespace App.Grid.Handlers
{
    public class GridCellHandler : GridBase.InteractiveControlBase
    {
        
        public static readonly object Instance;
        
        static GridCellHandler()
        {
			InitializeHooks();
			// The bootstrapper runs here and again in the instance constructor this line calls.
			Instance = new GridCellHandler();
        }
        
        public GridCellHandler() : base()
        {
			InitializeHooks();
        }
        
        public override void OnClosingRequested(
        	CellEvents.CellReference cell
        	, System.ComponentModel.CancelEventArgs cancelEventArgs
        	)
        {
			base.OnClosingRequested(cell, cancelEventArgs);

			// The casts in both helpers throw InvalidCastException if the grid or host has another
			// type.
			ValidateColumn(GetRowValue(cell.Grid), cell.Position.Column);
        }
        
        internal static void InitializeHooks()
        {
			Diagnostics2.Bootstrapper.Initialize();
        }
        
        internal static object GetRowValue(object grid)
        {
			return ((GridControls.GridBase2)grid).SelectionHost;
        }
        
        internal static bool ValidateColumn(object host, int column)
        {
			return ((global::CellHosting.CellHost)host).IsColumnSelected(column);
        }
    }
}
