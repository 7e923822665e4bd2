/*
 * Holds two independent bool toggles, one for ViewState.Idle and one for BusyState.Busy. Each
 * reads whether its value is the binding found for its type, and on a change subscribes or
 * unsubscribes that value.
 */
namespace ViewStates
{
    public class ViewStateMachine : Bindings2.ModelViewBinding
    {
        public bool IsIdleState()
        {
            return (object)FindBinding(typeof(global::States.ViewState)) == global::States.ViewState.Idle;
        }

        public void UpdateState(bool value)
        {
            // When the state already matches, no call is made, so repeated true calls never
            // subscribe Idle twice.
            if (value == IsIdleState())
            {
                return;
            }
            if (value)
            {
                Subscribe((global::Controls.Events.ComponentBase)global::States.ViewState.Idle);
            }
            else
            {
                Unsubscribe((global::Controls.Events.ComponentBase)global::States.ViewState.Idle);
            }
        }

        public bool IsBusyState()
        {
            return (object)FindBinding(typeof(global::States.BusyState)) == global::States.BusyState.Busy;
        }

        /// <summary>
        /// Toggles Busy the way UpdateState toggles Idle: true subscribes Busy, false unsubscribes
        /// it, and nothing happens when the state is unchanged.
        /// </summary>
        public void ResetState(bool value)
        {
            if (value == IsBusyState())
            {
                return;
            }
            if (value)
            {
                Subscribe((global::Controls.Events.ComponentBase)global::States.BusyState.Busy);
            }
            else
            {
                Unsubscribe((global::Controls.Events.ComponentBase)global::States.BusyState.Busy);
            }
        }
    }
}
