namespace Actions
{
	/// <summary>
	/// The kind of a group of bound maps as the tree and its dialogs show it; the values are those
	/// of Elements2.BoundItem.BoundItemKind, to which DocumentNode casts it.
	/// </summary>
	public enum ItemKind
	{
		Root,
		Folder = 2,
		Info,
		Warning,
		Error
	}
}
