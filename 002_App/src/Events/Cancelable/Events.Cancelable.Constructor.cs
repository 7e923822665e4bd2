namespace Events.Cancelable
{
    public partial class CancelableEventArgs
    {
        /// <summary>
        /// Only forwards source to the base class; this part adds no state.
        /// </summary>
        public CancelableEventArgs(CellEvents.CellReference source) : base(source)
        {
        }
    }
}
