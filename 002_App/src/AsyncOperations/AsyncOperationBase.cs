/*
 * Activity that starts an asynchronous operation in Run, with OnOperationCompleted as its
 * callback. The callback stores the result and runs the child activities, and Execute later hands
 * the stored result to EndOperation.
 */
using System;
using System.Runtime.Remoting.Messaging;
using FaultBase;
using Workflow;

namespace AsyncOperations
{
    public abstract class AsyncOperationBase:ActivityBase
    {
        private object asyncResult;

        protected abstract void BeginOperation(AsyncCallback callbackHandler);

        protected abstract void EndOperation(IAsyncResult result);

        protected override void ReleaseResources()
        {
            base.ReleaseResources();
            // Drops the stored result so that a finished operation's result is not kept after
            // release.
            this.asyncResult = null;
        }

        private void OnOperationCompleted(IAsyncResult a)
        {
            this.asyncResult = a;

            if (this.asyncResult == null)
            {
                // A null result throws here, before any child activity runs.
                throw new BaseFault(Localization3.StringTable.GetFormatName(210442));
            }

            this.RunChildren();
        }

        protected override void Execute()
        {
            this.EndOperation((IAsyncResult) this.asyncResult);
        }

        protected override void Run()
        {
            this.BeginOperation(new AsyncCallback(this.OnOperationCompleted));
        }
    }
}
