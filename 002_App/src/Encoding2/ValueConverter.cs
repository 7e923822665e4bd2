using System;
using System.Globalization;
using System.Text;

namespace Encoding2
{
	/// <summary>
	/// Conversions between DER nodes and values: object identifiers (tag 6) and integers (tag 2).
	/// Arguments arrive as object from the callers' helpers, so each casts on entry.
	/// </summary>
	public static class ValueConverter
	{
		/// <summary>The dotted text of an OBJECT IDENTIFIER node, such as "1.2.840.113549.1.7.1".</summary>
		public static string DecodeOid(object node)
		{
			ByteBuffer buffer = (ByteBuffer)node;
			if (buffer == null)
				throw new ArgumentNullException("node");
			byte[] value = buffer.Value;
			if (value == null || value.Length == 0)
				throw new FormatException("The object identifier is empty.");
			StringBuilder text = new StringBuilder();
			ulong arc = 0;
			bool first = true;
			foreach (byte b in value)
			{
				arc = (arc << 7) | (uint)(b & 0x7F);
				if ((b & 0x80) != 0)
					continue;
				if (first)
				{
					// The first number holds the first two arcs as 40 * x + y, with x at most 2.
					ulong x = arc < 80 ? arc / 40 : 2;
					text.Append(x.ToString(CultureInfo.InvariantCulture)).Append('.').Append((arc - x * 40).ToString(CultureInfo.InvariantCulture));
					first = false;
				}
				else
				{
					text.Append('.').Append(arc.ToString(CultureInfo.InvariantCulture));
				}
				arc = 0;
			}
			return text.ToString();
		}

		/// <summary>An OBJECT IDENTIFIER node from its dotted text; text that is not dotted numbers throws FormatException.</summary>
		public static ByteBuffer EncodeOid(object oid)
		{
			string text = (string)oid;
			if (text == null)
				throw new ArgumentNullException("oid");
			string[] parts = text.Split('.');
			if (parts.Length < 2)
				throw new FormatException("An object identifier has at least two numbers.");
			ulong[] arcs = new ulong[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				arcs[i] = ulong.Parse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture);
			if (arcs[0] > 2 || (arcs[0] < 2 && arcs[1] >= 40))
				throw new FormatException("The first two numbers of the object identifier are out of range.");
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			WriteArc(stream, arcs[0] * 40 + arcs[1]);
			for (int i = 2; i < arcs.Length; i++)
				WriteArc(stream, arcs[i]);
			return new ByteBuffer((byte)6, stream.ToArray());
		}

		/// <summary>The value of an INTEGER node of at most four bytes, read as a signed big-endian number.</summary>
		public static int DecodeInteger(object node)
		{
			ByteBuffer buffer = (ByteBuffer)node;
			if (buffer == null)
				throw new ArgumentNullException("node");
			byte[] value = buffer.Value;
			if (value == null || value.Length == 0 || value.Length > 4)
				throw new FormatException("The integer does not fit in 32 bits.");
			int result = (sbyte)value[0];
			for (int i = 1; i < value.Length; i++)
				result = (result << 8) | value[i];
			return result;
		}

		/// <summary>An INTEGER node holding value in the fewest bytes.</summary>
		public static ByteBuffer EncodeInteger(int value)
		{
			byte[] bytes = { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
			int start = 0;
			// A leading byte may go when it only repeats the sign of the next one.
			while (start < 3 && ((bytes[start] == 0 && bytes[start + 1] < 0x80) || (bytes[start] == 0xFF && bytes[start + 1] >= 0x80)))
				start++;
			byte[] result = new byte[4 - start];
			Buffer.BlockCopy(bytes, start, result, 0, result.Length);
			return new ByteBuffer((byte)2, result);
		}

		private static void WriteArc(System.IO.Stream stream, ulong arc)
		{
			byte[] groups = new byte[10];
			int count = 0;
			do
			{
				groups[count++] = (byte)(arc & 0x7F);
				arc >>= 7;
			}
			while (arc != 0);
			for (int i = count - 1; i >= 0; i--)
				stream.WriteByte((byte)(groups[i] | (i > 0 ? 0x80 : 0)));
		}
	}
}
