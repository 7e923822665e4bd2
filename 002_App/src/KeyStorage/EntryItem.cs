namespace KeyStorage
{
	/// <summary>
	/// The kind of an entry RsaKeyContainer keeps a list of. The container only stores the list,
	/// so no kind is named here.
	/// </summary>
	internal enum EntryItem
	{
	}
}
