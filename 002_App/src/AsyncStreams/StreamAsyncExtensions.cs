/*
 * Adapts streams and WebRequest calls to task-based async code. The copy loop reads and writes
 * chunks through the ReadAsync and WriteAsync wrappers, reporting the running byte total after
 * each write. Begin/End request pairs become tasks through FromAsyncResult; RunFromAsync starts
 * that through TaskDelay.Run and flattens the nested task with Unwrap. WithTimeout races a task
 * against a one-shot timer, and whichever finishes first completes a shared TaskCompletionSource.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using AsyncTimers;
using AwaiterFactories;
using Localization3;

namespace AsyncStreams
{
    public static partial class StreamAsyncExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Threading.Tasks.Task CopyToAsync(this System.Object source, System.Object destination, System.Int32 bufferSize = 65536)
        {
            // Convenience overload with no progress reporting and a token that never cancels.
            return source.CopyToAsync(destination, null, (System.Threading.CancellationToken.None), bufferSize);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async System.Threading.Tasks.Task CopyToAsync(this System.Object source, System.Object destination, IProgress<System.Int32> progress, System.Threading.CancellationToken cancellationToken, System.Int32 bufferSize = 65536)
        {
            // The casts throw InvalidCastException if either argument is not a Stream.
            System.IO.Stream sourceStream = (System.IO.Stream)source;
            System.IO.Stream destinationStream = (System.IO.Stream)destination;
            // Checked once before the buffer is allocated, so a token that is already cancelled
            // allocates and reads nothing.
            cancellationToken.ThrowIfCancellationRequested();
            byte[] buffer = new byte[bufferSize];
            System.Int32 bytesCopied = 0;
            System.Int32 bytesRead;
            // A read that returns 0 means the source is exhausted and ends the loop.
            while ((bytesRead = await ReadAsync(sourceStream, buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
            {
                // Checked after each read but before its write, so on cancellation the chunk just
                // read is never written.
                cancellationToken.ThrowIfCancellationRequested();
                await WriteAsync(destinationStream, buffer, 0, bytesRead).ConfigureAwait(false);
                // Progress is cumulative, not per chunk: with 65536-byte buffers filled twice, it
                // reports 65536 and then 131072.
                bytesCopied += bytesRead;
                if (progress != null)
                {
                    progress.Report(bytesCopied);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Threading.Tasks.Task<T> FromAsyncResult<T>(System.Func<System.AsyncCallback, System.Object, System.IAsyncResult> begin, System.Func<System.IAsyncResult, T> end)
        {
            // Passes null as the async state object, because the begin and end delegates already
            // carry everything they need.
            return System.Threading.Tasks.Task.Factory.FromAsync<T>(begin, end, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static System.Threading.Tasks.Task<T> RunFromAsync<T>(System.Func<System.AsyncCallback, System.Object, System.IAsyncResult> begin, System.Func<System.IAsyncResult, T> end)
        {
            // The task from TaskDelay.Run wraps the FromAsync task, so Unwrap awaits both levels
            // and yields the inner result.
            return Unwrap<T>(TaskDelay.Run<System.Threading.Tasks.Task<T>>(() => FromAsyncResult(begin, end)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Threading.Tasks.Task<System.IO.Stream> GetRequestStreamAsync(this System.Object request)
        {
            // Both halves are bound to the same request instance, as the Begin/End pattern
            // requires.
            return RunFromAsync<System.IO.Stream>(((System.Net.WebRequest)request).BeginGetRequestStream, ((System.Net.WebRequest)request).EndGetRequestStream);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Threading.Tasks.Task<System.Net.WebResponse> GetResponseAsync(this System.Object request)
        {
            return RunFromAsync<System.Net.WebResponse>(((System.Net.WebRequest)request).BeginGetResponse, ((System.Net.WebRequest)request).EndGetResponse);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async System.Threading.Tasks.Task<TResult> Unwrap<TResult>(this System.Threading.Tasks.Task<System.Threading.Tasks.Task<TResult>> task)
        {
            if (task == null)
                throw new System.ArgumentNullException(StringTable.GetFormatName(91498));
            // The outer await yields the inner task and the second await yields its result. A
            // fault or cancellation at either level is rethrown.
            return await (await task.ConfigureAwait(false)).ConfigureAwait(false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async System.Threading.Tasks.Task UnwrapTask(this System.Threading.Tasks.Task<System.Threading.Tasks.Task> task)
        {
            if (task == null)
                throw new System.ArgumentNullException(StringTable.GetFormatName(91510));
            await (await task.ConfigureAwait(false)).ConfigureAwait(false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Threading.Tasks.Task<T> WithTimeout<T>(this System.Threading.Tasks.Task<T> task, System.Int32 timeout)
        {
            System.Threading.Tasks.TaskCompletionSource<T> completionSource = new System.Threading.Tasks.TaskCompletionSource<T>();
            System.Threading.Timer timer = null;
            // The timer is created disabled, with an infinite due time, so the callback cannot run
            // before the timer variable it disposes has been assigned.
            timer = new System.Threading.Timer((object state) =>
            {
                timer.Dispose();
                // Using TrySet lets the timer and the continuation both attempt completion, and
                // only the first one wins. The original task keeps running after a timeout.
                completionSource.TrySetException(new System.TimeoutException());
            }, null, System.Threading.Timeout.Infinite, int.MaxValue);
            // The timeout is in milliseconds. A period of int.MaxValue, together with the
            // self-dispose, makes the timer fire once in practice.
            timer.Change(timeout, int.MaxValue);
            task.ContinueWith(delegate (System.Threading.Tasks.Task<T> res)
            {
                timer.Dispose();
                if (res.IsFaulted)
                {
                    // res.Exception is an AggregateException, so awaiting the returned task throws
                    // that aggregate rather than the original exception.
                    completionSource.TrySetException(res.Exception);
                    return;
                }
                // A canceled task cancels the returned task rather than reading Result.
                if (res.IsCanceled)
                {
                    completionSource.TrySetCanceled();
                    return;
                }
                completionSource.TrySetResult(res.Result);
            });
            return completionSource.Task;
        }
        /// <summary>
        /// This is a synchronous write, unlike the WriteAsync wrapper below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteBytes(System.Object stream, System.Object buffer, System.Int32 offset, System.Int32 count)
        {
            ((System.IO.Stream)stream).Write((System.Byte[])buffer, offset, count);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetTaskFactory()
        {
            return System.Threading.Tasks.Task.Factory;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Threading.CancellationToken GetNoCancellationToken()
        {
            return System.Threading.CancellationToken.None;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Threading.Tasks.Task<System.Int32> ReadAsync(System.Object stream, System.Byte[] buffer, System.Int32 offset, System.Int32 count)
        {
            // No cancellation token is passed here, so an individual read cannot be interrupted;
            // the copy loop checks cancellation only between reads.
            return ((System.IO.Stream)stream).ReadAsync(buffer, offset, count);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Threading.Tasks.Task WriteAsync(System.Object stream, System.Byte[] buffer, System.Int32 offset, System.Int32 count)
        {
            return ((System.IO.Stream)stream).WriteAsync(buffer, offset, count);
        }
    }
}
