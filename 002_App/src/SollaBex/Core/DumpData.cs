/*
 * Holds a byte buffer that is either loaded through a dump-file serializer or copied from an array
 * or another instance, so each instance owns its own bytes. Access goes through a bounds-checked
 * indexer, enumeration, a size and a 16-bit additive checksum, with a free-form info string
 * alongside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Markup;

namespace SollaBex.Core
{

	[GuidAttribute("4B8CE4AB-DB16-4423-9AB3-66BB979B70C6")]
	[Serializable]
	public class DumpData : GuidIdentified<SollaBex.Core.DumpData>, IEnumerable<byte>, IEnumerable
	{
		private readonly byte[] _data;

		private readonly int _size;

		private string bos;

		public ushort Checksum
		{
			get
			{
				// Sums every byte into a ushort that wraps modulo 65536, e.g. 300 bytes of 0xFF
				// give 76500, stored as 76500 - 65536 = 10964.
				ushort num = 0;
				if (this._data != null)
				{
					for (int i = 0; i < this._data.Length; i++)
					{
						num += this._data[i];
					}
				}
				return num;
			}
		}

		public string Info
		{
			get
			{
				return this.bos;
			}
			set
			{
				this.bos = value;
			}
		}

		public DumpData(IDumpFileSerializer serializer)
		{
			this._data = serializer.LoadFromFile();
			this._size = this._data.Length;
		}

		public DumpData(SollaBex.Core.DumpData other)
		{
			// Allocates a fresh array so later writes to either instance do not affect the other.
			this._size = other._size;
			this._data = new byte[this._size];
			CopyBytes(other._data, this._data, this._size);
		}

		public DumpData(byte[] array)
		{
			this._size = array.Length;
			this._data = new byte[this._size];
			CopyBytes(array, this._data, this._size);
		}

		public byte this[int offset]
		{
			get
			{
				// Out-of-range reads return 0 and out-of-range writes are dropped silently rather
				// than throwing; the check uses _size, which every constructor sets to the array
				// length.
				if (this._data == null || offset < 0 || offset >= this._size)
				{
					return 0;
				}
				return this._data[offset];
			}
			set
			{
				if (this._data == null || offset < 0 || offset >= this._size)
				{
					return;
				}
				this._data[offset] = value;
			}
		}

		public int Size
		{
			get
			{
				return this._size;
			}
		}

		public IEnumerator<byte> GetEnumerator()
		{
			// Enumerates the live internal array, so values reflect any writes made through the
			// indexer.
			return (this._data.AsEnumerable<byte>()).GetEnumerator();
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		internal static void CopyBytes(Array source, Array destination, int length)
		{
			Array.Copy(source, destination, length);
		}
	}
}
