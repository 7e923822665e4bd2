/*
 * Converts primitive values, strings, byte arrays, decimals, dates and GUIDs to and from a binary
 * layout on a Stream. Fixed-size values are written as their BitConverter bytes with no prefix.
 * Strings, GUIDs and byte arrays go through WriteArray, which puts a 32-bit length before the
 * data. WriteObject and ReadObject choose an encoder by Type over the same list of types, so a
 * value reads back correctly only if the reader asks for the same types in the same order as the
 * writer. Reads throw on a premature end of stream instead of returning partial data.
 */
using System;
using System.IO;
using System.Text;

public static class BinaryStreamCodec
{
   public static void WriteEncodedString(object stream, object text, object encoding)
   {
      // The reader must pass the same encoding to ReadString, because the length prefix counts
      // encoded bytes, not characters.
      byte[] bytes = ((Encoding)encoding).GetBytes((string)text);
      WriteArray(stream, bytes);
   }

   public static void WriteByte2(object stream, byte value)
   {
      ((Stream)stream).WriteByte(value);
   }

   public static void WriteGuid(object stream, Guid value)
   {
      // The 16 GUID bytes get a length prefix like any array, so a GUID takes 4 + 16 = 20 bytes on
      // the stream.
      byte[] bytes = value.ToByteArray();
      WriteArray(stream, bytes);
   }

   public static void WriteDecimal(object stream, decimal value)
   {
      // GetBits gives the low, middle and high 32 bits of the 96-bit integer, then the flags word
      // holding scale and sign; ReadDecimal reads the four ints back in this same order.
      int[] bits = decimal.GetBits(value);
      WriteInt32(stream, bits[0]);
      WriteInt32(stream, bits[1]);
      WriteInt32(stream, bits[2]);
      WriteInt32(stream, bits[3]);
   }

   public static void WriteDateTime(object stream, DateTime value)
   {
      // Stored as an OLE Automation date, a double counting days with the time as a fraction; the
      // DateTime Kind is not kept.
      WriteDouble(stream, value.ToOADate());
   }

   public static void WriteInt16(object stream, short value)
   {
      // BitConverter uses the machine's byte order, so these fixed-size encodings match only
      // between machines of the same endianness.
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteInt32(object stream, int value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteInt64(object stream, long value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteSingle(object stream, float value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteDouble(object stream, double value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteChar(object stream, char value)
   {
      // A char is written as its 2-byte UTF-16 code unit.
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteBoolean(object stream, bool value)
   {
      // A bool becomes a single byte, 1 for true and 0 for false.
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   [CLSCompliant(false)]
   public static void WriteUInt16(object stream, ushort value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   [CLSCompliant(false)]
   public static void WriteUInt32(object stream, uint value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   [CLSCompliant(false)]
   public static void WriteUInt64(object stream, ulong value)
   {
      WriteRawBytes(stream, BitConverter.GetBytes(value));
   }

   public static void WriteArray(object stream, object bytes)
   {
      // The prefix is the element count; because WriteRawBytes casts to byte[], it equals the byte
      // count. A 3-byte array takes 4 + 3 = 7 bytes.
      WriteInt32(stream, ((Array)bytes).Length);
      WriteRawBytes(stream, bytes);
   }

   public static void WriteObject(object stream, Type type, object value)
   {
      // Types are matched exactly, and the value is unboxed with a cast, so it must box exactly
      // that type: a boxed int passed with typeof(short) throws InvalidCastException, and a
      // Nullable type matches no branch.
      if (type == typeof(string))
      {
         // Strings are always UTF-8 here, matching ReadObject.
         WriteEncodedString(stream, (string)value, Encoding.UTF8);
      }
      else if (type == typeof(short))
      {
         WriteInt16(stream, (short)value);
      }
      else if (type == typeof(int))
      {
         WriteInt32(stream, (int)value);
      }
      else if (type == typeof(long))
      {
         WriteInt64(stream, (long)value);
      }
      else if (type == typeof(float))
      {
         WriteSingle(stream, (float)value);
      }
      else if (type == typeof(double))
      {
         WriteDouble(stream, (double)value);
      }
      else if (type == typeof(bool))
      {
         WriteBoolean(stream, (bool)value);
      }
      else if (type == typeof(decimal))
      {
         WriteDecimal(stream, (decimal)value);
      }
      else if (type == typeof(char))
      {
         WriteChar(stream, (char)value);
      }
      else if (type == typeof(byte))
      {
         WriteByte2(stream, (byte)value);
      }
      else if (type == typeof(byte[]))
      {
         WriteArray(stream, (byte[])value);
      }
      else if (type == typeof(DateTime))
      {
         WriteDateTime(stream, (DateTime)value);
      }
      else if (type == typeof(Guid))
      {
         WriteGuid(stream, (Guid)value);
      }
      else
      {
         // Any type not listed above, including a null Type, ends here.
         throw new Validation2.ValidationException(type);
      }
   }

   /// <summary>
   /// Writes the whole array with no prefix; readers must already know its size.
   /// </summary>
   public static void WriteRawBytes(object stream, object bytes)
   {
      ((Stream)stream).Write((byte[])bytes, 0, ((Array)bytes).Length);
   }

   public static Guid ReadGuid(object stream)
   {
      byte[] bytes = ReadBytes(stream);
      // The Guid constructor throws ArgumentException unless the array holds exactly 16 bytes.
      return new Guid(bytes);
   }

   public static decimal ReadDecimal(object stream)
   {
      int lo = ReadInt32(stream);
      int mid = ReadInt32(stream);
      int hi = ReadInt32(stream);
      int flags = ReadInt32(stream);
      int[] bits = new int[4];
      bits[0] = lo;
      bits[1] = mid;
      bits[2] = hi;
      bits[3] = flags;
      // The decimal constructor throws ArgumentException if the flags word is not a valid scale
      // and sign.
      return new decimal(bits);
   }

   public static DateTime ReadDateTime(object stream)
   {
      double value = ReadDouble(stream);
      return DateTime.FromOADate(value);
   }

   public static float ReadSingle(object stream)
   {
      // GetBytes of a zero value only sizes the buffer to the type's width, 4 bytes here;
      // ReadFully overwrites it. The other fixed-size readers use the same pattern.
      byte[] buffer = BitConverter.GetBytes(0f);
      ReadFully(stream, buffer);
      return BitConverter.ToSingle(buffer, 0);
   }

   public static double ReadDouble(object stream)
   {
      byte[] buffer = BitConverter.GetBytes(0d);
      ReadFully(stream, buffer);
      return BitConverter.ToDouble(buffer, 0);
   }

   public static short ReadInt16(object stream)
   {
      byte[] buffer = BitConverter.GetBytes((short)0);
      ReadFully(stream, buffer);
      return BitConverter.ToInt16(buffer, 0);
   }

   public static int ReadInt32(object stream)
   {
      byte[] buffer = BitConverter.GetBytes(0);
      ReadFully(stream, buffer);
      return BitConverter.ToInt32(buffer, 0);
   }

   public static long ReadInt64(object stream)
   {
      byte[] buffer = BitConverter.GetBytes(0L);
      ReadFully(stream, buffer);
      return BitConverter.ToInt64(buffer, 0);
   }

   [CLSCompliant(false)]
   public static ushort ReadUInt16(object stream)
   {
      byte[] buffer = BitConverter.GetBytes((ushort)0);
      ReadFully(stream, buffer);
      return BitConverter.ToUInt16(buffer, 0);
   }

   [CLSCompliant(false)]
   public static uint ReadUInt32(object stream)
   {
      byte[] buffer = BitConverter.GetBytes(0u);
      ReadFully(stream, buffer);
      return BitConverter.ToUInt32(buffer, 0);
   }

   [CLSCompliant(false)]
   public static ulong ReadUInt64(object stream)
   {
      byte[] buffer = BitConverter.GetBytes(0ul);
      ReadFully(stream, buffer);
      return BitConverter.ToUInt64(buffer, 0);
   }

   public static byte ReadByte2(object stream)
   {
      // ReadByte returns -1 at end of stream and otherwise 0 to 255, so the checked cast below
      // cannot overflow.
      int value = ((Stream)stream).ReadByte();
      if (value == -1)
      {
         throw new Configuration2.ConfigurationException();
      }
      return checked((byte)value);
   }

   public static char ReadChar(object stream)
   {
      byte[] buffer = BitConverter.GetBytes('\0');
      ReadFully(stream, buffer);
      return BitConverter.ToChar(buffer, 0);
   }

   public static bool ReadBoolean(object stream)
   {
      byte[] buffer = BitConverter.GetBytes(false);
      ReadFully(stream, buffer);
      return BitConverter.ToBoolean(buffer, 0);
   }

   public static string ReadString(object stream, object encoding)
   {
      byte[] bytes = ReadBytes(stream);
      return ((Encoding)encoding).GetString(bytes);
   }

   public static byte[] ReadBytes(object stream)
   {
      const int chunkSize = 81920;
      int length = ReadInt32(stream);
      Stream input = (Stream)stream;
      // The length is checked before allocating: with Length 100 and Position 90, a prefix of 20
      // exceeds the 10 remaining bytes and throws.
      if (length < 0 || (input.CanSeek && length > input.Length - input.Position))
      {
         throw new Configuration2.ConfigurationException();
      }
      // Seekable streams have passed the length check, and lengths up to chunkSize are small, so
      // both get one buffer at once.
      if (input.CanSeek || length <= chunkSize)
      {
         byte[] bytes = new byte[length];
         ReadFully(stream, bytes);
         return bytes;
      }
      // On a non-seekable stream a large prefix cannot be checked ahead, so data is collected
      // chunk by chunk and memory grows only as bytes actually arrive.
      using (MemoryStream collected = new MemoryStream())
      {
         byte[] chunk = new byte[chunkSize];
         int remaining = length;
         while (remaining > 0)
         {
            // Math.Min stops the last read at the value's end, so bytes of the next value stay in
            // the stream.
            int read = input.Read(chunk, 0, Math.Min(remaining, chunk.Length));
            if (read <= 0)
            {
               // A non-positive read means the stream ended before the announced length was
               // reached.
               throw new Configuration2.ConfigurationException();
            }
            collected.Write(chunk, 0, read);
            remaining -= read;
         }
         return collected.ToArray();
      }
   }

   public static object ReadObject(object stream, Type type)
   {
      // The check order differs from WriteObject, but the set of types is the same; each result
      // comes back boxed.
      if (type == typeof(string))
      {
         return ReadString(stream, Encoding.UTF8);
      }
      if (type == typeof(char))
      {
         return ReadChar(stream);
      }
      if (type == typeof(bool))
      {
         return ReadBoolean(stream);
      }
      if (type == typeof(decimal))
      {
         return ReadDecimal(stream);
      }
      if (type == typeof(short))
      {
         return ReadInt16(stream);
      }
      if (type == typeof(int))
      {
         return ReadInt32(stream);
      }
      if (type == typeof(long))
      {
         return ReadInt64(stream);
      }
      if (type == typeof(float))
      {
         return ReadSingle(stream);
      }
      if (type == typeof(double))
      {
         return ReadDouble(stream);
      }
      if (type == typeof(byte))
      {
         return ReadByte2(stream);
      }
      if (type == typeof(byte[]))
      {
         return ReadBytes(stream);
      }
      if (type == typeof(DateTime))
      {
         return ReadDateTime(stream);
      }
      if (type == typeof(Guid))
      {
         return ReadGuid(stream);
      }
      throw new Validation2.ValidationException(type);
   }

   /// <summary>
   /// Reads until the buffer is full. An end of stream before that is treated as an error.
   /// </summary>
   public static void ReadFully(object stream, object buffer)
   {
      // A zero-length buffer skips the loop and reads nothing.
      int offset = 0;
      int length = ((Array)buffer).Length;
      while (offset < length)
      {
         // Stream.Read may return fewer bytes than asked, so each pass requests only the rest of
         // the buffer, starting at offset.
         int read = ((Stream)stream).Read((byte[])buffer, offset, length - offset);
         if (read <= 0)
         {
            throw new Configuration2.ConfigurationException();
         }
         offset += read;
      }
   }
}
