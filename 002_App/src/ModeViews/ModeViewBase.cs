/*
 * Gives a bool view of whether ViewState.Final is the binding found for ViewState, turning it on
 * by subscribing Final and off by unsubscribing it.
 */
namespace ModeViews
{
    public abstract class ModeViewBase : Bindings2.ModelViewBinding
    {
        public bool IsFinalState()
        {
            return (object)FindBinding(typeof(global::States.ViewState)) ==
                   global::States.ViewState.Final;
        }

        public void ProcessState(bool value)
        {
            // When the state already matches, no call is made, so Final is never subscribed twice
            // in a row.
            if (value == IsFinalState())
            {
                return;
            }
            if (value)
            {
                Subscribe((global::Controls.Events.ComponentBase)global::States.ViewState.Final);
            }
            else
            {
                Unsubscribe((global::Controls.Events.ComponentBase)global::States.ViewState.Final);
            }
        }
    }
}
