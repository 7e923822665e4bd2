using System.Windows.Forms;
using Columns;

namespace Platform
{
    /// <summary>A virtual object list whose rows come from a row source instead of an object list.</summary>
    public partial class CheckedListBase : ObjectListView
    {
        private EventHandlerSet eventHandlers;

        public CheckedListBase()
        {
            VirtualMode = true;
        }

        /// <summary>The source of the rows; setting it shows its rows.</summary>
        public virtual EventHandlerSet EventHandlers
        {
            get { return eventHandlers; }
            set
            {
                eventHandlers = value;
                BaseUpdate();
            }
        }

        /// <summary>Takes the row count from the row source again and redraws.</summary>
        public virtual void BaseUpdate()
        {
            UpdateItems();
        }

        /// <summary>Shows no rows until the next update.</summary>
        public virtual void BaseRelease()
        {
            SelectedIndices.Clear();
            VirtualListSize = 0;
        }

        public override void BuildList()
        {
            if (eventHandlers == null)
                base.BuildList();
            else
                BaseUpdate();
        }

        public override void Sort(ListColumn column, SortOrder order)
        {
            PrimarySortColumn = column;
            PrimarySortOrder = order;
            if (eventHandlers != null)
            {
                eventHandlers.Sort(column, order);
                BaseUpdate();
            }
        }

        protected override int GetShownCount()
        {
            return eventHandlers == null ? base.GetShownCount() : eventHandlers.GetRowCount();
        }

        protected override object GetShownObject(int index)
        {
            return eventHandlers == null ? base.GetShownObject(index) : eventHandlers.GetModelAt(index);
        }

        public override int IndexOf(object modelObject)
        {
            return eventHandlers == null ? base.IndexOf(modelObject) : eventHandlers.GetIndex(modelObject);
        }
    }
}
