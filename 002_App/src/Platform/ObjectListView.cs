using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cells;
using Columns;
using Filters.Rules;
using HitTesting;
using ObjectSortComparers;

namespace Platform
{
    /// <summary>
    /// A list view over model objects: each column reads its cell from the row's object, the rows
    /// can be sorted by a column and filtered, and the selection is given back as objects. In
    /// virtual mode the items are made on demand from the shown rows.
    /// </summary>
    public partial class ObjectListView : ListView, ISupportInitialize
    {
        private readonly List<ListColumn> allColumns = new List<ListColumn>();
        private ArrayList objects = new ArrayList();
        private ArrayList shownObjects = new ArrayList();
        private readonly Dictionary<object, CheckState> checkStates = new Dictionary<object, CheckState>();
        private bool useFiltering;
        private Filter additionalFilter;
        private Filter modelFilter;
        private ListColumn primarySortColumn;
        private SortOrder primarySortOrder = SortOrder.None;
        private int initializing;

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
        }

        /// <summary>Raised once the selected rows have changed.</summary>
        public event EventHandler SelectionChanged;

        public List<ListColumn> AllColumns { get { return allColumns; } }

        public bool UseAlternatingBackColors { get; set; }

        public Color AlternateRowBackColorValue { get; set; } = Color.Empty;

        public Color AlternateRowBackColor { get { return AlternateRowBackColorValue; } set { AlternateRowBackColorValue = value; } }

        public Color HighlightBackgroundColor { get; set; } = Color.Empty;

        public Color HighlightForegroundColor { get; set; } = Color.Empty;

        public Color UnfocusedHighlightBackgroundColor { get; set; } = Color.Empty;

        public Color UnfocusedHighlightForegroundColor { get; set; } = Color.Empty;

        public Color SelectedColumnTint { get; set; } = Color.Empty;

        /// <summary>Whether the highlight colours above replace the system ones.</summary>
        public bool UseCustomSelectionColors { get; set; }

        public bool MNTBZC38uOr { get; set; }

        public bool vJ9BfBwDhyS { get; set; }

        public int RowHeight { get; set; } = -1;

        public new bool ShowGroups { get; set; }

        public bool TriStateCheckBoxes { get; set; }

        #region Objects

        /// <summary>All the model objects the list holds, before filtering and sorting.</summary>
        public virtual IEnumerable Objects
        {
            get { return objects; }
            set { SetObjects(value); }
        }

        /// <summary>
        /// Replaces the rows with these objects; null empties the list. The selection is kept for
        /// the objects that are still there.
        /// </summary>
        public virtual void SetObjects(IEnumerable collection)
        {
            IList selected = SelectedObjects;
            objects = collection == null ? new ArrayList() : new ArrayList(EnumerableToArray(collection));
            BuildList();
            SelectedObjects = selected;
        }

        /// <summary>Rebuilds the rows of the given objects from their current state.</summary>
        public virtual void RefreshObjects(IList modelObjects)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { RefreshObjects(modelObjects); });
                return;
            }
            BuildList();
        }

        /// <summary>Number of rows shown, after filtering.</summary>
        public virtual int GetItemCount()
        {
            return GetShownCount();
        }

        /// <summary>The object shown at this row, or null outside the rows.</summary>
        public virtual object GetModelObject(int index)
        {
            if (index < 0 || index >= GetItemCount())
                return null;
            return GetShownObject(index);
        }

        /// <summary>The row of this object, or -1 when it is not shown.</summary>
        public virtual int IndexOf(object modelObject)
        {
            return shownObjects.IndexOf(modelObject);
        }

        /// <summary>The item of the row at this index.</summary>
        public virtual CellData GetItem(int index)
        {
            if (index < 0 || index >= GetItemCount())
                return null;
            return (CellData)Items[index];
        }

        /// <summary>The item showing this object, or null when it is not shown.</summary>
        public virtual CellData ModelToItem(object modelObject)
        {
            return GetItem(IndexOf(modelObject));
        }

        protected virtual object GetShownObject(int index)
        {
            return shownObjects[index];
        }

        protected virtual int GetShownCount()
        {
            return shownObjects.Count;
        }

        #endregion

        #region Columns and items

        public virtual ListColumn GetColumn(int index)
        {
            return (ListColumn)Columns[index];
        }

        /// <summary>
        /// Makes the item of one row: the first column's text is the item's text, each further
        /// column gives a sub-item.
        /// </summary>
        public virtual CellData MakeListViewItem(int itemIndex)
        {
            object model = GetModelObject(itemIndex);
            CellData item = new CellData(model);
            FillInValues(item, model);
            return item;
        }

        protected virtual void FillInValues(CellData item, object model)
        {
            item.SubItems.Clear();
            int count = Columns.Count;
            for (int i = 0; i < count; i++)
            {
                ListColumn column = Columns[i] as ListColumn;
                object value = column == null ? null : column.GetCellValue(model);
                string text = value == null ? "" : value.ToString();
                if (i == 0)
                    item.Text = text;
                else
                    item.SubItems.Add(new DocumentStyle(value, text));
                if (i == 0 && column != null)
                {
                    object image = column.GetImage(model);
                    if (image is int)
                        item.ImageIndex = (int)image;
                    else if (image is string)
                        item.ImageKey = (string)image;
                }
            }
            if (CheckBoxes)
                item.Checked = GetCheckState(model) == CheckState.Checked;
            if (UseAlternatingBackColors && View == View.Details && itemIndexIsOdd(item, model) && !AlternateRowBackColorValue.IsEmpty)
                item.BackColor = AlternateRowBackColorValue;
        }

        private bool itemIndexIsOdd(CellData item, object model)
        {
            return IndexOf(model) % 2 == 1;
        }

        #endregion

        #region Building the rows

        /// <summary>
        /// Filters and sorts the objects into the shown rows and puts them into the control.
        /// </summary>
        public virtual void BuildList()
        {
            if (initializing > 0)
                return;
            shownObjects = new ArrayList(EnumerableToArray(FilterObjects(objects)));
            ListColumn sortColumn = GetSortColumn();
            if (sortColumn != null && primarySortOrder != SortOrder.None)
                SortObjects(shownObjects, sortColumn, primarySortOrder);
            UpdateItems();
        }

        /// <summary>Puts the shown rows into the control, in virtual mode as its list size.</summary>
        protected virtual void UpdateItems()
        {
            BeginUpdate();
            try
            {
                if (VirtualMode)
                {
                    SelectedIndices.Clear();
                    VirtualListSize = GetShownCount();
                }
                else
                {
                    Items.Clear();
                    int count = GetShownCount();
                    ListViewItem[] items = new ListViewItem[count];
                    for (int i = 0; i < count; i++)
                        items[i] = MakeListViewItem(i);
                    Items.AddRange(items);
                }
            }
            finally
            {
                EndUpdate();
            }
            Invalidate();
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            e.Item = MakeListViewItem(e.ItemIndex);
            base.OnRetrieveVirtualItem(e);
        }

        private static object[] EnumerableToArray(IEnumerable collection)
        {
            ArrayList list = new ArrayList();
            foreach (object x in collection)
                list.Add(x);
            return list.ToArray();
        }

        #endregion

        #region Filtering

        /// <summary>Whether ModelFilter and AdditionalFilter are applied to the rows.</summary>
        public virtual bool UseFiltering
        {
            get { return useFiltering; }
            set
            {
                if (useFiltering == value)
                    return;
                useFiltering = value;
                BuildList();
            }
        }

        /// <summary>A filter kept on top of the model filter; null keeps every row.</summary>
        public virtual Filter AdditionalFilter
        {
            get { return additionalFilter; }
            set
            {
                additionalFilter = value;
                if (useFiltering)
                    BuildList();
            }
        }

        public virtual Filter ModelFilter
        {
            get { return modelFilter; }
            set
            {
                modelFilter = value;
                if (useFiltering)
                    BuildList();
            }
        }

        /// <summary>The objects that pass the filters, in their given order.</summary>
        protected virtual IEnumerable FilterObjects(IEnumerable source)
        {
            if (!useFiltering || (modelFilter == null && additionalFilter == null))
                return source;
            ArrayList kept = new ArrayList();
            foreach (object model in source)
            {
                if (IsShownByFilters(model))
                    kept.Add(model);
            }
            return kept;
        }

        protected virtual bool IsShownByFilters(object model)
        {
            if (!useFiltering)
                return true;
            if (modelFilter != null && !modelFilter.Matches(model))
                return false;
            return additionalFilter == null || additionalFilter.Matches(model);
        }

        #endregion

        #region Sorting

        public virtual ListColumn PrimarySortColumn
        {
            get { return primarySortColumn; }
            set { primarySortColumn = value; }
        }

        public virtual SortOrder PrimarySortOrder
        {
            get { return primarySortOrder; }
            set { primarySortOrder = value; }
        }

        /// <summary>
        /// The order of the rows by the sort column. Without a sort column the first column
        /// orders them.
        /// </summary>
        public new SortOrder Sorting
        {
            get { return primarySortOrder; }
            set
            {
                primarySortOrder = value;
                BuildList();
            }
        }

        /// <summary>Orders the rows by this column's values in this direction.</summary>
        public virtual void Sort(ListColumn column, SortOrder order)
        {
            primarySortColumn = column;
            primarySortOrder = order;
            BuildList();
        }

        protected virtual ListColumn GetSortColumn()
        {
            if (primarySortColumn != null)
                return primarySortColumn;
            return Columns.Count > 0 ? Columns[0] as ListColumn : null;
        }

        protected virtual void SortObjects(ArrayList list, ListColumn column, SortOrder order)
        {
            // A stable sort, so rows with equal values keep their given order.
            object[] rows = list.ToArray();
            int[] keys = new int[rows.Length];
            for (int i = 0; i < keys.Length; i++)
                keys[i] = i;
            ObjectColumnComparer comparer = new ObjectColumnComparer(column, order);
            Array.Sort(keys, (x, y) =>
            {
                int result = comparer.Compare(rows[x], rows[y]);
                return result != 0 ? result : x.CompareTo(y);
            });
            list.Clear();
            foreach (int k in keys)
                list.Add(rows[k]);
        }

        /// <summary>A click on a sortable column sorts by it, a second click reverses the order.</summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            ListColumn column = GetColumn(e.Column);
            if (column == null || !column.IsSortable)
                return;
            SortOrder order = column == primarySortColumn && primarySortOrder == SortOrder.Ascending
                ? SortOrder.Descending
                : SortOrder.Ascending;
            Sort(column, order);
        }

        #endregion

        #region Selection

        /// <summary>The object of the only selected row, or null when none or several are selected.</summary>
        public virtual object SelectedObject
        {
            get
            {
                if (SelectedIndices.Count != 1)
                    return null;
                return GetModelObject(SelectedIndices[0]);
            }
            set
            {
                SelectObject(value, false);
            }
        }

        public virtual IList SelectedObjects
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (int index in SelectedIndices)
                    list.Add(GetModelObject(index));
                return list;
            }
            set
            {
                SelectedIndices.Clear();
                if (value == null)
                    return;
                foreach (object model in value)
                {
                    int index = IndexOf(model);
                    if (index >= 0)
                        SelectedIndices.Add(index);
                }
            }
        }

        /// <summary>The index of the only selected row, or -1.</summary>
        public virtual int SelectedIndex
        {
            get { return SelectedIndices.Count == 1 ? SelectedIndices[0] : -1; }
            set
            {
                SelectedIndices.Clear();
                if (value >= 0 && value < GetItemCount())
                {
                    SelectedIndices.Add(value);
                    ListViewItem item = Items[value];
                    FocusedItem = item;
                    EnsureVisible(value);
                }
            }
        }

        /// <summary>Selects the row of this object alone; with setFocus it also gets the focus.</summary>
        public virtual void SelectObject(object modelObject, bool setFocus)
        {
            SelectedIndices.Clear();
            int index = IndexOf(modelObject);
            if (index < 0)
                return;
            SelectedIndices.Add(index);
            if (setFocus)
            {
                FocusedItem = Items[index];
                Focus();
            }
        }

        public virtual void EnsureModelVisible(object modelObject)
        {
            int index = IndexOf(modelObject);
            if (index >= 0)
                EnsureVisible(index);
        }

        public virtual int TopItemIndex
        {
            get
            {
                ListViewItem top = View == View.Details && GetItemCount() > 0 ? TopItem : null;
                return top == null ? -1 : top.Index;
            }
            set
            {
                if (value < 0 || value >= GetItemCount())
                    return;
                if (View == View.Details)
                    TopItem = Items[value];
                else
                    EnsureVisible(value);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnSelectionChanged(e);
        }

        protected override void OnVirtualItemsSelectionRangeChanged(ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            base.OnVirtualItemsSelectionRangeChanged(e);
            OnSelectionChanged(EventArgs.Empty);
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = SelectionChanged;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Check boxes

        public virtual CheckState GetCheckState(object modelObject)
        {
            CheckState state;
            if (modelObject != null && checkStates.TryGetValue(modelObject, out state))
                return state;
            return CheckState.Unchecked;
        }

        /// <summary>
        /// Gives the object this check state; an indeterminate state needs tri-state check
        /// boxes. Returns whether the state was taken.
        /// </summary>
        public virtual bool SetObjectCheckedness(object modelObject, CheckState state)
        {
            if (modelObject == null)
                return false;
            if (state == CheckState.Indeterminate && !TriStateCheckBoxes)
                state = CheckState.Checked;
            if (GetCheckState(modelObject) == state)
                return false;
            checkStates[modelObject] = state;
            int index = IndexOf(modelObject);
            if (index >= 0 && !VirtualMode)
                Items[index].Checked = state == CheckState.Checked;
            return true;
        }

        /// <summary>The objects whose check box is checked.</summary>
        public virtual IList CheckedObjects
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (KeyValuePair<object, CheckState> pair in checkStates)
                {
                    if (pair.Value == CheckState.Checked)
                        list.Add(pair.Key);
                }
                return list;
            }
            set
            {
                checkStates.Clear();
                if (value != null)
                {
                    foreach (object model in value)
                        checkStates[model] = CheckState.Checked;
                }
                if (!VirtualMode)
                    BuildList();
                else
                    Invalidate();
            }
        }

        #endregion

        #region Editing and input

        /// <summary>Ends a cell edit in progress; the list has no cell editor, so there is none to end.</summary>
        public virtual bool PossibleFinishCellEditing()
        {
            return true;
        }

        /// <summary>A left click on the list; returns true when the click was handled here.</summary>
        protected virtual bool ProcessLButtonDown(HitTestInfo hitTestInfo)
        {
            return false;
        }

        /// <summary>The hit-test of a point, with the row and column under it.</summary>
        public virtual HitTestInfo HitTestAt(int x, int y)
        {
            ListViewHitTestInfo hit = HitTest(x, y);
            HitTestInfo info = new HitTestInfo(this, hit);
            if (hit.Item != null && View == View.Details)
            {
                int column = hit.Item.SubItems.IndexOf(hit.SubItem);
                ListColumn listColumn = column >= 0 && column < Columns.Count ? GetColumn(column) : null;
                info.Column = listColumn;
                if (listColumn != null && listColumn.Renderer != null)
                    listColumn.Renderer.HitTest(info, x, y);
            }
            return info;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ProcessLButtonDown(HitTestAt(e.X, e.Y)))
                return;
            base.OnMouseDown(e);
        }

        /// <summary>Work done when the application has no messages left.</summary>
        protected virtual void HandleApplicationIdle(object sender, EventArgs e)
        {
            Application.Idle -= HandleApplicationIdle;
        }

        #endregion

        #region Owner drawing

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (View != View.Details)
                e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        /// <summary>A column with a renderer draws its cells; the others are drawn by the control.</summary>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            ListColumn column = e.ColumnIndex < Columns.Count ? GetColumn(e.ColumnIndex) : null;
            object model = e.Item is CellData ? ((CellData)e.Item).GetRowObject() : null;
            if (column == null || column.Renderer == null || !column.Renderer.RenderSubItem(e, e.Graphics, e.Bounds, model))
                e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        #endregion

        #region ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            initializing++;
        }

        void ISupportInitialize.EndInit()
        {
            if (initializing > 0)
                initializing--;
            if (initializing == 0)
                BuildList();
        }

        #endregion

        /// <summary>Whether the system is Windows Vista or later.</summary>
        public static bool IsVistaOrLater()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }
    }
}
