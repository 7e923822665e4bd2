namespace Controls
{
	/// <summary>One entry of a value combo box: the value (ID, the ValueMember) and the text shown.</summary>
	public class ListItem
	{
		private readonly object id;
		private readonly string text;

		public ListItem(object id, string text)
		{
			this.id = id;
			this.text = text;
		}

		public object ID => id;

		public override string ToString() => text;
	}
}
