namespace States
{
    /// <summary>
    /// A state a cell is put in by subscribing one of these shared controllers; the controller
    /// itself handles no event, the subscription is the flag.
    /// </summary>
    public class ViewState : GridBase.InteractiveControlBase
    {
        public static readonly ViewState Instance = new ViewState();
        public static readonly ViewState Visible = new ViewState();
        public static readonly ViewState WidgetVisible = new ViewState();
        public static readonly ViewState Idle = new ViewState();
        public static readonly ViewState Done = new ViewState();
        public static readonly ViewState Final = new ViewState();
    }

    /// <summary>
    /// The busy flag of a cell, kept apart from the view states.
    /// </summary>
    public class BusyState : GridBase.InteractiveControlBase
    {
        public static readonly BusyState Busy = new BusyState();
    }
}
