using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using App.Rendering.Decorations;
using Cells;
using Columns;
using Filters.Rules;
using Platform;

namespace CheckedListViewControls
{
    /// <summary>
    /// A tree list: the roots are its first rows, a row whose object can expand opens to show the
    /// rows of its children below it, indented one level, and closes again.
    /// </summary>
    public partial class CheckedListView
    {
        /// <summary>Whether the object of a row has children to show.</summary>
        public delegate bool HeaderStyle(object model);

        /// <summary>The children of the object of a row.</summary>
        public delegate IEnumerable CellStyle(object model);

        /// <summary>Makes the row tree of a tree list.</summary>
        public delegate CheckHandler ItemCallback(CheckedListView listView);

        /// <summary>Applies a setting to a column.</summary>
        public delegate void ColumnSpec(ListColumn column);

        /// <summary>The group an object belongs to.</summary>
        public delegate object GroupingStrategy(object model);

        /// <summary>The indent level of a row's object.</summary>
        public delegate int LayoutStrategy(object model);

        private CheckHandler checkHandler;
        private CheckHandlerHolder cachedCheckHandler;
        private IEnumerable checkedObjectsCache;
        private bool isUpdating;
        private static ItemCallback sharedCheckHandler;

        public CheckedListView()
        {
            SetOwnerDraw(this, true);
            CallInitializeCheckHandler(this);
            SetCachedCheckHandler(this, new CheckHandlerHolder());
        }

        /// <summary>When set, makes the row tree of each new tree list.</summary>
        public static ItemCallback SharedCheckHandler
        {
            get { return sharedCheckHandler; }
            set { sharedCheckHandler = value; }
        }

        /// <summary>Whether a parent's check box follows its children's.</summary>
        public bool IsEnumerating { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>Whether the wait cursor is shown while children are fetched.</summary>
        public bool WaitCursorOnExpand { get; set; } = true;

        public GroupingStrategy Grouping { get; private set; }

        public LayoutStrategy ItemLayout { get; private set; }

        /// <summary>Tells whether an object has children.</summary>
        public virtual HeaderStyle CanExpandGetter
        {
            get { return (HeaderStyle)GetWrappedObject(checkHandler); }
            set { SetWrappedItem(checkHandler, value); }
        }

        /// <summary>Gives the children of an object.</summary>
        public virtual CellStyle ChildrenGetter
        {
            get { return (CellStyle)GetWrappedList(checkHandler); }
            set { SetWrappedStates(checkHandler, value); }
        }

        public HeaderStyle HeaderFormat { get { return CanExpandGetter; } set { CanExpandGetter = value; } }

        public CellStyle CellFormat { get { return ChildrenGetter; } set { ChildrenGetter = value; } }

        /// <summary>The objects of the top rows.</summary>
        public virtual IEnumerable Roots
        {
            get { return (IEnumerable)GetWrappedItems(checkHandler); }
            set
            {
                CallAddOverlay(this, GetCheckHandler(this));
                CallAddObjects(checkHandler, value ?? new ArrayList());
                UpdateRows();
            }
        }

        /// <summary>Whether the row of this object is open.</summary>
        public bool IsExpanded(object model)
        {
            CheckListItem row = (CheckListItem)CallGetItemForModel(checkHandler, model);
            return row != null && CallIsItemChecked(row);
        }

        /// <summary>Opens the row of this object; its children's rows follow it.</summary>
        public virtual void RemoveRow(object model)
        {
            ChangeRows(() => CallGetIndexOf(checkHandler, model));
        }

        /// <summary>Closes the row of this object.</summary>
        public virtual void RemoveObject(object model)
        {
            ChangeRows(() => CallGetRowIndex(checkHandler, model));
        }

        public virtual void ExpandAll()
        {
            ChangeRows(() => CallGetVisibleItemCount(checkHandler));
        }

        public virtual void CollapseAll()
        {
            ChangeRows(() => CallGetCount(checkHandler));
        }

        /// <summary>Fetches the children of this object again and shows them.</summary>
        public virtual void RefreshRow(object model)
        {
            ChangeRows(() => CallGetItemPosition(checkHandler, model));
        }

        /// <summary>
        /// Changes the rows of the tree; when the change reports a row (not -1), the rows are
        /// shown again with the same objects selected and focused as before.
        /// </summary>
        protected virtual void ChangeRows(Func<int> change)
        {
            IList selected = (IList)CallGetSelectedObjects(this);
            CellData focusedItem = CallGetFocusedItem(this) as CellData;
            object focused = focusedItem == null ? null : CallGetSnapshot(focusedItem);
            if (change() < 0)
                return;
            UpdateRows();
            CallSetSelectedObjects(this, selected);
            int index = focused == null ? -1 : IndexOf(focused);
            if (index >= 0)
                FocusedItem = Items[index];
        }

        /// <summary>Puts the tree drawing into the column that has it, or else into the first column.</summary>
        protected virtual void AddOverlay(CheckHandlerHolder holder)
        {
            if (CallHeaderCount(Columns) == 0)
                return;
            foreach (ColumnHeader header in Columns)
            {
                ListColumn column = header as ListColumn;
                if (column != null && CallGetRenderer(column) is CheckHandlerHolder)
                {
                    CallSetRenderer(column, holder);
                    return;
                }
            }
            ListColumn first = (ListColumn)CallGetColumn(this, 0);
            CallSetRenderer(first, holder);
            CallSetOwnerDrawn(first, true);
        }

        /// <summary>Shows the rows of the tree again: their number and their drawing.</summary>
        protected virtual void UpdateRows()
        {
            int count = CallGetItemCount(this);
            if (VirtualListSize != count)
            {
                if (count < VirtualListSize)
                    SelectedIndices.Clear();
                VirtualListSize = count;
            }
            CallInvalidate(this);
        }

        /// <summary>Keeps only the rows whose objects pass the filter.</summary>
        protected virtual void ApplyFilter(Filter filter)
        {
            checkHandler.WriteTo(filter, null);
            UpdateRows();
        }

        protected virtual void ConfigureColumns(ColumnSpec spec)
        {
            foreach (ListColumn column in AllColumns)
                spec(column);
            UpdateRows();
        }

        /// <summary>Forgets which rows were open and which were checked.</summary>
        protected virtual void ResetState()
        {
            ClearCheckedDictionary(checkHandler.expanded);
            SetCheckedObjectsCache(this, null);
            CallSetCheckedObjects2(this, new ArrayList());
        }

        protected virtual void SetBatchMode(bool batch)
        {
            if (batch)
                CallBeginUpdate(this);
            else
                CallEndUpdate(this);
        }

        protected virtual void ApplyGrouping(GroupingStrategy grouping)
        {
            Grouping = grouping;
        }

        protected virtual void SetItemLayout(LayoutStrategy layout)
        {
            ItemLayout = layout;
        }

        /// <summary>Shows new roots, opening again the rows of the given objects and selecting the others given.</summary>
        protected virtual void ReplaceItems(IList selected, IEnumerable roots, IList expanded)
        {
            CallAddObjects(checkHandler, roots ?? new ArrayList());
            if (expanded != null)
            {
                foreach (object model in expanded)
                    CallGetIndexOf(checkHandler, model);
            }
            UpdateRows();
            CallSetSelectedObjects(this, selected ?? new ArrayList());
        }

        /// <summary>The item of the row of this object.</summary>
        protected virtual object CreateItem(object model)
        {
            int index = IndexOf(model);
            return index < 0 ? null : MakeListViewItem(index);
        }

        protected virtual bool IsFilteredOut(object model)
        {
            return !IsShownByFilters(model);
        }

        /// <summary>A click on the expand glyph of this object's row opens or closes it.</summary>
        protected virtual void AttachModel(object model)
        {
            if (model == null)
                return;
            if (IsExpanded(model))
                RemoveObject(model);
            else
                RemoveRow(model);
        }

        protected virtual bool ContainsModel(object model)
        {
            return CallGetItemForModel(checkHandler, model) != null;
        }

        /// <summary>The objects of the children of this object's row.</summary>
        protected virtual IEnumerable LookupItem(object model)
        {
            CheckListItem row = (CheckListItem)CallGetItemForModel(checkHandler, model);
            return row == null ? new ArrayList() : (IEnumerable)row.Children;
        }

        public partial class CheckHandler
        {
            /// <summary>Shows the rows of the whole tree again, from the roots down through the open rows.</summary>
            protected virtual void RebuildRows()
            {
                ArrayList rows = new ArrayList();
                ((CheckedListView.CheckListItem)rootRow).SetChildList(rows);
                pendingItems = rows;
                RebuildIndexMap(0);
            }

            /// <summary>Renumbers the rows from this one on.</summary>
            protected virtual void RebuildIndexMap(int start)
            {
                ArrayList rows = (ArrayList)pendingItems;
                if (start <= 0)
                    rowIndices.Clear();
                for (int i = Math.Max(start, 0); i < rows.Count; i++)
                    rowIndices[rows[i]] = i;
            }

            public override int GetRowCount()
            {
                return ((ArrayList)pendingItems).Count;
            }

            public override object GetModelAt(int index)
            {
                return ((ArrayList)pendingItems)[index];
            }

            public override int GetIndex(object model)
            {
                int index;
                if (model != null && rowIndices.TryGetValue(model, out index) && index < GetRowCount() && GetModelAt(index) == model)
                    return index;
                return -1;
            }

            /// <summary>Orders the children of every row by the column's values.</summary>
            public override void Sort(object column, SortOrder order)
            {
                sortTarget = column;
                sortDirection = order;
                ((CheckedListView.CheckListItem)rootRow).Sort(CreateRowComparer());
                RebuildRows();
            }

            protected virtual CheckedListView.ItemComparer CreateRowComparer()
            {
                ListColumn column = sortTarget as ListColumn;
                if (column == null || sortDirection == SortOrder.None)
                    return null;
                return new CheckedListView.ItemComparer(new ObjectSortComparers.ObjectColumnComparer(column, sortDirection));
            }

            /// <summary>The row of a child of this parent, made once per object.</summary>
            public virtual CheckedListView.CheckListItem ProcessItem(CheckedListView.CheckListItem parent, object model)
            {
                CheckedListView.CheckListItem row = new CheckedListView.CheckListItem(parent, this, model);
                if (model != null)
                    rowsByKey[model] = row;
                if (IsExpanded(model))
                    row.Expand();
                return row;
            }

            /// <summary>Keeps the roots that pass the filter; the list filter then reorders or drops them.</summary>
            public void WriteTo(Filter filter, IEnumerableTransformer transformer)
            {
                hostState = filter;
                viewState = transformer;
                RebuildRows();
                IEnumerable rows = (IEnumerable)pendingItems;
                if (filter != null)
                {
                    ArrayList kept = new ArrayList();
                    foreach (object model in rows)
                    {
                        if (filter.Matches(model))
                            kept.Add(model);
                    }
                    rows = kept;
                }
                if (transformer != null)
                    rows = transformer.Transform(rows);
                ArrayList result = new ArrayList();
                foreach (object model in rows)
                    result.Add(model);
                pendingItems = result;
                RebuildIndexMap(0);
            }
        }

        public partial class CheckHandlerHolder
        {
            public CheckHandlerHolder()
            {
                SetPen(new Pen(GetAccentColor(), 1f));
                SetPenDashStyle(GetPen(), DashStyle.Dot);
                SetIsActive(true);
            }

            /// <summary>Draws the expand glyph as a plain box even where visual styles are on.</summary>
            public bool ForceClassicGlyphs { get; set; }

            protected Pen GetLinePen()
            {
                return GetPen();
            }
        }

        public partial class CheckListItem
        {
            [Flags]
            internal enum ItemFlags
            {
                None = 0,
                Expanded = 1,
                LastChild = 2
            }

            private ItemFlags flags;
            private object model;
            private object parentItem;
            private object nodeHandle;
            private bool modified;
            private List<CheckListItem> children = new List<CheckListItem>();

            public CheckListItem(CheckListItem parent, CheckHandler handle, object model)
            {
                SetParent(parent);
                SetNodeHandle(handle);
                this.model = model;
            }

            /// <summary>The objects of the children; setting them makes their rows.</summary>
            public IEnumerable Children
            {
                get
                {
                    ArrayList models = new ArrayList();
                    foreach (CheckListItem child in children)
                        models.Add(child.Model);
                    return models;
                }
                set
                {
                    ApplyChildList(this, value);
                    modified = true;
                }
            }

            public List<CheckListItem> GetChildItems() { return children; }

            public List<CheckListItem> GetChildrenList() { return children; }

            public List<CheckListItem> GetChildren() { return children; }

            public IEnumerable<CheckListItem> GetChildRows() { return children; }

            /// <summary>Whether the object has children, by the tree's test; the hidden root always has.</summary>
            public virtual bool CanExpand()
            {
                if (GetParent() == null)
                    return true;
                object test = ReadHandle(GetNodeHandle());
                return test != null && InvokePredicate(test, Model);
            }

            public bool CanBeExpanded() { return CanExpand(); }

            public bool HasChildren() { return CanExpand(); }

            public bool HasChildItems() { return CountItems(children) > 0; }

            public bool CanCheck() { return CanExpand(); }

            public bool IsChecked() { return IsExpanded(); }

            public bool IsOpen() { return IsExpanded(); }

            public object GetValue() { return Model; }

            public bool IsVisible { get { return Visible; } }

            public bool IsLastSibling() { return (flags & ItemFlags.LastChild) != 0; }

            public bool IsFirstChild()
            {
                CheckListItem parent = GetParent();
                return parent != null && CountItems(parent.children) > 0 && parent.children[0] == this;
            }

            /// <summary>The ancestors below the hidden root, the top one first.</summary>
            public IList<CheckListItem> GetAncestors()
            {
                List<CheckListItem> ancestors = new List<CheckListItem>();
                for (CheckListItem parent = GetParent(); parent != null && parent.GetParent() != null; parent = parent.GetParent())
                    ancestors.Insert(0, parent);
                return ancestors;
            }

            /// <summary>Rows shown below this one while it is open: its children and their open descendants.</summary>
            public int VisibleDescendantCount
            {
                get
                {
                    if (!IsExpanded())
                        return 0;
                    int count = 0;
                    foreach (CheckListItem child in children)
                        count += 1 + child.VisibleDescendantCount;
                    return count;
                }
            }

            /// <summary>Opens the row, fetching its children the first time.</summary>
            public virtual void Expand()
            {
                UpdateCursor();
                SetExpanded(true);
                SetItemChecked(GetNodeHandle(), Model, true);
            }

            public virtual void ExpandAll()
            {
                Expand();
                foreach (CheckListItem child in children)
                {
                    if (child.CanExpand())
                        child.ExpandAll();
                }
            }

            /// <summary>Closes the row; with reset its children are fetched again when it opens.</summary>
            protected virtual void CollapseCore(bool reset)
            {
                SetExpanded(false);
                SetItemChecked(GetNodeHandle(), Model, false);
                if (reset)
                    ResetChildren();
            }

            /// <summary>The objects of the rows below this one while it is open.</summary>
            public IList Flatten()
            {
                return GetChildList();
            }

            public void AddObjects(IEnumerable models)
            {
                foreach (object child in models)
                    children.Add((CheckListItem)ProcessRow(GetNodeHandle(), this, child));
                MarkLastChild();
            }

            public void ResetState()
            {
                flags = ItemFlags.None;
                modified = false;
            }

            public void SetSelected(bool selected)
            {
                CheckedListView owner = GetNodeHandle().GetOwner();
                if (selected)
                    owner.SelectObject(Model, false);
                else
                    owner.SelectedIndices.Remove(owner.IndexOf(Model));
            }

            private void MarkLastChild()
            {
                for (int i = 0; i < children.Count; i++)
                    MarkLast(children[i], i == children.Count - 1);
            }

            internal static int GetItemDepth(object item) { return ((CheckListItem)item).GetDepth(); }

            internal static int CountItems(object items) { return ((List<CheckListItem>)items).Count; }

            internal static int CountDescendants(object item) { return ((CheckListItem)item).GetDescendantCount(); }

            internal static bool ReadExpanded(object item) { return ((CheckListItem)item).IsExpanded(); }

            internal static bool ReadVisible(object item) { return ((CheckListItem)item).Visible; }

            internal static bool QueryExpanded(object item) { return ((CheckListItem)item).IsExpanded(); }

            internal static void ExpandItem(object item) { ((CheckListItem)item).Expand(); }

            internal static void DetachItem(object item) { ((CheckListItem)item).Refresh(); }

            internal static void DetachChildItems(object item) { ((CheckListItem)item).DetachChildren(); }

            internal static void ClearItem(object item) { ((CheckListItem)item).ResetChildren(); }

            internal static void ClearChildItems(object item) { ((CheckListItem)item).ClearChildren(); }

            internal static void SortItem(object item, object comparer) { ((CheckListItem)item).Sort((ItemComparer)comparer); }

            internal static object GetChildrenGetter(object handler) { return ((CheckHandler)handler).GetFilter(); }

            internal static bool IsWaitCursorEnabled(object listView) { return ((CheckedListView)listView).WaitCursorOnExpand; }

            internal static IEnumerable InvokeChildrenGetter(object getter, object model) { return ((CellStyle)getter).Invoke(model); }

            internal static void CollectChildModels(object item, object list) { ((CheckListItem)item).SetChildList((IList)list); }

            internal static void MarkLast(object item, bool last)
            {
                CheckListItem row = (CheckListItem)item;
                if (last)
                    row.flags |= ItemFlags.LastChild;
                else
                    row.flags &= ~ItemFlags.LastChild;
            }

            internal static void AddModel(object list, object model) { ((IList)list).Add(model); }

            /// <summary>Makes the rows of these children, replacing the ones there were.</summary>
            internal static void ApplyChildList(object item, object models)
            {
                CheckListItem row = (CheckListItem)item;
                row.children = new List<CheckListItem>();
                if (models != null)
                    row.AddObjects((IEnumerable)models);
            }
        }

        private sealed partial class CheckedObjectsWrapper
        {
            public CheckedObjectsWrapper(int state)
            {
                this.state = state;
                initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            public CheckedListView owner { get { return Owner; } set { Owner = value; } }

            public IList source { get { return Source; } set { Source = value; } }

            /// <summary>Gives the ancestors of the objects to check, each once, the deepest first.</summary>
            bool IEnumerator.MoveNext()
            {
                if (state == 0)
                {
                    state = -1;
                    Pending = new ArrayList();
                    Lookup = new Dictionary<object, bool>();
                    List<KeyValuePair<int, object>> parents = new List<KeyValuePair<int, object>>();
                    foreach (object model in toCheck ?? new ArrayList())
                    {
                        CheckListItem row = Owner.checkHandler.FindRow(model);
                        for (CheckListItem parent = row == null ? null : row.GetParent(); parent != null && parent.GetParent() != null; parent = parent.GetParent())
                        {
                            if (Lookup.ContainsKey(parent.Model))
                                continue;
                            Lookup[parent.Model] = true;
                            parents.Add(new KeyValuePair<int, object>(parent.GetDepth(), parent.Model));
                        }
                    }
                    parents.Sort((a, b) => b.Key.CompareTo(a.Key));
                    foreach (KeyValuePair<int, object> pair in parents)
                        Pending.Add(pair.Value);
                    Visited = new ArrayList();
                }
                if (Pending == null || Visited.Count >= Pending.Count)
                    return false;
                currentItem = Pending[Visited.Count];
                Visited.Add(currentItem);
                return true;
            }

            object IEnumerator<object>.Current { get { return currentItem; } }

            object IEnumerator.Current { get { return currentItem; } }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }

            void IDisposable.Dispose()
            {
            }
        }

        /// <summary>Gives the objects of the children of one object's row.</summary>
        private sealed class ObjectWrapper : IEnumerable
        {
            public CheckedListView owner;
            public object model;

            /// <summary>The state is that of the generated enumerators; this one can always start.</summary>
            public ObjectWrapper(int state)
            {
            }

            public IEnumerator GetEnumerator()
            {
                return owner.LookupItem(model).GetEnumerator();
            }
        }
    }
}
