using Encoding2;

namespace Attributes3
{
	/// <summary>
	/// One bag of a PKCS#12 store as read or written: its type (an object identifier) and the
	/// whole bag node, SEQUENCE { type, [0] value, SET of attributes (optional) }.
	/// </summary>
	public class DerEntry
	{
		public DerEntry(string bagOid, ByteBuffer bag)
		{
			BagOid = bagOid;
			Bag = bag;
		}

		public string BagOid { get; private set; }

		public ByteBuffer Bag { get; private set; }
	}
}
