/*
 * Shows a flat bound list as a tree in a CheckedListView grid. Each item's own key comes from a
 * PathResolver built from DataMember, and its parent key comes from one built from ListName.
 * Setting DataMember, ListName or DataSource rebuilds the binding through InitializeDataSource.
 * SetListContents then gives the grid, as its roots, the items whose parent key equals DataSource.
 * The private lookups rescan the CurrencyManager's list linearly on every call, so results always
 * reflect the list's current contents.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ListBinding
{
    public partial class BindableListView : BindingSourceBase
    {
        /// <summary>
        /// Stored as object but only ever set from the string property, which StringEquals and the
        /// getter's cast rely on.
        /// </summary>
        private object dataMember;
        private object listName;
        private object dataSource;
        private bool isSuspended;
        /// <summary>
        /// Cast to CheckedListView by GetBindingGrid, so it must hold that type.
        /// </summary>
        private readonly object grid;
        private object dataMemberResolver;
        private object listNameResolver;

        public virtual string DataMember
        {
            get
            {
                return ((string)(this.dataMember));
            }
            set
            {
                if (StringEquals(this.dataMember, value))
                {
                    return;
                }

                // The field is assigned before the resolver is built because ReadDataMember reads
                // the field back; reversing the order would build the resolver from the old path.
                this.dataMember = value;
                this.dataMemberResolver = new PathAccess.PathResolver((string)ReadDataMember(this));
                // The binding is rebuilt so keys and roots are recomputed with the new path.
                InvokeInitializeDataSource(this);
            }
        }

        public virtual string ListName
        {
            get
            {
                return ((string)(this.listName));
            }
            set
            {
                if (StringEquals(this.listName, value))
                {
                    return;
                }

                // Assigned first for the same reason as in DataMember: ReadListName must return
                // the new value.
                this.listName = value;
                this.listNameResolver = new PathAccess.PathResolver((string)ReadListName(this));
                InvokeInitializeDataSource(this);
            }
        }

        public virtual object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                if (ObjectEquals(this.dataSource, value))
                {
                    return;
                }

                this.dataSource = value;
                InvokeInitializeDataSource(this);
            }
        }

        public virtual bool IsSuspended
        {
            get
            {
                return this.isSuspended;
            }
            set
            {
                this.isSuspended = value;
            }
        }

        protected CheckedListViewControls.CheckedListView GetBindingGrid()
        {
            return ((CheckedListViewControls.CheckedListView)(this.grid));
        }

        protected override void InitializeDataSource()
        {
            base.InitializeDataSource();
            // Passes true to the grid's RebuildAll after the base initialization has run.
            SetControllerSuspended(this.GetBindingGrid(), true);
        }

        protected override void SetListContents()
        {
            // Roots receives a lazy iterator, so the root filter runs whenever the grid enumerates
            // it, not here.
            SetControllerDataSource(this.GetBindingGrid(), this.GetRootItems());
        }

        protected override bool ShouldCreateColumn(PropertyDescriptor a)
        {
            // While IsSuspended is true every property reaches the base. Otherwise the key and
            // parent-key properties are hidden. For example, with DataMember "Id" and ListName
            // "ParentId", those two get no column but "Name" goes to the base.
            bool create = ReadIsSuspended(this)
                || (!StringEquals(ReadDescriptorName(a), ReadDataMember(this))
                    && !StringEquals(ReadDescriptorName(a), ReadListName(this)));

            if (create)
            {
                return base.ShouldCreateColumn(a);
            }

            return false;
        }

        protected override void HandleListChangedItemChanged(ListChangedEventArgs a)
        {
            // A null descriptor or a change to any other property is handled normally. A change to
            // the key or parent-key property reinitializes everything, because the tree's shape
            // may have changed.
            bool passOn = ReadPropertyDescriptor(a) == null
                || (!StringEquals(ReadDescriptorName(ReadPropertyDescriptor(a)), ReadDataMember(this))
                    && !StringEquals(ReadDescriptorName(ReadPropertyDescriptor(a)), ReadListName(this)));

            if (passOn)
            {
                base.HandleListChangedItemChanged(a);
            }
            else
            {
                InvokeInitializeDataSource(this);
            }
        }

        protected override void ChangePosition(int a)
        {
            // Index a is into the CurrencyManager's list, not into the grid's rows.
            object item = GetListItemAt(ReadCurrencyList(this.GetCurrencyManager()), a);
            object parent = this.FindParent(item);

            // Walks up the ancestors and stops at the first one the grid reports as expanded, or
            // past the top-level item. For C under B under A, with A expanded, RemoveRow is called
            // on B only. Each step is a full list scan.
            while (parent != null && !ContainsControllerItem(this.GetBindingGrid(), parent))
            {
                AddControllerItem(this.GetBindingGrid(), parent);
                parent = this.FindParent(parent);
            }

            base.ChangePosition(a);
        }

        private IEnumerable GetRootItems()
        {
            foreach (object item in (IEnumerable)ReadCurrencyList(this.GetCurrencyManager()))
            {
                // If the ListName resolver is missing, GetParentKey is null, so with a null
                // DataSource every item counts as a root.
                if (ObjectEquals(this.DataSource, this.GetParentKey(item)))
                {
                    yield return item;
                }
            }
        }

        private bool HasChildren(object a)
        {
            object key = this.GetKey(a);
            // Without a key nothing can point to this item, so it is treated as a leaf.
            if (key == null)
            {
                return false;
            }

            foreach (object item in (IEnumerable)ReadCurrencyList(this.GetCurrencyManager()))
            {
                if (ObjectEquals(key, this.GetParentKey(item)))
                {
                    return true;
                }
            }

            return false;
        }

        private IEnumerable GetChildItems(object a)
        {
            object key = this.GetKey(a);
            // yield break gives an empty sequence; the check runs on the first enumeration, not
            // when the method is called.
            if (key == null)
            {
                yield break;
            }

            foreach (object item in (IEnumerable)ReadCurrencyList(this.GetCurrencyManager()))
            {
                if (ObjectEquals(key, this.GetParentKey(item)))
                {
                    yield return item;
                }
            }
        }

        private object FindParent(object a)
        {
            object parentKey = this.GetParentKey(a);
            if (parentKey == null)
            {
                return null;
            }

            foreach (object item in (IEnumerable)ReadCurrencyList(this.GetCurrencyManager()))
            {
                // Returns the first item whose key matches, so with duplicate keys later items are
                // never chosen as parents.
                if (ObjectEquals(parentKey, this.GetKey(item)))
                {
                    return item;
                }
            }

            return null;
        }

        private object GetKey(object a)
        {
            // A null result here makes the item a leaf in HasChildren and yields no children in
            // GetChildItems.
            return ((this.dataMemberResolver == null) ? null : ResolveWithSelector(this.dataMemberResolver, a));
        }

        private object GetParentKey(object a)
        {
            return ((this.listNameResolver == null) ? null : ResolveWithSelector(this.listNameResolver, a));
        }

        private bool CanExpand(object a)
        {
            return this.HasChildren(a);
        }

        private IEnumerable GetChildren(object a)
        {
            return this.GetChildItems(a);
        }

        internal static void SetItemState(object a, object b)
        {
            ((CheckedListViewControls.CheckedListView)(a)).CanExpandGetter = ((CheckedListViewControls.CheckedListView.HeaderStyle)(b));
        }

        internal static void SetChangeKind(object a, object b)
        {
            ((CheckedListViewControls.CheckedListView)(a)).ChildrenGetter = ((CheckedListViewControls.CheckedListView.CellStyle)(b));
        }

        internal static bool StringEquals(object a, object b)
        {
            // Both arguments are cast to string, so a non-string throws InvalidCastException; ==
            // compares ordinally, and two nulls are equal.
            return (string)a == (string)b;
        }

        internal static object ReadDataMember(object a)
        {
            return ((BindableListView)(a)).DataMember;
        }

        internal static void InvokeInitializeDataSource(object a)
        {
            ((BindableListView)(a)).InitializeDataSource();
        }

        internal static object ReadListName(object a)
        {
            return ((BindableListView)(a)).ListName;
        }

        internal static bool ObjectEquals(object a, object b)
        {
            // Static object.Equals: two nulls are equal, one null is unequal, otherwise
            // a.Equals(b) decides.
            return object.Equals(a, b);
        }

        internal static void SetControllerSuspended(object a, bool b)
        {
            ((CheckedListViewControls.CheckedListView)(a)).RebuildAll(b);
        }

        internal static void SetControllerDataSource(object a, object b)
        {
            ((CheckedListViewControls.CheckedListView)(a)).Roots = ((IEnumerable)(b));
        }

        internal static bool ReadIsSuspended(object a)
        {
            return ((BindableListView)(a)).IsSuspended;
        }

        internal static object ReadDescriptorName(object a)
        {
            return ((MemberDescriptor)(a)).Name;
        }

        internal static object ReadPropertyDescriptor(object a)
        {
            return ((ListChangedEventArgs)(a)).PropertyDescriptor;
        }

        internal static object ReadCurrencyList(object a)
        {
            return ((CurrencyManager)(a)).List;
        }

        internal static object GetListItemAt(object a, int b)
        {
            // Uses the IList indexer, so b must be a valid index for the list.
            return ((IList)(a))[b];
        }

        internal static void AddControllerItem(object a, object b)
        {
            ((CheckedListViewControls.CheckedListView)(a)).RemoveRow(b);
        }

        internal static bool ContainsControllerItem(object a, object b)
        {
            // Reports IsExpanded for the item rather than whether the grid holds it.
            return ((CheckedListViewControls.CheckedListView)(a)).IsExpanded(b);
        }

        internal static object ResolveWithSelector(object a, object b)
        {
            // a must be a PathResolver; b is the item whose value it reads.
            return ((PathAccess.PathResolver)(a)).GetValue(b);
        }
    }
}
