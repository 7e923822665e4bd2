/*
 * Event arguments that hold a Workflow Activity, given at construction and replaceable through
 * SetValue. ExceptionEventArgs extends this class.
 */
using System;
using System.Runtime.CompilerServices;
using Workflow;

namespace ValueEvents
{
    public class ValueChangedEventArgs : EventArgs
    {
        private object value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValueChangedEventArgs(Activity activity)
        {
            value = activity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Activity GetValue()
        {
            // The value is stored as object and cast back here.
            return (Activity)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(Activity activity)
        {
            value = activity;
        }
    }
}
