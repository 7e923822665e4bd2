namespace ItemStorage
{
	/// <summary>
	/// One named field of a record layout, as a NamedItemDictionary holds it: text read for it is
	/// turned into its value by ParseValue.
	/// </summary>
	public interface FieldBase
	{
		string Name { get; }

		object ParseValue(string text);
	}
}
