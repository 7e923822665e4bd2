namespace StorageErrors
{
	/// <summary>No field of a NamedItemDictionary stands at the given slot.</summary>
	public class MissingSlotException : FaultBase.BaseFault
	{
		public MissingSlotException(int slot) : base(slot.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}
	}
}
