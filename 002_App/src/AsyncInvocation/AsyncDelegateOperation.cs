/*
 * Runs the overridable DoWork asynchronously. BeginOperation starts the delegate with BeginInvoke
 * and the base class's completion callback, and EndOperation calls EndInvoke on that same delegate
 * with the result of that call.
 */
using System;

namespace AsyncInvocation
{
    public class AsyncDelegateOperation:AsyncOperations.AsyncOperationBase
    {
        private delegate void WorkHandler();

        private object workHandler;

        public AsyncDelegateOperation()
        {
            // The delegate that BeginOperation invokes on a pool thread runs DoWork.
            this.workHandler = new WorkHandler(this.DoWork);
        }

        protected override void BeginOperation(AsyncCallback a)
        {
            ((WorkHandler) this.workHandler).BeginInvoke(a, new object());
        }

        protected virtual void DoWork()
        {
        }

        /// <summary>
        /// EndInvoke waits for the call to finish and rethrows any exception that DoWork raised.
        /// </summary>
        protected override void EndOperation(IAsyncResult a)
        {
            ((WorkHandler) this.workHandler).EndInvoke(a);
        }
    }
}
