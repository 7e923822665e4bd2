using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace GridControls
{
	public abstract partial class GridBase2
	{
		/// <summary>
		/// The iterator over the four areas' ranges in view: its state, the grid it reads and the
		/// range it yields.
		/// </summary>
		private sealed partial class CellEnumerator
		{
			private int state;
			private RangeModel.TextRange current;
			private RangeModel.TextRange Inner;
			private int initialThreadId;
			internal GridBase2 Owner;

			IEnumerator<RangeModel.TextRange> IEnumerable<RangeModel.TextRange>.GetEnumerator()
			{
				// The first enumeration on the creating thread reuses this object; any other gets
				// a fresh copy starting from the first area.
				if (state == -2 && initialThreadId == Thread.CurrentThread.ManagedThreadId)
				{
					state = 0;
					return this;
				}
				CellEnumerator copy = new CellEnumerator(0);
				copy.Owner = Owner;
				return copy;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<RangeModel.TextRange>)this).GetEnumerator();
			}
		}
	}
}
