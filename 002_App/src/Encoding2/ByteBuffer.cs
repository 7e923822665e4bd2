using System;
using System.Collections;
using System.IO;

namespace Encoding2
{
	/// <summary>
	/// One node of a DER-encoded (ASN.1) structure: a tag byte, its content bytes and, for a node
	/// built from others, its child nodes. A node with children takes its content from their
	/// encodings. Decoding reads children only under constructed tags (bit 0x20), so an OCTET
	/// STRING that wraps another structure keeps it as bytes until it is decoded on its own.
	/// </summary>
	public class ByteBuffer
	{
		private byte tag;
		private byte[] content;
		private ArrayList children;

		public ByteBuffer(byte tag) : this(tag, null)
		{
		}

		public ByteBuffer(byte tag, byte[] value)
		{
			this.tag = tag;
			content = value;
		}

		/// <summary>
		/// Decodes the first node of data (tag, definite length, content).
		/// </summary>
		public ByteBuffer(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			int position = 0;
			Decode(data, ref position, data.Length);
		}

		private ByteBuffer()
		{
		}

		/// <summary>
		/// The content bytes; for a node with children, their encodings one after another.
		/// </summary>
		public byte[] Value
		{
			get
			{
				if (children == null)
					return content;
				MemoryStream stream = new MemoryStream();
				foreach (ByteBuffer child in children)
				{
					byte[] encoded = child.Encode();
					stream.Write(encoded, 0, encoded.Length);
				}
				return stream.ToArray();
			}
			set
			{
				content = value;
				children = null;
			}
		}

		public ByteBuffer this[int index]
		{
			get
			{
				if (children == null)
					throw new ArgumentOutOfRangeException("index");
				return (ByteBuffer)children[index];
			}
		}

		/// <summary>The tag byte.</summary>
		public byte GetTag()
		{
			return tag;
		}

		/// <summary>The number of child nodes.</summary>
		public int GetChildCount()
		{
			return children == null ? 0 : children.Count;
		}

		/// <summary>Appends a child node and returns it.</summary>
		public ByteBuffer AddChild(ByteBuffer child)
		{
			if (child == null)
				throw new ArgumentNullException("child");
			if (children == null)
				children = new ArrayList();
			children.Add(child);
			content = null;
			return child;
		}

		/// <summary>The whole node encoded: tag, length, content.</summary>
		public byte[] Encode()
		{
			byte[] value = Value ?? new byte[0];
			MemoryStream stream = new MemoryStream();
			stream.WriteByte(tag);
			int length = value.Length;
			if (length < 0x80)
			{
				stream.WriteByte((byte)length);
			}
			else
			{
				int count = 0;
				for (int rest = length; rest > 0; rest >>= 8)
					count++;
				stream.WriteByte((byte)(0x80 | count));
				for (int shift = (count - 1) * 8; shift >= 0; shift -= 8)
					stream.WriteByte((byte)(length >> shift));
			}
			stream.Write(value, 0, value.Length);
			return stream.ToArray();
		}

		private void Decode(byte[] data, ref int position, int end)
		{
			if (end - position < 2)
				throw new FormatException("The encoded node is shorter than its header.");
			tag = data[position++];
			int length = data[position++];
			if (length > 0x7F)
			{
				int count = length & 0x7F;
				if (count == 0 || count > 4 || end - position < count)
					throw new FormatException("The encoded length is not supported.");
				length = 0;
				for (int i = 0; i < count; i++)
					length = (length << 8) | data[position++];
			}
			if (length < 0 || length > end - position)
				throw new FormatException("The encoded length runs past the data.");
			if ((tag & 0x20) != 0)
			{
				children = new ArrayList();
				int stop = position + length;
				while (position < stop)
				{
					ByteBuffer child = new ByteBuffer();
					child.Decode(data, ref position, stop);
					children.Add(child);
				}
			}
			else
			{
				content = new byte[length];
				Buffer.BlockCopy(data, position, content, 0, length);
				position += length;
			}
		}
	}
}
