/*
 * Wraps a TreeNode2 tree of text ranges in a chainable list interface: Add, Remove and AddRange
 * change the tree and return the same instance, while the query methods pass their criteria
 * straight to the tree. The constructor builds the tree around a starting range and attaches a
 * LayoutEngine as its layout handle. Refresh swaps the tree for the one the handle lays out and
 * re-reads the remembered item from the new root, which GetAllItems then uses as its search key.
 */
namespace App.Lists2
{
	using CellAddressing;
	using NodeTree;
	using Transforms;
	using RangeModel;
	using App.Layout;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	public partial class FluentList
	{
		#region tree
		/// <summary>
		/// Stored as object and cast to TreeNode2 at each use.
		/// </summary>
		private object tree;
		#endregion

		#region lastItem
		/// <summary>
		/// Set from the constructor argument and refreshed from the tree's root item by Refresh.
		/// </summary>
		private TextRange lastItem;
		#endregion

		#region handle
		/// <summary>
		/// Can be replaced through SetHandle; Refresh uses whichever handle is set at the time.
		/// </summary>
		private global::Transforms.ContainerHandle handle;
		#endregion

		#region GetHandle
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public global::Transforms.ContainerHandle GetHandle()
		{
			return handle;
		}
		#endregion

		#region SetHandle
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetHandle(global::Transforms.ContainerHandle a)
		{
			handle = a;
		}
		#endregion

		#region GetLastItem
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public TextRange GetLastItem()
		{
			return lastItem;
		}
		#endregion

		#region GetRawList
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public TreeNode2 GetRawList()
		{
			return ((TreeNode2)tree);
		}
		#endregion

		#region GetAllItems
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public List<TextRange> GetAllItems()
		{
			// Uses the remembered item as the key, so its result can change after Refresh updates
			// that item.
			return Find(GetLastItem());
		}
		#endregion

		#region Refresh
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			// The tree reference is replaced by whatever the layout returns, so the old tree is no
			// longer used by this list.
			this.tree = ((global::Transforms.ContainerHandle)this.GetHandle()).Layout((NodeTree.TreeNode2)this.tree);
			// Read after the swap so the remembered item comes from the newly laid-out tree.
			this.lastItem = ((NodeTree.TreeNode2)tree).GetItem();
		}
		#endregion

		#region FluentList
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FluentList(TextRange a)
		{
			Diagnostics2.Bootstrapper.Initialize();
			RegisterInstance(this);
			// Assigned before the tree is built because the root node is created from this range.
			this.lastItem = a;
			tree = new TreeNode2(lastItem, 0, this);
			// A fresh LayoutEngine per list, so Refresh works without any call to SetHandle.
			this.SetHandle(new App.Layout.LayoutEngine());
		}
		#endregion

		#region Count
		public int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Counts elements, unlike GetCount, which reports the tree's maximum depth.
				return ((NodeTree.TreeNode2)tree).CountAllElements();
			}
		}
		#endregion

		#region ItemAction
		public delegate void ItemAction(TreeNode2 obj);
		#endregion

		#region Add
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FluentList Add(TextRange a)
		{
			((NodeTree.TreeNode2)tree).AddElement(a);
			return this;
		}
		#endregion

		#region Remove
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FluentList Remove(TextRange a)
		{
			((NodeTree.TreeNode2)tree).RemoveElement(a);
			return this;
		}
		#endregion

		#region GetCount
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public int GetCount()
		{
			// Returns ComputeMaxDepth, not the element count that Count gives.
			return ((NodeTree.TreeNode2)tree).ComputeMaxDepth();
		}
		#endregion

		#region AddRange
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FluentList AddRange(IEnumerable<TextRange> items)
		{
			// Items are added one by one, so if an add throws partway through, the earlier items
			// stay in the tree; a null sequence throws before any are added.
			foreach (var item in items)
				((NodeTree.TreeNode2)this.tree).AddElement(item);
			return this;
		}
		#endregion

		#region Find
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<TextRange> Find(TextRange a)
		{
			// Returns whatever the tree considers related to the given range.
			return ((NodeTree.TreeNode2)this.tree).FindAllRelated(a);
		}
		#endregion

		#region Where
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<TextRange> Where(GridPosition a)
		{
			return ((NodeTree.TreeNode2)this.tree).SelectByCriteria(a);
		}
		#endregion

		#region FindFirst
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextRange? FindFirst(GridPosition a)
		{
			return ((NodeTree.TreeNode2)this.tree).SelectFirstByCriteria(a);
		}
		#endregion

		#region FindItem
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextRange? FindItem(TextRange a)
		{
			return ((NodeTree.TreeNode2)this.tree).FindFirstRelated(a);
		}
		#endregion

		#region ForEach
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ForEach(ItemAction a)
		{
			((NodeTree.TreeNode2)this.tree).VisitAll(a);
		}
		#endregion
		internal static void RegisterInstance(object a) { }
	}
}
