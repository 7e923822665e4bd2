namespace Events.CancelableValue
{
    public partial class CancelableValueEventArgs
    {
        /// <summary>
        /// value goes to the base class; depth is kept here.
        /// </summary>
        public CancelableValueEventArgs(int value, int depth) : base(value)
        {
            this.depth = depth;
        }
    }
}
