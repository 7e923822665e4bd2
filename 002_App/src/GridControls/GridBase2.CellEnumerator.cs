/*
 * Produces up to four text ranges, one for each side of the owning grid's cell bounds, queried in
 * the order Left, Top, Right, Bottom. Each range comes from the grid's ComputeSelectionRange, and
 * any range whose IsEmpty is true is skipped. The state field holds which side to query next, and
 * current holds the range last yielded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GridControls
{
	public abstract partial class GridBase2 : global::DrawingModel.ScrollHostControl
	{
		private sealed partial class CellEnumerator : IEnumerable, IEnumerable<RangeModel.TextRange>, IEnumerator<RangeModel.TextRange>, IDisposable, IEnumerator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			bool IEnumerator.MoveNext()
			{
				// Each case sets state to -1 before querying, so if the call throws, later
				// MoveNext calls return false. For example, if Left is empty and Top is not, the
				// first call returns Top and leaves state at 2.
				switch (state)
				{
				case 0:
					state = -1;
					Inner = GetInnerEnumerator(Owner, global::CellLayout.CellBounds.Left);
					if (!Inner.IsEmpty())
					{
						current = Inner;
						state = 1;
						return true;
					}
					// Falls through to the next side in the same call, so an empty range never
					// stops the sequence early.
					goto case 1;
				case 1:
					state = -1;
					Inner = GetInnerEnumerator(Owner, global::CellLayout.CellBounds.Top);
					if (!Inner.IsEmpty())
					{
						current = Inner;
						state = 2;
						return true;
					}
					goto case 2;
				case 2:
					state = -1;
					Inner = GetInnerEnumerator(Owner, global::CellLayout.CellBounds.Right);
					if (!Inner.IsEmpty())
					{
						current = Inner;
						state = 3;
						return true;
					}
					goto case 3;
				case 3:
					state = -1;
					Inner = GetInnerEnumerator(Owner, global::CellLayout.CellBounds.Bottom);
					if (!Inner.IsEmpty())
					{
						current = Inner;
						state = 4;
						return true;
					}
					// An empty Bottom range ends the sequence here.
					return false;
				// Reached after Bottom was yielded; there are no further sides.
				case 4:
					state = -1;
					return false;
				default:
					return false;
				}
			}

			[DebuggerHidden]
			RangeModel.TextRange IEnumerator<RangeModel.TextRange>.Current
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
                    return current;
				}
			}

			[DebuggerHidden]
			[MethodImpl(MethodImplOptions.NoInlining)]
			void IEnumerator.Reset()
			{
				// The sequence cannot be rewound; a new instance is needed to enumerate again.
				throw new NotSupportedException();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			void IDisposable.Dispose()
			{
			}

			[DebuggerHidden]
			object IEnumerator.Current
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
				    return current;
				}
			}

			[DebuggerHidden]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public CellEnumerator(int state)
			{
				RunCleanup();
				this.state = state;
				initialThreadId = GetManagedThreadId(GetCurrentThread());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static RangeModel.TextRange GetInnerEnumerator(object A, global::CellLayout.CellBounds P_1)
			{
			    // A must be a GridBase2, or the cast throws InvalidCastException.
			    return ((GridBase2)A).ComputeSelectionRange(P_1);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunCleanup()
			{
				Diagnostics2.Bootstrapper.Initialize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCurrentThread()
			{
				return Thread.CurrentThread;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetManagedThreadId(object A)
			{
				return ((Thread)A).ManagedThreadId;
			}
		}
	}
}
