using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Columns;
using Platform;

namespace ListBinding
{
    /// <summary>
    /// Shows a bindable data source in an object list: one column per browsable property, one row
    /// per record; changes of the source are shown, and the source's current record is selected.
    /// </summary>
    public class BindingSourceBase
    {
        private readonly ObjectListView listView;
        private object source;
        private string sourceMember = "";
        private CurrencyManager currencyManager;

        public BindingSourceBase(ObjectListView listView)
        {
            this.listView = listView;
            listView.BindingContextChanged += (sender, e) => Rebind();
        }

        /// <summary>The list, table or data set shown.</summary>
        public object Source
        {
            get { return source; }
            set
            {
                source = value;
                Rebind();
            }
        }

        /// <summary>The table or list of Source shown, when Source holds several.</summary>
        public string SourceMember
        {
            get { return sourceMember; }
            set
            {
                sourceMember = value ?? "";
                Rebind();
            }
        }

        public ObjectListView ListView => listView;

        /// <summary>The currency manager of the shown source, or null.</summary>
        protected CurrencyManager GetCurrencyManager() => currencyManager;

        private void Rebind()
        {
            CurrencyManager manager = null;
            if (source != null && listView.BindingContext != null)
                manager = listView.BindingContext[source, sourceMember] as CurrencyManager;
            if (manager == currencyManager)
                return;
            if (currencyManager != null)
            {
                currencyManager.ListChanged -= OnListChanged;
                currencyManager.PositionChanged -= OnPositionChanged;
            }
            currencyManager = manager;
            if (currencyManager == null)
                return;
            currencyManager.ListChanged += OnListChanged;
            currencyManager.PositionChanged += OnPositionChanged;
            InitializeDataSource();
        }

        /// <summary>Makes the columns the source's properties need, then shows its records.</summary>
        protected virtual void InitializeDataSource()
        {
            if (currencyManager == null)
                return;
            foreach (PropertyDescriptor property in currencyManager.GetItemProperties())
            {
                if (ShouldCreateColumn(property))
                {
                    ListColumn column = new ListColumn(property.DisplayName, property.Name);
                    listView.AllColumns.Add(column);
                    listView.Columns.Add(column);
                }
            }
            SetListContents();
        }

        protected virtual void SetListContents()
        {
            listView.SetObjects(currencyManager.List);
        }

        /// <summary>A browsable property that no column shows yet gets a column.</summary>
        protected virtual bool ShouldCreateColumn(PropertyDescriptor property)
        {
            if (listView.AllColumns.Exists(column => column.AspectName == property.Name))
                return false;
            if (typeof(IBindingList).IsAssignableFrom(property.PropertyType))
                return false;
            BrowsableAttribute browsable = (BrowsableAttribute)property.Attributes[typeof(BrowsableAttribute)];
            return browsable == null || browsable.Browsable;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
                HandleListChangedItemChanged(e);
            else
                InitializeDataSource();
        }

        /// <summary>Shows the changed record again.</summary>
        protected virtual void HandleListChangedItemChanged(ListChangedEventArgs e)
        {
            if (e.NewIndex >= 0 && e.NewIndex < currencyManager.List.Count)
                listView.RefreshObjects(new ArrayList { currencyManager.List[e.NewIndex] });
        }

        private void OnPositionChanged(object sender, System.EventArgs e)
        {
            if (currencyManager.Count > 0 && currencyManager.Position >= 0)
                ChangePosition(currencyManager.Position);
        }

        /// <summary>Selects the record at this position of the source.</summary>
        protected virtual void ChangePosition(int index)
        {
            listView.SelectedObject = currencyManager.List[index];
        }
    }
}
