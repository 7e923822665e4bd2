using System.Windows.Forms;

namespace Platform
{
    /// <summary>
    /// The rows of a virtual object list kept outside the list: how many there are, the object
    /// of each row, the row of an object, and their order.
    /// </summary>
    public abstract class EventHandlerSet
    {
        public abstract int GetRowCount();

        public abstract object GetModelAt(int index);

        /// <summary>The row of this object, or -1.</summary>
        public abstract int GetIndex(object model);

        /// <summary>Orders the rows by this column's values.</summary>
        public abstract void Sort(object column, SortOrder order);
    }
}
