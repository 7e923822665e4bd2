namespace ArrayListAdapters
{
	/// <summary>An entry of an ArrayListAdapter: found by its name or its short id.</summary>
	internal class ListItem
	{
		private readonly short id;
		private readonly string name;

		public ListItem(short id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public string Name => name;

		public short GetId() => id;
	}

	/// <summary>The entry CreateItem builds for Record and ExtendedRecord lists.</summary>
	internal class ItemRecord : ListItem
	{
		public ItemRecord(short id, string name, ItemCategory category, ItemOptions options, ItemSource source,
			bool first, bool second, byte a, byte b, short c, byte d, byte e) : base(id, name)
		{
		}
	}

	/// <summary>The entry CreateItem builds for Draft lists.</summary>
	internal class ItemDraft : ListItem
	{
		public ItemDraft(short id, string name, ItemCategory category, ItemOptions options, ItemSource source,
			bool first, bool second, byte a, byte b, short c, byte d, byte e) : base(id, name)
		{
		}
	}

	/// <summary>Which kind of entry an ArrayListAdapter creates.</summary>
	internal enum ItemFlags
	{
		Record,
		Draft,
		ExtendedRecord
	}

	internal enum ItemCategory
	{
	}

	internal enum ItemOptions
	{
	}

	internal enum ItemSource
	{
	}
}
