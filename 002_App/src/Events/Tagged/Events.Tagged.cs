/*
 * Adds an arbitrary object tag to cancelable source event args; the tag starts null and can be
 * read and replaced at any time through Tag and SetTag.
 */
using Events.Base;
using Events.Cancelable;

namespace Events.Tagged
{
    public partial class TaggedCancelableEventArgs : Events.Cancelable.CancelableEventArgs
    {
        private object tag;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public object Tag() {
            return tag;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetTag(object tag) {
            this.tag = tag;
        }
    }
}
