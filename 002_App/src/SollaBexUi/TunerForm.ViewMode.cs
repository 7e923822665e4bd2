namespace SollaBexUi
{
    public partial class TunerForm
    {
        /// <summary>
        /// Where the defined map goes: into the chosen folder (Group), into the chosen suggested
        /// group of bound maps (Suggested, which the tree calls Item), or into a new group of the
        /// chosen kind (Typed, which the tree calls Text).
        /// </summary>
        public enum ViewMode
        {
            Group,
            Suggested,
            Typed,
            Item = Suggested,
            Text = Typed
        }

        /// <summary>
        /// Opens the dialog on the given column and row counts.
        /// </summary>
        public void SetRange(int cols, int rows) => Open(rows, cols);
    }
}
