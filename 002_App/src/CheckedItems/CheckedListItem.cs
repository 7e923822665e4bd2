/*
 * Holds one list row's column, its cell node, a current and a pending check state, and a nesting
 * depth. Each value is read through a typed accessor that casts the stored object field.
 */
using System.Runtime.CompilerServices;
using Cells;
using Columns;
using Platform;
namespace CheckedItems;

public class CheckedListItem : ListItemBase
{
	private readonly object column;

	private object node;

	private System.Windows.Forms.CheckState checkState;

	/// <summary>
	/// Only this field has a setter here; nothing in this class changes checkState, so the two
	/// states can differ until code elsewhere reconciles them.
	/// </summary>
	private System.Windows.Forms.CheckState newCheckState;

	private int depth;

	public ListColumn Column
	{
		[CompilerGenerated]
		get
		{
			return (ListColumn)column;
		}
	}

	[CompilerGenerated]
	[SpecialName]
	public object GetNodeObject()
	{
		// A null node casts to null and this call then throws NullReferenceException; a node that
		// is not CellData throws InvalidCastException instead.
		return ((CellData)node).GetRowObject();
	}

	[CompilerGenerated]
	[SpecialName]
	public CellData GetNode()
	{
		return (CellData)node;
	}

	[CompilerGenerated]
	[SpecialName]
	public System.Windows.Forms.CheckState GetCheckState()
	{
		return checkState;
	}

	[CompilerGenerated]
	[SpecialName]
	public System.Windows.Forms.CheckState GetNewCheckState()
	{
		return newCheckState;
	}

	[CompilerGenerated]
	[SpecialName]
	public void SetNewCheckState(System.Windows.Forms.CheckState a)
	{
		newCheckState = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public int GetDepth()
	{
		return depth;
	}
}
