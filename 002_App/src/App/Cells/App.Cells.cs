/*
 * Holds a rule that matches any text range overlapping its own Range and draws nothing for a
 * selection event.
 */
namespace App.Cells
{
	using Events.GridSelection;
	using RangeModel;
	using Transforms;
	using App.Rules;
	using System;
	using System.Runtime.CompilerServices;

	public class CellRangeRule : RuleBase
	{
		#region range
		private TextRange range;
		#endregion

		#region Range
		public TextRange Range
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return range;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				range = value;
			}
		}
		#endregion

		#region Matches
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Matches(TextRange a)
		{
			// The test is delegated entirely to TextRange.OverlapsWith, so whatever counts as
			// overlap there, including edge-touching ranges, decides the match here.
			return Range.OverlapsWith(a);
		}
		#endregion

		#region Draw
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Draw(Events.GridSelection.GridSelectionEventArgs a)
		{
		}
		#endregion
	}
}
