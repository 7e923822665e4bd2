/*
 * Keeps a tree of check-list rows under a hidden root row and mirrors its visible part as a flat
 * list in pendingItems. Rows are looked up by model through rowsByKey, and expansion state lives
 * in the expanded dictionary keyed by model. Expanding, collapsing or refreshing a row splices
 * that row's visible descendants into or out of the flat list just after the row's own index. The
 * index map is then rebuilt from the first changed position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Platform;
using Serialization.Writers;
namespace CheckedListViewControls
{
	public partial class CheckedListView : CheckedListBase
	{
		public partial class CheckHandler : EventHandlerSet, IItemSource
		{
			private object comparer;

			private object filter;

			private object sortTarget;

			private System.Windows.Forms.SortOrder sortDirection;

			private Dictionary<object, CheckedListView.CheckListItem> rowsByKey = new Dictionary<object, CheckedListView.CheckListItem>();

			internal Dictionary<object, bool> expanded = new Dictionary<object, bool>();

			private Dictionary<object, int> rowIndices = new Dictionary<object, int>();

			/// <summary>
			/// Flat list of visible rows in display order; a row's descendants sit directly after
			/// it.
			/// </summary>
			private object pendingItems = new ArrayList();

			private object owner;

			private object rootRow;

			protected object hostState;

			protected object viewState;

			public CheckHandler(CheckedListView owner)
			{
				this.owner = owner;
				// The root has a null model, which IsExpanded always reports as expanded, so
				// top-level items are always listed.
				rootRow = new CheckedListView.CheckListItem(null, this, null);
				((CheckedListView.CheckListItem)rootRow).SetExpanded(true);
			}

			public CheckedListView.HeaderStyle GetComparer()
			{
				return (CheckedListView.HeaderStyle)comparer;
			}

			public void SetComparer(CheckedListView.HeaderStyle value)
			{
				comparer = value;
			}

			public CheckedListView.CellStyle GetFilter()
			{
				return (CheckedListView.CellStyle)filter;
			}

			public void SetFilter(CheckedListView.CellStyle value)
			{
				filter = value;
			}

			public IEnumerable GetItems()
			{
				return (IEnumerable)((CheckedListView.CheckListItem)rootRow).Children;
			}

			public void SetItems(IEnumerable items)
			{
				CheckedListView.CheckListItem root = (CheckedListView.CheckListItem)rootRow;
				root.Children = items;
				foreach (CheckedListView.CheckListItem child in root.GetChildRows())
				{
					child.Refresh();
				}
				RebuildRows();
			}

			public CheckedListView GetOwner()
			{
				return (CheckedListView)owner;
			}

			public virtual int FindRowIndex(object model)
			{
				CheckedListView.CheckListItem row = FindRow(model);
				if (row == null || !row.IsExpanded())
				{
					return -1;
				}
				if (!row.IsVisible)
				{
					row.Collapse();
					return -1;
				}
				// The count is read before collapsing, because collapsing can change it; e.g. a
				// row at index 3 with 4 visible descendants removes entries 4 through 7.
				int count = row.VisibleDescendantCount;
				row.Collapse();
				int index = GetIndex(model);
				((ArrayList)pendingItems).RemoveRange(index + 1, count);
				RebuildIndexMap(index + 1);
				return index;
			}

			public virtual int CountVisibleRows()
			{
				foreach (CheckedListView.CheckListItem child in ((CheckedListView.CheckListItem)rootRow).GetChildRows())
				{
					if (child.IsExpanded())
					{
						child.Collapse();
					}
				}
				RebuildRows();
				// Always returns 0, whatever was collapsed.
				return 0;
			}

			public virtual int FindInsertIndex(object model)
			{
				CheckedListView.CheckListItem row = FindRow(model);
				if (row == null || !row.CanExpand() || row.IsExpanded())
				{
					return -1;
				}
				// Hidden rows get only their expanded state; nothing is inserted.
				if (!row.IsVisible)
				{
					row.Expand();
					return -1;
				}
				int index = GetIndex(model);
				AddRowAt(row, index + 1);
				return index;
			}

			public virtual int ApplySort()
			{
				((CheckedListView.CheckListItem)rootRow).ExpandAll();
				Sort(sortTarget, sortDirection);
				// Always returns 0.
				return 0;
			}

			public virtual CheckedListView.CheckListItem FindRow(object model)
			{
				CheckedListView.CheckListItem row = null;
				// A null key would make the dictionary lookup throw, so null models simply find no
				// row.
				if (model != null)
				{
					rowsByKey.TryGetValue(model, out row);
				}
				return row;
			}

			public virtual int GetRowCount(object model)
			{
				CheckedListView.CheckListItem row = FindRow(model);
				if (row != null && row.IsExpanded())
				{
					return row.VisibleDescendantCount;
				}
				return 0;
			}

			public virtual int ComputeRowHeight(object model)
			{
				CheckedListView.CheckListItem row = FindRow(model);
				if (row == null || !row.IsVisible)
				{
					return -1;
				}
				int count = row.VisibleDescendantCount;
				int index = GetIndex(model);
				// Drops the row's current descendants; if it is still expandable and expanded,
				// they are then re-read and reinserted in place.
				if (count > 0)
				{
					((ArrayList)pendingItems).RemoveRange(index + 1, count);
				}
				if (row.CanExpand() && row.IsExpanded())
				{
					row.Refresh();
					AddRowAt(row, index + 1);
				}
				return index;
			}

			internal bool IsExpanded(object model)
			{
				if (model == null)
				{
					// A null model stands for the root, which is treated as always expanded.
					return true;
				}
				bool result = false;
				expanded.TryGetValue(model, out result);
				return result;
			}

			internal void SetExpanded(object model, bool isExpanded)
			{
				if (model == null)
				{
					return;
				}
				if (isExpanded)
				{
					expanded[model] = true;
				}
				else
				{
					// Only expanded models are stored, so a missing entry means collapsed.
					expanded.Remove(model);
				}
			}

			protected virtual void AddRowAt(CheckedListView.CheckListItem row, int index)
			{
				// The row is expanded and its children sorted before flattening, so the inserted
				// block is already in display order.
				row.Expand();
				row.Sort(CreateRowComparer());
				((ArrayList)pendingItems).InsertRange(index, row.Flatten());
				RebuildIndexMap(index);
			}
		}
	}
}
