using System;
using System.Runtime.CompilerServices;
using CellEvents;
using GridBase;
using GridControls;
using CellHosting;

namespace GridCellClick
{
	/// <summary>
	/// Behaviour that, on a click, selects the clicked column's cell in the grid's selection host.
	/// </summary>
	public class CellClickBehavior : InteractiveControlBase
	{
		/// <summary>
		/// Shared instance created in the static constructor after bootstrap.
		/// </summary>
		public static readonly object Instance;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CellClickBehavior()
		{
			EnsureBootstrapped();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnClick(CellReference cell, EventArgs e)
		{
			base.OnClick(cell, e);
			// The base handler runs first; the column is then selected through the grid's host,
			// with the flag always true.
			SelectCellInColumn(GetSelectedCellFromView(cell.Grid), cell.Position.Column, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CellClickBehavior()
		{
			EnsureBootstrapped();
			Instance = new CellClickBehavior();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureBootstrapped()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedCellFromView(object grid)
		{
			return ((GridBase2)grid).Host;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SelectCellInColumn(object host, int column, bool value)
		{
			((CellHost)host).SetColumnSelected(column, value);
		}
	}
}
