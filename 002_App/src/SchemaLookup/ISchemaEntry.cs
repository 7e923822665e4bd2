namespace SchemaLookup
{
	/// <summary>A loaded schema as SchemaLocator finds it and SchemaNode combines it.</summary>
	public interface ISchemaEntry
	{
		string Id { get; }
		string Location { get; }

		/// <summary>The key that stands for this entry in a SchemaNode's Id.</summary>
		string GetKey();
	}
}
