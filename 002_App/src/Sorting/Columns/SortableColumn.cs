/*
 * Keeps a sort-style item next to the elements of its base styled view and sets that item's
 * direction each time the view is prepared. PrepareView runs the base preparation first, then
 * ApplySorting finds a sort processor through the page cache model behind the cell's element and
 * copies its sort key into the item. Cloning goes through the copy constructor, and DataSource is
 * a typed view of the inherited Host.
 */
namespace Sorting.Columns {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Grid column that can be sorted.
    /// </summary>
    [Serializable()]
    public partial class SortableColumn : Views.StyledView {
        /// <summary>
        /// Empty dummy object.
        /// </summary>
        public static readonly object Empty = new SortableColumn();

        /// <summary>
        /// Sort style item.
        /// </summary>
        object _SortStyle;

        public override object Clone() {
            return new SortableColumn(this);
        }

        /// <summary>
        /// Data source that hosts the column.
        /// </summary>
        public global::ViewModels.ViewData DataSource {
            get {
                return (global::ViewModels.ViewData)this.Host;
            }
            set {
                this.Host = value;
            }
        }

        protected override void PrepareView(CellEvents.CellReference propertyGridEditorForm) {
            base.PrepareView(propertyGridEditorForm);
            // Sorting is applied only after the base view has finished its own preparation.
            this.ApplySorting(propertyGridEditorForm);
        }

        protected override IEnumerable<global::Drawing.Anchoring.CellValue> GetElements() {
            // The sort-style item is yielded ahead of all base elements and left out entirely
            // while it is null.
            if (_SortStyle != null) {
                yield return (global::Drawing.Anchoring.CellValue)_SortStyle;
            }
            foreach (global::Drawing.Anchoring.CellValue item in base.GetElements()) {
                yield return item;
            }
        }

        /// <summary>
        /// Item that carries the sort direction of the column.
        /// </summary>
        public global::Styling.Sorting.SortableItem SortStyle {
            get {
                return (global::Styling.Sorting.SortableItem)_SortStyle;
            }
            set {
                _SortStyle = value;
            }
        }

        protected virtual void ApplySorting(CellEvents.CellReference propertyGridEditorForm) {
            App.Sorting2.SortSpec result;
            // Each cast here is direct, so an element that is not a GridCell or a model that is
            // not a PageCache throws rather than skipping sorting.
            global::Controls.Drawing.SortProcessor projectProperty = (global::Controls.Drawing.SortProcessor)((PageCaching.PageCache)((global::Controls.Views.GridCell)propertyGridEditorForm.Element).Model).FindPage(typeof(global::Controls.Drawing.SortProcessor));
            if (projectProperty == null) {
                // No sort processor on the page: reset the sort direction.
                this.SortStyle.SortStyle = default(global::SortingTypes.SortDirection);
                return;
            }
            result = projectProperty.GetItems(propertyGridEditorForm);

            // Changing the sorting style
            this.SortStyle.SortStyle = result.sortKey;
        }
        public SortableColumn()
        {
        }

        public SortableColumn(SortableColumn other) : base(other)
        {
        	// Only the reference is copied, so a clone and its source share one sort-style item
        	// and a direction set through either shows in both.
        	_SortStyle = other._SortStyle;
        }
    }
}
