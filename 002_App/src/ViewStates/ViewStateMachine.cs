namespace ViewStates
{
    /// <summary>
    /// Each state flag is held as a subscribed enum binding; a flag is on exactly when FindBinding
    /// returns that enum value.
    /// </summary>
    public class ViewStateMachine : Bindings2.ModelViewBinding
    {
        public bool IsIdleState()
        {
            return (object)FindBinding(typeof(nuPC4FbuQT5ftkJtBRF.ViewState)) == nuPC4FbuQT5ftkJtBRF.ViewState.Idle;
        }

        /// <summary>
        /// Turns the idle flag on or off; the early return skips calls when the flag already
        /// matches, so repeated calls never subscribe twice.
        /// </summary>
        public void UpdateState(bool value)
        {
            if (value == IsIdleState())
            {
                return;
            }
            if (value)
            {
                Subscribe((global::Controls.Events.ComponentBase)nuPC4FbuQT5ftkJtBRF.ViewState.Idle);
            }
            else
            {
                Unsubscribe((global::Controls.Events.ComponentBase)nuPC4FbuQT5ftkJtBRF.ViewState.Idle);
            }
        }

        public bool IsBusyState()
        {
            return (object)FindBinding(typeof(NbusM1bp1lZilxnl6G6.BusyState)) == NbusM1bp1lZilxnl6G6.BusyState.Busy;
        }

        /// <summary>
        /// Same toggle pattern for the busy flag, which lives under its own binding type and so is
        /// independent of idle.
        /// </summary>
        public void ResetState(bool value)
        {
            if (value == IsBusyState())
            {
                return;
            }
            if (value)
            {
                Subscribe((global::Controls.Events.ComponentBase)NbusM1bp1lZilxnl6G6.BusyState.Busy);
            }
            else
            {
                Unsubscribe((global::Controls.Events.ComponentBase)NbusM1bp1lZilxnl6G6.BusyState.Busy);
            }
        }
    }
}
