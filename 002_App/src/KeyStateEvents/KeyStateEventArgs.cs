/*
 * Reports a change in modifier flags on an Element by keeping the old and new masks. Each query
 * compares one bit across the two masks to tell a fresh press from a release.
 */
using System;
using System.Runtime.CompilerServices;
using Elements;
using Platform;
namespace KeyStateEvents;

public class KeyStateEventArgs : EventArgs
{
	/// <summary>
	/// Each mask is a single bit (1, 16, 32), so every test isolates one flag whatever the others
	/// hold.
	/// </summary>
	private const KeyModifiers PrimaryFlag = (KeyModifiers)1;

	private const KeyModifiers SecondaryFlag = (KeyModifiers)16;

	private const KeyModifiers TertiaryFlag = (KeyModifiers)32;

	[CompilerGenerated]
	private readonly object source;

	[CompilerGenerated]
	private readonly KeyModifiers oldFlags;

	[CompilerGenerated]
	private readonly KeyModifiers newFlags;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public KeyStateEventArgs(Element a, KeyModifiers b, KeyModifiers c)
	{
		source = a;
		oldFlags = b;
		newFlags = c;
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsPrimaryPressed()
	{
		// Pressed means the bit was clear before and set after; with old = 1 and new = 17 this is
		// false, while IsSecondaryPressed is true because bit 16 went from clear to set.
		return (oldFlags & PrimaryFlag) != PrimaryFlag && (newFlags & PrimaryFlag) == PrimaryFlag;
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsSecondaryPressed()
	{
		return (oldFlags & SecondaryFlag) != SecondaryFlag && (newFlags & SecondaryFlag) == SecondaryFlag;
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsTertiaryPressed()
	{
		return (oldFlags & TertiaryFlag) != TertiaryFlag && (newFlags & TertiaryFlag) == TertiaryFlag;
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsPrimaryReleased()
	{
		// Released is the reverse test, set before and clear after; when a bit is unchanged, both
		// pressed and released return false.
		return (oldFlags & PrimaryFlag) == PrimaryFlag && !((newFlags & PrimaryFlag) == PrimaryFlag);
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsSecondaryReleased()
	{
		return (oldFlags & SecondaryFlag) == SecondaryFlag && !((newFlags & SecondaryFlag) == SecondaryFlag);
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsTertiaryReleased()
	{
		return (oldFlags & TertiaryFlag) == TertiaryFlag && !((newFlags & TertiaryFlag) == TertiaryFlag);
	}

	[CompilerGenerated]
	[SpecialName]
	public Element GetSource()
	{
		return (Element)source;
	}

	[CompilerGenerated]
	[SpecialName]
	public KeyModifiers GetOldFlags()
	{
		return oldFlags;
	}

	[CompilerGenerated]
	[SpecialName]
	public KeyModifiers GetNewFlags()
	{
		return newFlags;
	}
}
