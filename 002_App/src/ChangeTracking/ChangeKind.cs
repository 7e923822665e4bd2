namespace ChangeTracking
{
	/// <summary>
	/// The outcome that a conversion handler records on its change event: None until one is set.
	/// </summary>
	public enum ChangeKind
	{
		None,
		Converted,
		Failed,
		Handled,
		Skipped
	}
}
