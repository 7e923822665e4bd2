/*
 * Pairs a Windows Forms control with a grid position, an active flag and an item state, so that
 * collections such as SyncedControls can track it. The control is fixed at construction, while the
 * key, the flag and the state can each be changed later through their paired getter and setter
 * methods.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CellAddressing;
using States;

namespace ControlItems
{
	public partial class ControlItem
	{
		/// <summary>
		/// Stored as object and cast back to Control by Control(); it is set only in the
		/// constructor.
		/// </summary>
		private object control;
		private GridPosition key;
		private bool isActive;
		private ItemState status;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ControlItem(Control control, GridPosition key)
		{
			InitializeInstance(this);
			this.control = control;
			this.key = key;
			// New items start active with status Added until a caller changes them.
			isActive = true;
			status = ItemState.Added;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Control Control()
		{
			return (Control)control;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public GridPosition Key()
		{
			return key;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void Key(GridPosition value)
		{
			key = value;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool IsActive()
		{
			return isActive;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void IsActive(bool value)
		{
			isActive = value;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public ItemState Status()
		{
			return status;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void Status(ItemState value)
		{
			status = value;
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return Key().ToString();
		}
		internal static void InitializeInstance(object a) { }
	}
}
