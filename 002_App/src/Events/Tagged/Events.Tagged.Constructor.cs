namespace Events.Tagged
{
    public partial class TaggedCancelableEventArgs
    {
        /// <summary>
        /// The tag starts as the proposed value, which handlers may replace.
        /// </summary>
        public TaggedCancelableEventArgs(CellEvents.CellReference source, object tag) : base(source)
        {
            this.tag = tag;
        }
    }
}
