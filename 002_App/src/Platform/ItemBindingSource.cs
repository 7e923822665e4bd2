using System.Collections;
using System.ComponentModel;

namespace Platform
{
    /// <summary>A virtual object list whose rows can also come from a data source.</summary>
    public class ItemBindingSource : ModuleListViewBase
    {
        private object dataSource;

        /// <summary>A list, or a list source, whose items become the rows; null leaves the rows as they are.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                IListSource listSource = value as IListSource;
                IEnumerable items = listSource != null ? listSource.GetList() : value as IEnumerable;
                if (items != null)
                    SetObjects(items);
            }
        }
    }
}
