namespace DataFormatting
{
	/// <summary>
	/// The time unit ValueFormatter.BuildIntervalTable steps by; only months are supported.
	/// </summary>
	public enum enmTime
	{
		MON
	}
}
