/*
 * Extends the icon cell with a sort direction whose setter picks the icon shown. Ascending and
 * descending map to built-in up and down arrow icons, and any other direction clears the icon, so
 * the cell draws nothing and measures empty. Static helpers read or set the direction, or assign
 * an anchor margin, on object arguments.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DevAge.Properties;
using GraphicsScopes;
using SortingTypes;
using Layout2;
using Styling.Sorting;
using Grid.Cells.Icons;

namespace Grid.Cells.Sorting
{
	[Serializable]
	public partial class SortableItemBase : IconCell, SortableItem, global::Drawing.Anchoring.CellValue, ICloneable
	{
		private SortDirection sortStyle;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object Clone()
		{
			return new SortableItemBase(this);
		}

		[DefaultValue(SortDirection.None)]
		public virtual SortDirection SortStyle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return sortStyle;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				sortStyle = value;
				if (sortStyle == SortDirection.Ascending)
				{
					Value = global::DevAge.Properties.Resources.ICO_SortUp;
				}
				else if (sortStyle == SortDirection.Descending)
				{
					Value = global::DevAge.Properties.Resources.ICO_SortDown;
				}
				else
				{
					// SortDirection.None and any value outside the two named directions land here.
					Value = null;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeSortState()
		{
			global::Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAnchorArea(object drawable, object area)
		{
			((IDrawable)drawable).AnchorArea = (Margin)area;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsTrueFlag()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysFalse42()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SortDirection GetSortStyle(object item)
		{
			return ((SortableItemBase)item).SortStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSortStyle(object item, SortDirection direction)
		{
			((SortableItemBase)item).SortStyle = direction;
		}
		public SortableItemBase()
		{
		}

		public SortableItemBase(SortableItemBase other) : base(other)
		{
			// Assigned to the field directly rather than through SortStyle, so the icon comes only
			// from the base copy constructor and still matches the copied direction.
			sortStyle = other.sortStyle;
		}
	}
}
