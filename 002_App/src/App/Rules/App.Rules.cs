/*
 * Forms the abstract base for rules: construction runs the diagnostics bootstrapper and registers
 * the instance, and each subclass decides which text ranges it matches and how it draws for a grid
 * selection event.
 */
namespace App.Rules
{
	using NodeTree;
	using ColumnVisibility;
	using RangeModel;
	using Events.GridSelection;
	using App.Cells;
	using CellAddressing;
	using Transforms;
	using System.Runtime.CompilerServices;

	public abstract partial class RuleBase
	{
		#region RuleBase
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected RuleBase()
		{
			Diagnostics2.Bootstrapper.Initialize();
			RegisterInstance(this);
		}
		#endregion

		#region Matches
		/// <summary>
		/// CellRangeRule implements this as an overlap test against its own Range.
		/// </summary>
		public abstract bool Matches(TextRange p0);
		#endregion

		#region Draw
		public abstract void Draw(Events.GridSelection.GridSelectionEventArgs p0);
		#endregion
		internal static void RegisterInstance(object a) { }
	}
}
