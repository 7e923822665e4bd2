using System;

namespace DateFormatting
{
	/// <summary>
	/// The parts of a date a DateFormatter keeps in its group key.
	/// </summary>
	[Flags]
	public enum DateParts
	{
		None = 0,
		Year = 1,
		Month = 2,
		Day = 4,
		Hour = 8,
		Minute = 16,
		Second = 32
	}
}
