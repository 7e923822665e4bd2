/*
 * Gives a bool view of whether ViewState.Done is the binding found for ViewState, turning it on by
 * subscribing Done and off by unsubscribing it.
 */
namespace StatusViews
{
    public class StatusView : Bindings2.ModelViewBinding
    {
        public bool IsDoneState()
        {
            return (object)FindBinding(typeof(global::States.ViewState)) ==
                   global::States.ViewState.Done;
        }

        public void UpdateStatus(bool value)
        {
            // When the state already matches, no call is made, so Done is never subscribed twice
            // in a row.
            if (value == IsDoneState())
            {
                return;
            }
            if (value)
            {
                Subscribe((global::Controls.Events.ComponentBase)global::States.ViewState.Done);
            }
            else
            {
                Unsubscribe((global::Controls.Events.ComponentBase)global::States.ViewState.Done);
            }
        }
    }
}
