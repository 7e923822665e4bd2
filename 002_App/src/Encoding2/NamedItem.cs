using System;

namespace Encoding2
{
	/// <summary>
	/// A named section of a certificate (an extension): SEQUENCE { OBJECT IDENTIFIER name,
	/// BOOLEAN critical DEFAULT FALSE, OCTET STRING value }. Subclasses read their entries out of
	/// the value node when built and write them back into it before it is encoded.
	/// </summary>
	public abstract class NamedItem
	{
		private string oid;
		private bool critical;

		/// <summary>The OCTET STRING node that holds the section's own encoding.</summary>
		protected ByteBuffer valueNode;

		protected NamedItem(ByteBuffer buffer)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			if (buffer.GetTag() != 0x30 || buffer.GetChildCount() < 2)
				throw new ArgumentException("A named section is a SEQUENCE of a name and a value.");
			oid = ValueConverter.DecodeOid(buffer[0]);
			int index = 1;
			if (buffer.GetChildCount() > 2 && buffer[1].GetTag() == 1)
			{
				byte[] flag = buffer[1].Value;
				critical = flag != null && flag.Length > 0 && flag[0] != 0;
				index = 2;
			}
			valueNode = buffer[index];
			ReadEntries();
		}

		protected NamedItem(NamedItem other)
		{
			if (other == null)
				throw new ArgumentNullException("other");
			oid = other.oid;
			critical = other.critical;
			valueNode = other.valueNode;
			ReadEntries();
		}

		public abstract string Name { get; }

		/// <summary>The section's object identifier, as dotted text.</summary>
		public string GetOid()
		{
			return oid;
		}

		/// <summary>The section encoded, after its entries are written back into the value.</summary>
		public ByteBuffer GetNode()
		{
			WriteEntries();
			ByteBuffer sequence = new ByteBuffer((byte)0x30);
			sequence.AddChild(ValueConverter.EncodeOid(oid));
			if (critical)
				sequence.AddChild(new ByteBuffer((byte)1, new byte[] { 0xFF }));
			sequence.AddChild(valueNode ?? new ByteBuffer((byte)4));
			return sequence;
		}

		protected virtual void ReadEntries()
		{
		}

		protected virtual void WriteEntries()
		{
		}
	}
}
