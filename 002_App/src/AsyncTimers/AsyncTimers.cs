/*
 * Supplies task helpers built on TaskCompletionSource: delays driven by a one-shot
 * System.Threading.Timer, already-completed tasks, tasks started on the default TaskFactory, and a
 * WhenAny over a sequence of tasks. Each Delay overload turns its argument into milliseconds and
 * reaches DelayCore through CreateDelayTask. DelayCore shares one DelayState between the timer
 * callback and the cancellation callback, and whichever TrySet call runs first decides the
 * outcome. WhenAny gives each enumerated task a WhenAnyItem whose state machine awaits it and
 * reports into one shared WhenAnyState.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using ResultAwaiters;
using AwaiterFactories;
using AsyncVoidBuilders;
namespace AsyncTimers {
public static partial class TaskDelay {
[MethodImpl(MethodImplOptions.NoInlining)]
public static System.Threading.Tasks.Task Delay(int a)
{
        // The int goes to the timer as is; only the TimeSpan overloads pass through the overflow
        // check in ToMilliseconds.
        return (System.Threading.Tasks.Task)CreateDelayTask(a, NoCancellationToken());
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static System.Threading.Tasks.Task Delay(System.TimeSpan a)
{
        return (System.Threading.Tasks.Task)CreateDelayTask(ToMillisecondsChecked(a), NoCancellationToken());
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static Task Delay(TimeSpan a, CancellationToken b)
{
        return (Task)CreateDelayTask(ToMillisecondsChecked(a), b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static Task DelayCore(int millisecondsDelay, CancellationToken cancellationToken){
        DelayState state = new DelayState();
        state.Completion = new TaskCompletionSource<int>();
        // The timer is created with an infinite due time and armed afterwards, so state.timer is
        // assigned before any callback can run; with a zero delay passed directly here,
        // OnTimerElapsed could find timer still null when it disposes it.
        state.timer = new Timer(new TimerCallback(state.OnTimerElapsed), null, Timeout.Infinite, -1);
        // A period of -1 makes the timer fire once.
        state.timer.Change(millisecondsDelay, -1);
        // If the token is already canceled, Register runs this callback at once, so the returned
        // task is already canceled; otherwise cancellation and the timer race, and the later
        // TrySet call has no effect.
        cancellationToken.Register(() => { state.timer.Dispose(); state.Completion.TrySetCanceled(); });
        return state.Completion.Task;
}
/// <summary>
/// The checked cast truncates, so 1.5 seconds gives 1500, while 30 days gives 2,592,000,000, which
/// exceeds int.MaxValue (2,147,483,647) and becomes an ArgumentOutOfRangeException.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static int ToMilliseconds(TimeSpan delay){try{return checked((int)delay.TotalMilliseconds);}catch(OverflowException){throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(92738));}}
[MethodImpl(MethodImplOptions.NoInlining)]
public static Task<T> FromResult<T>(object result){
        TaskCompletionSource<T> completion=new TaskCompletionSource<T>();
        // The cast throws InvalidCastException if result is not a T, and unboxing a null result
        // fails when T is a value type.
        completion.SetResult((T)result);
        return completion.Task;
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static Task<T> Run<T>(Func<T> function){
        return Task<T>.Factory.StartNew(function);
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static Task StartOnDefaultFactory(object action){
// The action must be an Action; StartFactoryTask casts it and throws InvalidCastException
// otherwise.
return (Task)StartFactoryTask(GetTaskFactory(), action);
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static Task<Task<T>> WhenAny<T>(IEnumerable<Task<T>> tasks){WhenAnyState<T> state;state=new WhenAnyState<T>();
// The loop stops enumerating as soon as some item has completed the shared source. An empty
// sequence leaves Completion unset, so the returned task never completes.
state.Completion=new TaskCompletionSource<Task<T>>();foreach(Task<T> task in tasks){WhenAnyItem<T> item;item=new WhenAnyItem<T>();item.Parent=state;if(state.Completion.Task.IsCompleted)return state.Completion.Task;
        item.captured=task;
        // Starts the item's state machine, which awaits captured and reports into Parent.
        new Action(item.OnAntecedentCompleted).Invoke();
}return state.Completion.Task;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static CancellationToken NoCancellationToken(){return CancellationToken.None;}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object CreateDelayTask(int millisecondsDelay, CancellationToken cancellationToken){return DelayCore(millisecondsDelay, cancellationToken);}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int ToMillisecondsChecked(TimeSpan delay){return ToMilliseconds(delay);}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetTaskFactory(){return Task.Factory;}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object StartFactoryTask(object a, object b)=>((TaskFactory)a).StartNew((Action)b);
private sealed partial class DelayState {public TaskCompletionSource<int> Completion;public Timer timer;
/// <summary>
/// OnTimerElapsed disposes the timer and then completes the source with 0, so a finished delay
/// always carries the result 0.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public DelayState(){ EnsureLoaded();RegisterInstance(this); }[MethodImpl(MethodImplOptions.NoInlining)]
public void OnTimerElapsed(object param0){DisposeTimer(timer);Completion.TrySetResult(0);}

[MethodImpl(MethodImplOptions.NoInlining)]
 internal static void EnsureLoaded(){Diagnostics2.Bootstrapper.Initialize();}

[MethodImpl(MethodImplOptions.NoInlining)]
 internal static void DisposeTimer(object a)=>((Timer)a).Dispose();

[MethodImpl(MethodImplOptions.NoInlining)]
 internal static void RegisterInstance(object a){}}

private sealed class WhenAnyState<T>{public TaskCompletionSource<Task<T>> Completion;
[MethodImpl(MethodImplOptions.NoInlining)]
public WhenAnyState(){ Diagnostics2.Bootstrapper.Initialize(); }}

private sealed class WhenAnyItem<T>{public WhenAnyState<T> Parent;public Task<T> captured;
[MethodImpl(MethodImplOptions.NoInlining)]
public WhenAnyItem(){ Diagnostics2.Bootstrapper.Initialize(); }
[MethodImpl(MethodImplOptions.NoInlining)]
[DebuggerStepThrough()]
[AsyncStateMachine(typeof(TaskDelay.WhenAnyItem<>.CompletionStateMachine))]
public void OnAntecedentCompleted(){
        TaskDelay.WhenAnyItem<T>.CompletionStateMachine stateMachine=default(TaskDelay.WhenAnyItem<T>.CompletionStateMachine);
        stateMachine.Owner=this;
        stateMachine.Builder=AsyncVoidBuilder.hC8UxEVHfMG();
        stateMachine.State=-1;
        AsyncVoidBuilder builder=stateMachine.Builder;
        builder.HfMUxKLqeFG<TaskDelay.WhenAnyItem<T>.CompletionStateMachine>(ref stateMachine);
}
[StructLayout(LayoutKind.Auto)]
private struct CompletionStateMachine:IAsyncStateMachine{public int State;
public AsyncVoidBuilder Builder;
public TaskDelay.WhenAnyItem<T> Owner;
ValueAwaiter<T> Awaiter;
[MethodImpl(MethodImplOptions.NoInlining)]
 void IAsyncStateMachine.MoveNext(){
        try{
                try{
                        ValueAwaiter<T> awaiter;
                        // State 0 means MoveNext is resuming after a suspension, so the stored
                        // awaiter is taken back and the field cleared.
                        if(State==0){
                                awaiter=Awaiter;
                                Awaiter=default(ValueAwaiter<T>);
                                State=-1;
                        }else{
                                awaiter=AwaiterFactory.ToValueAwaiter<T>(Owner.captured);
                                if(!awaiter.h0gUxGuUUPy()){
                                        State=0;
                                        Awaiter=awaiter;
                                        // When h0gUxGuUUPy returns false, the awaiter and State 0
                                        // are saved and the builder is asked to call MoveNext
                                        // again later.
                                        Builder.hAMUxtcbd4O<ValueAwaiter<T>, TaskDelay.WhenAnyItem<T>.CompletionStateMachine>(ref awaiter,ref this);
                                        return;
                                }
                        }
                        awaiter.SQlUxXpw5hn();
                        // Both this TrySetResult and the TrySetException below succeed only for
                        // the first item to reach them; later items leave the result unchanged.
                        Owner.Parent.Completion.TrySetResult(Owner.captured);
                }catch(Exception ex){Owner.Parent.Completion.TrySetException(ex);}
        }catch(Exception error){State=-2;Builder.er2Ux3t68yn(error);return;}
        // State -2 marks the machine as finished before the builder is told of normal completion.
        State=-2;
        Builder.CWyUxkcgrlP();
}
[MethodImpl(MethodImplOptions.NoInlining)]
[DebuggerHidden()]
 void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine){Builder.smoUxDgE1as(stateMachine);}}}}}
