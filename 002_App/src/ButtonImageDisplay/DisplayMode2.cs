namespace ButtonImageDisplay
{
	/// <summary>
	/// How a gradient button shows its image: the zero value (None, also named Default) draws none.
	/// </summary>
	public enum DisplayMode2
	{
		None = 0,
		Default = None,
		Normal,
		Image
	}
}
