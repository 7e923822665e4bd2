namespace Events.CancelableColumn
{
    public partial class CancelableColumnEventArgs
    {
        /// <summary>
        /// column goes to the base class; index is kept here.
        /// </summary>
        public CancelableColumnEventArgs(int column, int index) : base(column)
        {
            this.index = index;
        }
    }
}
