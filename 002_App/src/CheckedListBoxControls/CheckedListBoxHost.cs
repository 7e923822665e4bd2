/*
 * Wraps a CheckedListBox so it can sit in a tool strip, and exposes its items, check-on-click
 * setting and per-item check states through the host. Each helper reaches the list through
 * GetListBoxControl on every call. ItemCheck events from the list are hooked while the host owns
 * the control and are re-raised to the handler in itemCheckHandler, with the host as sender.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CheckedListBoxControls
{
	public partial class CheckedListBoxHost : ToolStripControlHost
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CheckedListBox GetListBoxControl()
		{
			// The cast yields null if the hosted control is not a CheckedListBox, so every member
			// below relies on the host wrapping one.
			return this.Control as CheckedListBox;
		}

		public CheckedListBox.ObjectCollection Items
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetListBoxControl().Items;
			}
		}

		public bool CheckOnClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetListBoxControl().CheckOnClick;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				GetListBoxControl().CheckOnClick = value;
			}
		}

		public CheckedListBox.CheckedItemCollection CheckedItems
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetListBoxControl().CheckedItems;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddItem(object item, bool isChecked)
		{
			this.Items.Add(item);
			if (isChecked)
			{
				// Count - 1 is taken as the index of the item just added; with two existing items,
				// the new one is checked at index 2.
				this.GetListBoxControl().SetItemChecked(this.Items.Count - 1, true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddItemWithState(object item, CheckState state)
		{
			this.Items.Add(item);
			this.GetListBoxControl().SetItemCheckState(this.Items.Count - 1, state);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CheckState GetItemState(int index)
		{
			return this.GetListBoxControl().GetItemCheckState(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetItemState(int index, CheckState state)
		{
			// Out-of-range indexes are ignored here, while GetItemState passes any index straight
			// to the list.
			if (index < 0 || index >= this.Items.Count)
			{
				return;
			}
			this.GetListBoxControl().SetItemCheckState(index, state);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CheckAllItems()
		{
			// Each SetItemChecked call can raise ItemCheck, which HandleItemCheck forwards, so
			// callers may see one event per item.
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.GetListBoxControl().SetItemChecked(i, true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UncheckAllItems()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.GetListBoxControl().SetItemChecked(i, false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnSubscribeControlEvents(Control control)
		{
			base.OnSubscribeControlEvents(control);
			CheckedListBox listBox = (CheckedListBox)control;
			// This pairs with the removal in OnUnsubscribeControlEvents, so the handler is only
			// attached while this host owns the control.
			listBox.ItemCheck += this.HandleItemCheck;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnUnsubscribeControlEvents(Control control)
		{
			base.OnUnsubscribeControlEvents(control);
			CheckedListBox listBox = (CheckedListBox)control;
			listBox.ItemCheck -= this.HandleItemCheck;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleItemCheck(object sender, ItemCheckEventArgs e)
		{
			// If no handler is stored, the event is dropped; otherwise the original event args are
			// passed on unchanged.
			ItemCheckEventHandler handler = (ItemCheckEventHandler)itemCheckHandler;
			if (handler == null)
			{
				return;
			}
			handler(this, e);
		}
	}
}
