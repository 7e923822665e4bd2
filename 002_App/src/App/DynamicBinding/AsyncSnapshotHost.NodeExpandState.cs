/*
 * Runs an async handler body as a hand-built state machine. When the host's dockPanel is set, it
 * starts the host's InitializeAsync, awaits its bool outcome through a ValueAwaiter, throws the
 * value away and completes the void builder. When dockPanel is null it completes at once.
 * DelegateCache and the static helpers below cast their object argument to the host or catalog and
 * call one method on it, or return a fixed bool.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Docking.Contracts;
using Docking.Handles;
using AsyncVoidBuilders;
using ResultAwaiters;
using AwaiterFactories;

namespace App.DynamicBinding
{
	public partial class AsyncSnapshotHost : HotkeyForm
	{
		private partial struct DelegateCache : IAsyncStateMachine
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object InvokeExecute(object host)
			{
				return ((AsyncSnapshotHost)host).CreateHandleWrapper();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object InvokeRequestData(object catalog)
			{
				return ((SolutionCatalog)catalog).ApplySolutionAsync();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool GuardTrue()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool GuardFalse()
			{
				return false;
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private struct NodeExpandState : IAsyncStateMachine
		{
			/// <summary>
			/// Zero means resume after the await, -2 means finished, and -3 skips the body straight
			/// to completion; any other value runs the body from the start.
			/// </summary>
			public int state;

			public AsyncVoidBuilder builder;

			public AsyncSnapshotHost host;

			public object sender;

			public EventArgs eventArgs;

			/// <summary>
			/// Holds the pending awaiter across the suspension so the resumed MoveNext can read its
			/// result.
			/// </summary>
			private ValueAwaiter<bool> awaiter;

			private object pendingResult;

			[MethodImpl(MethodImplOptions.NoInlining)]
			void IAsyncStateMachine.MoveNext()
			{
				int num = state;
				try
				{
					if (num != -3)
					{
						ValueAwaiter<bool> valueAwaiter;
						if (num == 0)
						{
							valueAwaiter = awaiter;
							// The stored copy is reset before GetResult so the struct keeps no
							// awaiter once resumed.
							awaiter = default(ValueAwaiter<bool>);
							state = -1;
							valueAwaiter.GetResult();
						}
						else if (host.dockPanel != null)
						{
							valueAwaiter = AwaiterFactory.ToValueAwaiter<bool>(TaskExtensions2.TaskExtensions2.ToAwaitable(InvokeGetSource(host), null));
							if (!valueAwaiter.IsCompleted)
							{
								state = 0;
								awaiter = valueAwaiter;
								// State 0 and the saved awaiter must be set before scheduling,
								// because the builder calls MoveNext again on completion and that
								// call takes the resume branch.
								builder.AwaitUnsafeOnCompleted<ValueAwaiter<bool>, NodeExpandState>(ref valueAwaiter, ref this);
								return;
							}
							// Already finished, so the result is taken synchronously without
							// suspending.
							valueAwaiter.GetResult();
						}
					}
				}
				catch (Exception exception)
				{
					// Failures from starting the work or from GetResult go to the builder instead
					// of escaping MoveNext.
					state = -2;
					builder.SetException(exception);
					return;
				}
				state = -2;
				builder.SetResult();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				builder.SetStateMachine(stateMachine);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object InvokeGetSource(object host)
			{
				return ((AsyncSnapshotHost)host).InitializeAsync();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsCompletedTrue()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsCompletedFalse()
			{
				return false;
			}
		}
	}
}
