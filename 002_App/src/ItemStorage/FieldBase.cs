namespace ItemStorage
{
	/// <summary>
	/// One named field of a record layout, as a NamedItemDictionary holds it: its text is found
	/// by its pattern and turned into its value by ParseValue.
	/// </summary>
	public interface FieldBase
	{
		string Name { get; }

		/// <summary>The field's place in the record, from 0.</summary>
		int GetSlot();

		object ParseValue(string text);

		/// <summary>The regular expression of the field's text: a group named after the field.</summary>
		string GetPattern();
	}
}
