/*
 * Event arguments that carry an activity through the base class and an exception that is set after
 * construction.
 */
using System;
using System.Runtime.CompilerServices;
using ValueEvents;

namespace ErrorEvents
{
    public class ExceptionEventArgs : ValueChangedEventArgs
    {
        private object exception;

        public ExceptionEventArgs(Workflow.Activity activity) : base(activity)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Exception GetException()
        {
            // This returns null until SetException has been called.
            return (Exception)exception;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetException(Exception a)
        {
            exception = a;
        }
    }
}
