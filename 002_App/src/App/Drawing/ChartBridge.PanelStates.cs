/*
 * Pushes the parent's axes, matrices, format adapter, address offset, edit mode and range onto up
 * to three panel objects from the controls table, then renders and repaints each. Three separate
 * checks of pendingState decide which panels are refreshed. The primary and secondary checks are
 * independent of each other. The tertiary check comes last and returns early when it fails.
 * Nothing is refreshed while GetIsActive returns true.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Graphing.Bindings;
using MapViewKeys;

namespace App.Drawing
{
	public partial class ChartBridge : Controllers.IController<MapPresenter>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyControlStates()
		{
			// Returning here leaves all three panels untouched and unrepainted for this call.
			if (GetIsActive())
			{
				return;
			}
			// Each pendingState check stands alone, so the primary and secondary panels can both
			// be refreshed in the same call.
			if (IsConnected(this.pendingState))
			{
				object primary = this.controls[ControlKey.Primary];
				SetAxisX(primary, GetOwnerControl(GetChildren(GetFirstItem(Parent))));
				SetAxisY(primary, GetOwnerControl(GetSelection(GetFirstItem(Parent))));
				SetOriginalMatrix(primary, GetElement(this.cacheKey));
				SetModifierMatrix(primary, GetContent(this.cacheKey));
				SetFormatAdapter(primary, GetLabel(GetMap(this.cacheKey)));
				SetAddressOffset(primary, (int)GetValue2(GetAddress(GetFirstItem(Parent))));
				SetEditMode(primary, IsVisible(GetControlled(Parent)));
				SetMinimum(primary, GetOffset(GetOwner(GetFirstItem(Parent))));
				SetMaximum(primary, GetScale(GetOwner(GetFirstItem(Parent))));
				InvokeRender(primary);
				// Only panels that are WinForms controls are invalidated and then updated, which
				// repaints them right after InvokeRender; other objects get only the render call.
				if (primary is System.Windows.Forms.Control)
				{
					InvalidateControl(primary as System.Windows.Forms.Control);
					UpdateControl(primary as System.Windows.Forms.Control);
				}
			}
			if (CheckReady(this.pendingState))
			{
				object secondary = this.controls[ControlKey.Secondary];
				SetAxisX(secondary, GetOwnerControl(GetChildren(GetFirstItem(Parent))));
				SetAxisY(secondary, GetOwnerControl(GetSelection(GetFirstItem(Parent))));
				SetOriginalMatrix(secondary, GetElement(this.cacheKey));
				SetModifierMatrix(secondary, GetContent(this.cacheKey));
				SetFormatAdapter(secondary, GetLabel(GetMap(this.cacheKey)));
				SetAddressOffset(secondary, (int)GetValue2(GetAddress(GetFirstItem(Parent))));
				SetEditMode(secondary, IsVisible(GetControlled(Parent)));
				SetMinimum(secondary, GetOffset(GetOwner(GetFirstItem(Parent))));
				SetMaximum(secondary, GetScale(GetOwner(GetFirstItem(Parent))));
				// Of the three panels, only the secondary one also receives map units, read from
				// the owner of the parent's first item.
				SetMapUnits(secondary, ReadCurrent(GetOwner(GetFirstItem(Parent))));
				InvokeRender(secondary);
				if (secondary is System.Windows.Forms.Control)
				{
					InvalidateControl(secondary as System.Windows.Forms.Control);
					UpdateControl(secondary as System.Windows.Forms.Control);
				}
			}
			// This check guards only the tertiary panel; the primary and secondary panels have
			// already been handled whatever it returns.
			if (!HasChanges(this.pendingState))
			{
				return;
			}
			object tertiary = this.controls[ControlKey.Tertiary];
			SetAxisX(tertiary, GetOwnerControl(GetChildren(GetFirstItem(Parent))));
			SetAxisY(tertiary, GetOwnerControl(GetSelection(GetFirstItem(Parent))));
			// The tertiary panel gets its minimum and maximum before its matrices, unlike the
			// other two; the values set are the same and only the order differs.
			SetMinimum(tertiary, GetOffset(GetOwner(GetFirstItem(Parent))));
			SetMaximum(tertiary, GetScale(GetOwner(GetFirstItem(Parent))));
			SetOriginalMatrix(tertiary, GetElement(this.cacheKey));
			SetModifierMatrix(tertiary, GetContent(this.cacheKey));
			SetFormatAdapter(tertiary, GetLabel(GetMap(this.cacheKey)));
			SetAddressOffset(tertiary, (int)GetValue2(GetAddress(GetFirstItem(Parent))));
			SetEditMode(tertiary, IsVisible(GetControlled(Parent)));
			InvokeRender(tertiary);
			if (tertiary is System.Windows.Forms.Control)
			{
				InvalidateControl(tertiary as System.Windows.Forms.Control);
				UpdateControl(tertiary as System.Windows.Forms.Control);
			}
		}
	}
}
