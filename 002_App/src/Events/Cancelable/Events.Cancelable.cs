/*
 * Adds a cancel flag to source-carrying event args; the flag reads false until some code sets it,
 * since a bool field starts out false.
 */
using Events.Base;

namespace Events.Cancelable
{
    public partial class CancelableEventArgs : Events.Base.SourceEventArgs
    {
        private bool cancel;
        public bool Cancel { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return cancel; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { cancel = value; } }
    }
}
