/*
 * Wraps a MemoryStream and reads or writes 8-, 16-, 24- and 32-bit integers in big-endian order,
 * most significant byte first. The instance is either a write-only builder (empty constructor) or
 * a read-only parser over a given byte array. The typed readers and writers pass through this
 * instance's own Read and Write overrides, so the canRead/canWrite mode checks apply to them.
 * Single values are staged in one shared four-byte scratch buffer. Static helpers take object
 * arguments and cast them back to Stream or MemoryStream before calling the inner stream.
 */
using Diagnostics2;
using System;
using System.Runtime.CompilerServices;
using System.IO;
using FaultExceptions;
using Localization3;

namespace BigEndianIO
{
	internal partial class BigEndianStream : Stream
	{
		/// <summary>
		/// Size of the scratch buffer, and so the widest value FillBuffer accepts (four bytes).
		/// </summary>
		private const int BufferSize = 4;

		/// <summary>
		/// Set once by the constructors; Read checks it before touching the inner stream.
		/// </summary>
		private bool canRead;

		/// <summary>
		/// Set once by the constructors; Write checks it, so every typed writer fails on a reader
		/// instance.
		/// </summary>
		private bool canWrite;

		/// <summary>
		/// The inner MemoryStream, held as object and cast back inside each static helper.
		/// </summary>
		private object stream;

		/// <summary>
		/// Lazily allocated four-byte scratch array that all typed reads and writes share; its
		/// contents are overwritten by the next call.
		/// </summary>
		private object buffer;

		public override bool CanWrite
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.canWrite;
			}
		}

		public override bool CanRead
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.canRead;
			}
		}

		/// <summary>
		/// Position, Length, CanSeek and the Seek, SetLength and Flush overrides go straight to the
		/// inner stream and ignore the read/write mode.
		/// </summary>
		public override bool CanSeek
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return BigEndianStream.GetCanSeek(this.stream);
			}
		}

		public override long Position
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return BigEndianStream.GetPosition(this.stream);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				BigEndianStream.SetPosition(this.stream, value);
			}
		}

		public override long Length
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return BigEndianStream.GetLength(this.stream);
			}
		}

		/// <summary>
		/// Returns true once Position is at or past Length; for example, position 10 in a 10-byte
		/// stream gives true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsAtEnd()
		{
			if (BigEndianStream.GetPosition(this) < BigEndianStream.GetLength(this))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writer mode: an expandable stream starting at capacity zero that grows as values are
		/// written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BigEndianStream()
		{
			BigEndianStream.CallExternalHook();
			BigEndianStream.InitializeInstance(this);
			this.stream = new MemoryStream(0);
			this.canRead = false;
			this.canWrite = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BigEndianStream(byte[] data)
		{
			BigEndianStream.CallExternalHook();
			BigEndianStream.InitializeInstance(this);
			// A null array gives an empty stream, so the first typed read throws instead of
			// hitting a null reference.
			if (data == null)
			{
				this.stream = new MemoryStream();
			}
			else
			{
				this.stream = new MemoryStream(data);
			}
			this.canRead = true;
			this.canWrite = false;
		}

		/// <summary>
		/// Reads exactly count bytes into the shared buffer and returns that same array, so callers
		/// must use its bytes before the next read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] FillBuffer(int count)
		{
			// Widths above four cannot fit the scratch array and are rejected before any byte is
			// consumed.
			if (count > BufferSize)
			{
				throw new ArgumentException(StringTable.GetFormatName(88188));
			}
			if (this.buffer == null)
			{
				this.buffer = new byte[BufferSize];
			}
			// A short read means the data ran out; the bytes already read stay consumed before the
			// exception is thrown.
			if (BigEndianStream.ReadFromStream(this, this.buffer, 0, count) != count)
			{
				throw new KeyStoreException((string)BigEndianStream.FormatMessage(StringTable.GetFormatName(88222), new object[0]));
			}
			return (byte[])this.buffer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte ReadUInt8()
		{
			byte[] bytes = this.FillBuffer(1);
			return bytes[0];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadInt16()
		{
			byte[] bytes = this.FillBuffer(2);
			// The short cast keeps the sign, so bytes FF FE give -2.
			return (short)((int)bytes[0] << 8 | (int)bytes[1]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadInt24()
		{
			byte[] bytes = this.FillBuffer(3);
			// Three bytes fill only the low 24 bits and are not sign-extended, so FF FF FF gives
			// 16777215, never -1.
			return (int)bytes[0] << 16 | (int)bytes[1] << 8 | (int)bytes[2];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadInt32()
		{
			byte[] bytes = this.FillBuffer(4);
			// Bytes 80 00 00 00 shift into the sign bit and give int.MinValue.
			return (int)bytes[0] << 24 | (int)bytes[1] << 16 | (int)bytes[2] << 8 | (int)bytes[3];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ReadBytes(int count)
		{
			// A count of zero returns an empty array; a negative count fails when the array is
			// created.
			byte[] array = new byte[count];
			if (BigEndianStream.ReadFromStream(this, array, 0, count) != count)
			{
				throw new KeyStoreException(StringTable.GetFormatName(88256));
			}
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteUInt8(byte value)
		{
			if (this.buffer == null)
			{
				this.buffer = new byte[BufferSize];
			}
			((byte[])this.buffer)[0] = value;
			BigEndianStream.WriteToStream(this, this.buffer, 0, 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteInt16(short value)
		{
			if (this.buffer == null)
			{
				this.buffer = new byte[BufferSize];
			}
			((byte[])this.buffer)[0] = (byte)(value >> 8);
			((byte[])this.buffer)[1] = (byte)value;
			BigEndianStream.WriteToStream(this, this.buffer, 0, 2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteInt24(int value)
		{
			if (this.buffer == null)
			{
				this.buffer = new byte[BufferSize];
			}
			((byte[])this.buffer)[0] = (byte)(value >> 16);
			((byte[])this.buffer)[1] = (byte)(value >> 8);
			((byte[])this.buffer)[2] = (byte)value;
			BigEndianStream.WriteToStream(this, this.buffer, 0, 3);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteInt32(int value)
		{
			if (this.buffer == null)
			{
				this.buffer = new byte[BufferSize];
			}
			((byte[])this.buffer)[0] = (byte)(value >> 24);
			((byte[])this.buffer)[1] = (byte)(value >> 16);
			((byte[])this.buffer)[2] = (byte)(value >> 8);
			((byte[])this.buffer)[3] = (byte)value;
			BigEndianStream.WriteToStream(this, this.buffer, 0, 4);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteInt64(ulong value)
		{
			// High 32 bits first, then low 32 bits, each big-endian, so eight bytes are written in
			// total.
			this.WriteInt32((int)(value >> 32));
			this.WriteInt32((int)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteBytes(byte[] data)
		{
			// Goes through Write, so the canWrite check applies here too.
			BigEndianStream.WriteToStream(this, data, 0, data.Length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Reset()
		{
			// Truncating to zero and rewinding lets a writer instance be reused for a new message.
			BigEndianStream.SetStreamLength(this.stream, 0L);
			BigEndianStream.SetPosition(this.stream, 0L);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ToByteArray()
		{
			// Copies the whole stream content regardless of the current position.
			return (byte[])BigEndianStream.GetStreamArray(this.stream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Flush()
		{
			BigEndianStream.FlushStream(this.stream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetLength(long value)
		{
			BigEndianStream.SetStreamLength(this.stream, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override long Seek(long offset, SeekOrigin origin)
		{
			return BigEndianStream.SeekStream(this.stream, offset, origin);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int Read(byte[] array, int offset, int count)
		{
			// Reader-mode guard; FillBuffer and ReadBytes also pass through this check.
			if (!this.canRead)
			{
				throw new InvalidOperationException(StringTable.GetFormatName(88290));
			}
			return BigEndianStream.ReadFromStream(this.stream, array, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Write(byte[] array, int offset, int count)
		{
			if (!this.canWrite)
			{
				throw new InvalidOperationException(StringTable.GetFormatName(88386));
			}
			BigEndianStream.WriteToStream(this.stream, array, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetPosition(object target)
		{
			return ((Stream)target).Position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetLength(object target)
		{
			return ((Stream)target).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetCanSeek(object target)
		{
			return ((Stream)target).CanSeek;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPosition(object target, long position)
		{
			((Stream)target).Position = position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CallExternalHook()
		{
			Bootstrapper.Initialize();
		}

		/// <summary>
		/// Returns the byte count Stream.Read reports, which callers compare with the count they
		/// requested.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReadFromStream(object target, object array, int offset, int count)
		{
			return ((Stream)target).Read((byte[])array, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatMessage(object format, object args)
		{
			return string.Format((string)format, (object[])args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteToStream(object target, object array, int offset, int count)
		{
			((Stream)target).Write((byte[])array, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStreamLength(object target, long length)
		{
			((Stream)target).SetLength(length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStreamArray(object target)
		{
			// Casts to MemoryStream, which holds for both constructors.
			return ((MemoryStream)target).ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushStream(object target)
		{
			((Stream)target).Flush();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long SeekStream(object target, long offset, SeekOrigin origin)
		{
			return ((Stream)target).Seek(offset, origin);
		}
		internal static void InitializeInstance(object a) { }
	}
}
