/*
 * Formats axis values read from a dump and exposes a byte-level view of a modified copy of a dump.
 * AxisValueView takes the format and start address from its AxisData, reads the value for an index
 * from its DumpBuffer and turns it into fixed-point text. DiffRom holds the edited bytes in a
 * DumpDiffData alongside the original DumpBuffer; that buffer's Size bounds indexing and
 * enumeration. ByteEnumerator walks a DiffRom through its indexer.
 */
using App.Dumps;
using Axes;
using BinaryDataReading;
using Children;
using Content;
using Documents;
using Identity3;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace AxisDisplay
{
	public class AxisValueView : AxisWrapper
	{
		private object context;
		private object source;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AxisValueView(AxisData a, DumpBuffer b) : base(a)
		{
			this.SetSource(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataFormat GetFormat()
		{
			return ((AxisData)this.axisData).Format;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetFormat(DataFormat a)
		{
			((AxisData)this.axisData).Format = a;
		}

		public int Address
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ((AxisData)this.axisData).Address;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				((AxisData)this.axisData).Address = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DumpBuffer GetSource()
		{
			return (DumpBuffer)this.source;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetSource(DumpBuffer a)
		{
			this.source = a;
			// The constructor goes through this method, so the context exists before any indexer
			// read; each new buffer gets a fresh context, so later reads come from that buffer.
			this.context = new EntityContext((DumpBuffer)source);
		}

		public override string this[int a]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DataFormatSequence b = (DataFormatSequence)((EntityContext)this.context).CreateSourceView(this.GetFormat());
				// The element offset is the index times the element width: Address 0x100, NumBytes
				// 2 and index 3 read at 0x106.
				double c = b.ReadValue(this.Address + a * this.GetFormat().NumBytes);
				double e = c;
				NumberFormatInfo d = new NumberFormatInfo();
				d.NumberDecimalDigits = ((AxisData)this.axisData).Format.Precision;
				d.NumberDecimalSeparator = Localization3.StringTable.GetFormatName(188128);
				// "F" with NumberDecimalDigits set to Precision gives that many decimals: a value
				// of 1.5 with Precision 2 prints as 1.50, using the separator taken from the
				// string table.
				return (string)e.ToString("F", d);
			}
		}
	}
}

namespace DumpDiffBytes
{
	public class DiffRom : IEnumerable<byte>, Buffers.Bytes.ByteBuffer, ContentNode, IEnumerable
	{
		private readonly object diffData;
		private readonly object source;
		private Guid entityGuid;

		public int Size
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (source as DumpBuffer).Size;
			}
		}

		public Guid EntityGuid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.entityGuid;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.entityGuid = value;
			}
		}

		public DataBlock Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (DataBlock)this.diffData;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiffRom(DumpDiffData a, EntityCollection b)
		{
			Diagnostics2.Bootstrapper.Initialize();
			// The diff's OriginalDump identifies the base dump in the collection; the diff is
			// useless without it.
			this.source = b.GetEntity<DumpBuffer>(a.OriginalDump);
			if (this.source == null)
			{
				// A null lookup result means the referenced dump is not in the collection, so
				// construction fails here instead of on a later read.
				throw new InvalidDataException(Localization3.StringTable.GetFormatName(188134));
			}
			// Init receives the original dump's data once the base buffer is known to exist.
			this.diffData = a;
			((DumpDiffData)this.diffData).Init((this.source as DumpBuffer).Data as DumpData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiffRom(DumpBuffer a, IEnumerable<byte> rom2)
		{
			Diagnostics2.Bootstrapper.Initialize();
			this.source = a;
			DumpDiffData b = new DumpDiffData((object)a.Data as DumpData, a.EntityGuid);
			// The byte sequence is copied into a new array, so later changes to rom2 do not reach
			// this object.
			b.Data = rom2.ToArray<byte>();
			this.diffData = b;
		}

		public byte this[int a]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Bounds come from the original buffer's Size, not the diff array's length;
				// indexes outside 0..Size-1 read as 0.
				if (a >= 0 && a < (this.source as DumpBuffer).Size)
				{
					return ((DumpDiffData)this.diffData).Data[a];
				}
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Writes outside the range are dropped without an error.
				if (a >= 0 && a < (this.source as DumpBuffer).Size)
				{
					((DumpDiffData)this.diffData).Data[a] = value;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ToArray()
		{
			// The copy covers the full diff array, which may differ in length from Size.
			byte[] array = new byte[((DumpDiffData)this.diffData).Data.Length];
			Array.Copy(((DumpDiffData)this.diffData).Data, array, ((DumpDiffData)this.diffData).Data.Length);
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerator<byte> GetEnumerator()
		{
			return new DiffRom.ByteEnumerator(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		internal class ByteEnumerator : IEnumerator<byte>, IDisposable, IEnumerator
		{
			private readonly object owner;
			private int position;
			private byte current;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ByteEnumerator(DiffRom a)
			{
				Diagnostics2.Bootstrapper.Initialize();
				this.owner = a;
				this.position = -1;
				this.Current = 0;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MoveNext()
			{
				this.position++;
				// Enumeration stops at Size and reads through the indexer, so it yields exactly
				// Size bytes.
				if (this.position < (this.owner as DiffRom).Size)
				{
					this.Current = (this.owner as DiffRom)[this.position];
					return true;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Reset()
			{
				// Reset rewinds the position only; Current keeps the last byte read until the next
				// MoveNext.
				this.position = -1;
			}

			public byte Current
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.current;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				private set
				{
					this.current = value;
				}
			}

			object IEnumerator.Current
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.Current;
				}
			}
		}
	}
}
