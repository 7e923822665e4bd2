/*
 * Enumerates the siblings that come before a node as a hand-written iterator: MoveNext starts at
 * the first child of the node's parent and steps by next sibling, stopping when it reaches the
 * node itself. One object serves as both the sequence and its enumerator. GetEnumerator hands out
 * the same instance only on the thread that created it and only while it is unstarted; otherwise
 * it returns a fresh copy that shares the origin. ThreadProbe wraps the current-thread lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using SD = System.Diagnostics;
using Collections2;
using JS = Sharpen;
using NodeTree2;
using App.Parsing;
using System.Runtime.CompilerServices;
using FentaNia;
using Diagnostics2;

namespace NodeTree2
{
	public abstract partial class Node2 : IEnumerable, IEnumerable<Node2>, IKeyedCollection<Node2>, System.Dynamic.IDynamicMetaObjectProvider, System.ICloneable, ILineInfo
	{
		private sealed partial class ThreadProbe : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<NodeTree2.Node2>, System.Collections.Generic.IEnumerator<NodeTree2.Node2>, System.IDisposable, System.Collections.IEnumerator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCurrentThread()
			{
				return System.Threading.Thread.CurrentThread;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetManagedThreadId(object thread) => ((System.Threading.Thread)thread).ManagedThreadId;
		}
		
		private sealed class NodeEnumerator : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<NodeTree2.Node2>, System.Collections.Generic.IEnumerator<NodeTree2.Node2>, System.IDisposable, System.Collections.IEnumerator
		{
			private Node2 current;
			/// <summary>
			/// State machine: -2 is an unstarted sequence, 0 means the next MoveNext begins at the
			/// parent's first child, and 1 means it advances from cursor. -1 is set while stepping
			/// and left in place at the end, so later calls return false.
			/// </summary>
			private int state;

			private int initialThreadId;

			public Node2 origin;

			public Node2 cursor;

			[System.Diagnostics.DebuggerHidden]
			[MethodImpl(MethodImplOptions.NoInlining)]
			System.Collections.Generic.IEnumerator<NodeTree2.Node2> System.Collections.Generic.IEnumerable<NodeTree2.Node2>.GetEnumerator()
			{
				NodeEnumerator enumerator;
				// Reuse this instance only once and only on its creating thread, so each foreach
				// loop, repeated or concurrent, gets its own cursor.
				if (System.Threading.Thread.CurrentThread.ManagedThreadId == initialThreadId && state == -2)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new NodeEnumerator(0);
					enumerator.origin = origin;
				}
				return enumerator;
			}

			[System.Diagnostics.DebuggerHidden]
			[MethodImpl(MethodImplOptions.NoInlining)]
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.Generic.IEnumerable<Node2>)this).GetEnumerator();

			[MethodImpl(MethodImplOptions.NoInlining)]
			bool System.Collections.IEnumerator.MoveNext()
			{
				switch (state)
				{
				case 0:
					state = -1;
					cursor = origin.Parent.First;
					break;
				case 1:
					state = -1;
					cursor = cursor.GetNextSibling();
					break;
				default:
					return false;
				}
				// Reaching origin ends the walk without yielding it. For example, children A, B, C
				// with origin C yield A then B, and origin A yields nothing.
				if (ReferenceEquals(cursor, origin))
				{
					return false;
				}
				current = cursor;
				state = 1;
				return true;
			}

			NodeTree2.Node2 System.Collections.Generic.IEnumerator<NodeTree2.Node2>.Current
			{
				[System.Diagnostics.DebuggerHidden]
				[MethodImpl(MethodImplOptions.NoInlining)]
				get => current;
			}

			[System.Diagnostics.DebuggerHidden]
			[MethodImpl(MethodImplOptions.NoInlining)]
			void System.Collections.IEnumerator.Reset() => throw new System.NotSupportedException();

			[MethodImpl(MethodImplOptions.NoInlining)]
			void System.IDisposable.Dispose()
			{
			}

			object System.Collections.IEnumerator.Current
			{
				[System.Diagnostics.DebuggerHidden]
				[MethodImpl(MethodImplOptions.NoInlining)]
				get => current;
			}

			[System.Diagnostics.DebuggerHidden]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public NodeEnumerator(int state)
			{
				this.state = state;
				// Recorded so GetEnumerator can tell whether it is being called on the creating
				// thread.
				initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
			}
		}
	}
}
