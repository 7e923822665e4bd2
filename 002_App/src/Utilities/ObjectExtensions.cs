/*
 * Converts raw values, formats numbers with patterns read from StringTable, and checks data
 * records against linked buffers. The record methods treat one object as both a PageNavigator and
 * a DataRecord. They use its two axis sizes and its element width to size a block that starts at
 * record.Address. IsRangeValid tests that block against an ObjectLink, and GetMinMax builds matrix
 * views over it in the link's source and optional target. The two token scanners walk a
 * BufferedFile and return at the first four-character match.
 */
using System;
using System.Runtime.CompilerServices;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using CacheMode;
using Contexts2;
using FileBuffers;
using Localization3;
using Items3;
namespace Utilities
{
	public static class ObjectExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double ReadFloatAsDouble(this object a)
		{
			// Reads the first four bytes of the array in machine byte order, then widens the float
			// to double on return.
			float ret = BitConverter.ToSingle((byte[])a, 0);
			return ret;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DataTypeKind ResolveParseMode(this DataTypeKind kind, bool signed)
		{
			// Maps each integer width to its signed or unsigned form by the flag, so UInt32 with
			// signed true gives Int32; any other kind comes back unchanged.
			if (kind == DataTypeKind.Int16 || kind == DataTypeKind.UInt16)
				return signed ? DataTypeKind.Int16 : DataTypeKind.UInt16;
			if (kind == DataTypeKind.Int32 || kind == DataTypeKind.UInt32)
				return signed ? DataTypeKind.Int32 : DataTypeKind.UInt32;
			if (kind == DataTypeKind.Int64 || kind == DataTypeKind.UInt64)
				return signed ? DataTypeKind.Int64 : DataTypeKind.UInt64;
			return kind;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string FormatDouble(this double a)
		{
			string fmt = StringTable.GetFormatName(205146);
			string ret = string.Format(fmt, a);
			// One specific formatted result is swapped for a replacement text; every other result
			// is returned as formatted.
			if (ret == StringTable.GetFormatName(205166))
				ret = StringTable.GetFormatName(205176);
			return ret;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string FormatValues(this double a, object b)
		{
			string fmt = StringTable.GetFormatName(205186);
			fmt += StringTable.GetFormatName(205196);
			byte precision = ((DataFormatAdapter)b).Precision;
			// Adds the per-digit piece once for each digit of precision, so precision 3 appends it
			// three times; precision 0 adds no fractional part.
			if (precision > 0)
			{
				fmt += StringTable.GetFormatName(205202);
				for (int i = 0; i < precision; i++)
					fmt += StringTable.GetFormatName(205208);
			}
			fmt += StringTable.GetFormatName(205214);
			string ret = string.Format(fmt, a);
			return ret;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] ToByteArray(this object a)
		{
			string text = (string)a;
			byte[] ret = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
				ret[i] = (byte)text[i];
			return ret;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsRangeValid(this object a, object b)
		{
			if (a == null)
				return false;
			PageNavigator navigator = (PageNavigator)a;
			DataRecord record = (DataRecord)a;
			// Counts the addresses the record covers: a page size of 4, a pending page size of 3
			// and 2 bytes per element give 24 addresses from record.Address.
			int count = ((Axis)navigator.Page).Size * ((Axis)navigator.PendingPage).Size * ((DataFormatAdapter)record.GetFormatCode()).NumBytes;
			for (int i = 0; i < count; i++)
			{
				// Returns true at the first address the link contains; a count of 0 gives false.
				if (((ObjectLink)b).ContainsItem(record.Address + i))
					return true;
			}
			return false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void GetMinMax(this object a, object b, out double min, out double max)
		{
			PageNavigator navigator = (PageNavigator)a;
			DataRecord record = (DataRecord)a;
			ObjectLink link = (ObjectLink)b;
			MatrixWrapper source = (MatrixWrapper)((BufferedFile)link.GetSource()).CreateView(record.Address, ((Axis)navigator.Page).Size, ((Axis)navigator.PendingPage).Size, (DataFormatAdapter)record.GetFormatCode());
			// With no target, the source view alone sets the range; otherwise min and max span
			// both views over the same block.
			if (link.GetTarget() == null)
			{
				min = source.GetMinimum();
				max = source.GetMaximum();
				return;
			}
			MatrixWrapper target = (MatrixWrapper)((BufferedFile)link.GetTarget()).CreateView(record.Address, ((Axis)navigator.Page).Size, ((Axis)navigator.PendingPage).Size, (DataFormatAdapter)record.GetFormatCode());
			min = Math.Min(source.GetMinimum(), target.GetMinimum());
			max = Math.Max(source.GetMaximum(), target.GetMaximum());
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ExtractBinaryTokens(this object a)
		{
			BufferedFile buffer = (BufferedFile)a;
			string ans = "";
			int i = 0;
			while (i < buffer.GetSize())
			{
				// Each byte is read as a character, and a '0' or '1' starts a candidate made of it
				// and the next three bytes.
				char chr = (char)buffer[i];
				if (chr == '0')
				{
					string tmp = chr.ToString();
					for (int n = 0; n < 3; n++)
						tmp += ((char)buffer[i + n + 1]).ToString();
					if (tmp == StringTable.GetFormatName(205220) || tmp == StringTable.GetFormatName(205232))
					{
						// On this match, returns ten characters from i onward.
						for (int n = 0; n < 10; n++)
							ans += ((char)buffer[i + n]).ToString();
						return ans;
					}
				}
				else if (chr == '1')
				{
					string tmp = chr.ToString();
					for (int n = 0; n < 3; n++)
						tmp += ((char)buffer[i + n + 1]).ToString();
					if (tmp == StringTable.GetFormatName(205244) || tmp == StringTable.GetFormatName(205256))
					{
						// On this match, reads ten characters walking down from i+3, so i=10 reads
						// indices 13 down to 4.
						for (int n = 0; n < 10; n++)
							ans += ((char)buffer[i + 3 - n]).ToString();
						return ans;
					}
				}
				// Moves on one byte when nothing matched here; if no position matches, the empty
				// string is returned.
				i++;
			}
			return ans;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ExtractOctalTokens(this object a)
		{
			BufferedFile buffer = (BufferedFile)a;
			string ans = "";
			int i = 0;
			while (i < buffer.GetSize())
			{
				char chr = (char)buffer[i];
				// Scans the same way as ExtractBinaryTokens, except a '1' starts the forward read
				// and a '7' starts the backward read.
				if (chr == '1')
				{
					string tmp = chr.ToString();
					for (int n = 0; n < 3; n++)
						tmp += ((char)buffer[i + n + 1]).ToString();
					if (tmp == StringTable.GetFormatName(205268) || tmp == StringTable.GetFormatName(205280))
					{
						for (int n = 0; n < 10; n++)
							ans += ((char)buffer[i + n]).ToString();
						return ans;
					}
				}
				else if (chr == '7')
				{
					string tmp = chr.ToString();
					for (int n = 0; n < 3; n++)
						tmp += ((char)buffer[i + n + 1]).ToString();
					if (tmp == StringTable.GetFormatName(205292) || tmp == StringTable.GetFormatName(205304))
					{
						for (int n = 0; n < 10; n++)
							ans += ((char)buffer[i + 3 - n]).ToString();
						return ans;
					}
				}
				i++;
			}
			return ans;
		}
	}
}
