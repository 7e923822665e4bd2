/*
 * Manages one item of a checked tree list: whether it is expanded, its parent link and depth, its
 * model object and the list of child items loaded for it. The instance methods mostly pass this
 * item or its children to static helpers of the enclosing partial class, which do the actual
 * expanding, collapsing, clearing and detaching. Children are loaded once through the children
 * getter of the item's handler, then reused until ResetChildren clears them and the loaded flag.
 * The static helpers near the end cast plain object arguments to concrete types, so a wrong type
 * throws InvalidCastException.
 */
namespace CheckedListViewControls
{
    using Platform;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class CheckedListView : CheckedListBase
    {
        public partial class CheckListItem
        {
            public virtual bool IsExpanded()
            {
                // Tests only the Expanded bit, so other flags set on the item do not affect the
                // result.
                return (this.flags & ItemFlags.Expanded) != 0;
            }

            public virtual void SetExpanded(bool expanded)
            {
                // Sets or clears just the Expanded bit and keeps every other flag as it was.
                if (expanded)
                {
                    this.flags |= ItemFlags.Expanded;
                }
                else
                {
                    this.flags &= ~ItemFlags.Expanded;
                }
            }

            public int GetDepth()
            {
                // A root item, one with no parent, has depth 0; any other item adds one to
                // whatever GetItemDepth gives for its parent.
                if (this.GetParent() == null)
                {
                    return 0;
                }

                return GetItemDepth(this.GetParent()) + 1;
            }

            public object Model
            {
                get
                {
                    return this.model;
                }

                set
                {
                    this.model = value;
                }
            }

            public virtual int GetDescendantCount()
            {
                // An item that cannot expand reports no descendants without looking at its
                // children.
                if (!this.CanExpand())
                {
                    return 0;
                }

                System.Collections.Generic.List<CheckListItem> children = this.GetChildItems();
                // Starts from the count of direct children and adds what CountDescendants gives
                // for each one; for two children where one reports 3 and the other 0, the total is
                // 2 + 3 + 0 = 5.
                int count = CountItems(children);
                foreach (CheckListItem child in children)
                {
                    count += CountDescendants(child);
                }

                return count;
            }

            public CheckedListView.CheckListItem GetParent()
            {
                return (CheckedListView.CheckListItem)this.parentItem;
            }

            public void SetParent(CheckedListView.CheckListItem parent)
            {
                this.parentItem = parent;
            }

            public CheckedListView.CheckHandler GetNodeHandle()
            {
                return (CheckedListView.CheckHandler)this.nodeHandle;
            }

            public void SetNodeHandle(CheckedListView.CheckHandler handle)
            {
                this.nodeHandle = handle;
            }

            public virtual bool Visible
            {
                get
                {
                    // A root item is always visible; any other item is visible only when its
                    // parent counts as expanded and also counts as visible, which applies the same
                    // test all the way up the chain of parents.
                    if (this.GetParent() == null)
                    {
                        return true;
                    }

                    return ReadExpanded(this.GetParent()) && ReadVisible(this.GetParent());
                }
            }

            public virtual void ResetChildren()
            {
                ApplyChildList(this, new System.Collections.ArrayList());
                // Clearing the flag lets the next UpdateCursor call load the children again.
                this.modified = false;
            }

            public virtual void Collapse()
            {
                this.CollapseCore(false);
            }

            public virtual void Refresh()
            {
                // A collapsed item is left alone; an expanded one is collapsed with the true
                // argument and then expanded again.
                if (!QueryExpanded(this))
                {
                    return;
                }

                this.CollapseCore(true);
                ExpandItem(this);
            }

            public virtual void DetachChildren()
            {
                DetachItem(this);
                // Only expanded children are passed to DetachChildItems; collapsed ones are
                // skipped.
                foreach (CheckListItem child in this.GetChildrenList())
                {
                    if (QueryExpanded(child))
                    {
                        DetachChildItems(child);
                    }
                }
            }

            public virtual void UpdateCursor()
            {
                // The flag is set before the getter check, so once the call gets past this point,
                // later calls return at once until ResetChildren clears it, even if no getter was
                // present.
                if (this.modified)
                {
                    return;
                }

                this.modified = true;
                if (GetChildrenGetter(this.GetNodeHandle()) == null)
                {
                    return;
                }

                // The finally block puts back the saved cursor even when the children getter
                // throws, so a wait cursor is never left showing.
                System.Windows.Forms.Cursor previousCursor = (System.Windows.Forms.Cursor)GetCurrentCursor();
                try
                {
                    if (IsWaitCursorEnabled(GetHandleOwner(this.GetNodeHandle())))
                    {
                        SetCurrentCursor(GetWaitCursor());
                    }

                    // The list the getter returns for this item's model becomes the item's child
                    // list.
                    ApplyChildList(this, InvokeChildrenGetter(GetChildrenGetter(this.GetNodeHandle()), this.Model));
                }
                finally
                {
                    SetCurrentCursor(previousCursor);
                }
            }

            public virtual System.Collections.IList GetChildList()
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                // An item that cannot expand returns an empty list, never null.
                if (this.CanExpand())
                {
                    CollectChildModels(this, list);
                }

                return list;
            }

            public virtual void SetChildList(System.Collections.IList list)
            {
                CheckedListView.CheckListItem last = null;
                // Each direct child has its last marker cleared and its model added to the list;
                // expanded children also add their own child models right after their own model.
                foreach (CheckListItem child in this.GetChildItems())
                {
                    last = child;
                    MarkLast(child, false);
                    AddModel(list, GetModel(child));
                    if (ReadExpanded(child))
                    {
                        CollectChildModels(child, list);
                    }
                }

                // With no children there is nothing to mark; otherwise only the final child seen
                // keeps the last marker.
                if (last == null)
                {
                    return;
                }

                MarkLast(last, true);
            }

            public virtual void ClearChildren()
            {
                // Runs only when the item can expand and is currently expanded; it then clears the
                // item, expands it again and passes each child to ClearChildItems.
                if (!(this.CanExpand() && QueryExpanded(this)))
                {
                    return;
                }

                ClearItem(this);
                ExpandItem(this);
                foreach (CheckListItem child in this.GetChildrenList())
                {
                    ClearChildItems(child);
                }
            }

            public virtual void Sort(CheckedListView.ItemComparer comparer)
            {
                if (CountItems(this.GetChildrenList()) == 0)
                {
                    return;
                }

                // A null comparer leaves this level in its current order, but the null is still
                // passed down to SortItem for each child.
                if (comparer != null)
                {
                    this.GetChildrenList().Sort((System.Collections.Generic.IComparer<CheckListItem>)comparer);
                }

                foreach (CheckListItem child in this.GetChildrenList())
                {
                    SortItem(child, comparer);
                }
            }

            /// <summary>
            /// Each helper below is kept from being inlined and casts its object arguments to the
            /// expected type before calling through.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadHandle(object handler)
            {
                return (object)((CheckedListView.CheckHandler)handler).GetComparer();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool InvokePredicate(object predicate, object value)
            {
                // The result is unboxed to bool, so a predicate result that is null or not a bool
                // throws instead of returning.
                return (bool)((CheckedListView.HeaderStyle)predicate).Invoke(value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetModel(object item)
            {
                return (object)((CheckedListView.CheckListItem)item).Model;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddToList(object list, object value)
            {
                // Returns the index at which ArrayList.Add placed the value.
                return (int)((System.Collections.ArrayList)list).Add(value);
            }

            /// <summary>
            /// Empties a generic list of items; the argument must be a List of CheckListItem.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ClearList(object list)
            {
                ((System.Collections.Generic.List<CheckListItem>)list).Clear();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetHandleOwner(object handler)
            {
                return (object)((CheckedListView.CheckHandler)handler).GetOwner();
            }
        }
    }
}
