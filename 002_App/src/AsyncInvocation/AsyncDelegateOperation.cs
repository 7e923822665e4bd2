using System;

namespace AsyncInvocation
{
    public class AsyncDelegateOperation:AsyncOperations.AsyncOperationBase
    {
        private delegate void WorkHandler();

        private object workHandler;

        /// <summary>
        /// Fresh state object per call; the callback ignores it.
        /// </summary>
        protected override void BeginOperation(AsyncCallback a)
        {
            ((WorkHandler) this.workHandler).BeginInvoke(a, new object());
        }

        protected virtual void DoWork()
        {
        }

        /// <summary>
        /// EndInvoke must receive the result from this delegate's BeginInvoke.
        /// </summary>
        protected override void EndOperation(IAsyncResult a)
        {
            ((WorkHandler) this.workHandler).EndInvoke(a);
        }
    }
}
