/*
 * Describes a move of the pointer's hot cell: the new edit state, hit location, row, column and
 * element, with the same five values from before. It also carries a handled flag. The positional
 * setters are internal, so outside the assembly only IsHandled can be changed; the rest are
 * read-only snapshots filled in by the raising code.
 */
using System;
using System.Runtime.CompilerServices;
using Localization3;
using Elements;
using HitTesting;
namespace HotCellEvents;

public class HotCellHitEventArgs : EventArgs
{
	[CompilerGenerated]
	private bool isHandled;

	/// <summary>
	/// The current-hit fields below each have a matching previous field, so a handler can compare
	/// before and after without keeping its own state.
	/// </summary>
	private EditState hotCell;

	private HitLocation hotCellHitLocation;

	private int row;

	private int column;

	private object element;

	private EditState previousHotCell;

	private HitLocation previousHitLocation;

	private int previousRow;

	private int previousColumn;

	private object previousElement;

	[CompilerGenerated]
	[SpecialName]
	public bool GetIsHandled()
	{
		return isHandled;
	}

	[CompilerGenerated]
	[SpecialName]
	public void SetIsHandled(bool a)
	{
		isHandled = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public EditState GetHotCell()
	{
		return hotCell;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetHotCell(EditState a)
	{
		hotCell = a;
	}

	/// <summary>
	/// Unlike the other current values, this is a virtual property, so a derived class can override
	/// the getter; the setter stays internal.
	/// </summary>
	public virtual HitLocation HotCellHitLocationEx
	{
		[CompilerGenerated]
		get
		{
			return hotCellHitLocation;
		}
		[CompilerGenerated]
		internal set
		{
			hotCellHitLocation = value;
		}
	}

	[CompilerGenerated]
	[SpecialName]
	public int GetRow()
	{
		return row;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetRow(int a)
	{
		row = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public int GetColumn()
	{
		return column;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetColumn(int a)
	{
		column = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public Element GetElement()
	{
		// SetElement only accepts an Element, so this cast succeeds for any stored value, and a
		// stored null comes back as null.
		return (Element)element;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetElement(Element a)
	{
		element = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public EditState GetPreviousHotCell()
	{
		return previousHotCell;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetPreviousHotCell(EditState a)
	{
		previousHotCell = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public virtual HitLocation GetPreviousHitLocation()
	{
		return previousHitLocation;
	}

	/// <summary>
	/// Both previous-location accessors are virtual, so a derived type can replace how the earlier
	/// location is stored or reported.
	/// </summary>
	[CompilerGenerated]
	[SpecialName]
	internal virtual void SetPreviousHitLocation(HitLocation a)
	{
		previousHitLocation = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public int GetPreviousRow()
	{
		return previousRow;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetPreviousRow(int a)
	{
		previousRow = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public int GetPreviousColumn()
	{
		return previousColumn;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetPreviousColumn(int a)
	{
		previousColumn = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public Element GetPreviousElement()
	{
		return (Element)previousElement;
	}

	[CompilerGenerated]
	[SpecialName]
	internal void SetPreviousElement(Element a)
	{
		previousElement = a;
	}

	[CompilerGenerated]
	public override string ToString()
	{
		// Only the five current values go into the format string; the previous values and
		// isHandled never appear in the text.
		return string.Format(StringTable.GetFormatName(179678), hotCell, hotCellHitLocation, row, column, element);
	}
}
