/*
 * Wraps a DumpData object as a byte sequence. Each constructor calls Bootstrapper.Initialize
 * through ThrowNotSupported, then stores either the given DumpData or one it builds from the bytes
 * or serializer. Size, the indexer and enumeration all cast the stored object to DumpData and
 * forward to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SollaBex.Core;
using Buffers.Bytes;
using Diagnostics2;

namespace App.Dumps
{
	public class DumpBuffer : IEnumerable<byte>, ByteBuffer, Content.ContentNode, IEnumerable
	{
		private readonly object dumpData;

		private Guid entityGuid;

		public Guid EntityGuid
		{
			get
			{
				return entityGuid;
			}
			set
			{
				entityGuid = value;
			}
		}

		public Identity3.DataBlock Data
		{
			get
			{
				return (Identity3.DataBlock)dumpData;
			}
		}

		public int Size
		{
			get
			{
				return ((DumpData)dumpData).Size;
			}
		}

		public DumpBuffer(DumpData a)
		{
			ThrowNotSupported();
			dumpData = a;
		}

		public DumpBuffer(byte[] a)
		{
			ThrowNotSupported();
			dumpData = new DumpData(a);
		}

		public DumpBuffer(IDumpFileSerializer a)
		{
			ThrowNotSupported();
			dumpData = new DumpData(a);
		}

		/// <summary>
		/// Indices outside 0..Size-1 are tolerated rather than thrown on. With Size 4, reading
		/// index 4 or -1 returns 0, and writing there does nothing.
		/// </summary>
		public byte this[int a]
		{
			get
			{
				if (a >= 0 && a < Size)
				{
					return ((DumpData)dumpData)[a];
				}
				return 0;
			}
			set
			{
				if (a >= 0 && a < Size)
				{
					((DumpData)dumpData)[a] = value;
				}
			}
		}

		public IEnumerator<byte> GetEnumerator()
		{
			return ((DumpData)dumpData).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal static bool IsWritable()
		{
			return true;
		}

		internal static bool IsLocked()
		{
			return false;
		}

		internal static void ThrowNotSupported()
		{
			Bootstrapper.Initialize();
		}
	}
}
