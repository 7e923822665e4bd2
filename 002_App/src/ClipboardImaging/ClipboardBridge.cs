/*
 * Stores a matrix on the Windows clipboard as one byte array, under a format name taken from a
 * string table, and reads the tag and the matrix back separately. The first byte of the array is a
 * ChunkKind tag and the remaining bytes come from MatrixToBytes. SmoothGridCells combines the two
 * reads to merge the clipboard matrix into a block of a target matrix, replacing, adding or
 * scaling each cell according to the tag. The small internal helpers each wrap one cast, Clipboard
 * call or matrix access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Graphing.Matrices;
using PasteModes;
using ArrayMatrices;
using Matrices2;

namespace ClipboardImaging
{
	public partial class ClipboardBridge
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteClipboardBytes(ChunkKind kind, object value)
		{
			// The tag goes first, then the payload: a 3-byte payload gives a 4-byte array with the
			// kind at index 0.
			List<byte> list = new List<byte>();
			list.Add((byte)kind);
			list.AddRange((IEnumerable<byte>)WrapAsBytes(value));
			PutClipboardData(Localization3.StringTable.GetFormatName(20384), ListToBytes(list));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HasClipboardData()
		{
			// True when any object is stored under the looked-up format name, whatever its type.
			return !(GetClipboardObject(Localization3.StringTable.GetFormatName(20414)) == null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ChunkKind ReadChunkKind()
		{
			object obj = GetClipboardObject(Localization3.StringTable.GetFormatName(20444));
			byte[] array = (byte[])obj;
			// Only the first byte is read; the payload that follows is ignored here.
			return (ChunkKind)array[0];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ArrayMatrix ReadDecodedPayload()
		{
			object a = GetClipboardObject(Localization3.StringTable.GetFormatName(20474));
			try
			{
				byte[] bytes = (byte[])a;
				ChunkKind key = (ChunkKind)bytes[0];
				// Skip(1) drops the tag byte so only the serialized matrix reaches
				// DeserializeDecoded.
				byte[] rvalue = System.Linq.Enumerable.ToArray<byte>(System.Linq.Enumerable.Skip<byte>((IEnumerable<byte>)bytes, 1));
				return (ArrayMatrix)DeserializeDecoded(rvalue);
			}
			catch (System.InvalidCastException)
			{
				// A failed cast, of the clipboard object or of the decoded result, or an
				// ArgumentException raised while decoding, yields null; other exceptions reach the
				// caller.
				return null;
			}
			catch (System.ArgumentException)
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SmoothGridCells(object target, int row, int column, int rowCount, int columnCount)
		{
			// The tag and the payload come from two separate clipboard reads.
			ChunkKind kind = ReadChunkKindDirect();
			ArrayMatrix source = (ArrayMatrix)ReadPayloadDirect();
			// Columns run in the outer loop and rows in the inner one; source cell (j, i) lands on
			// target cell (row + j, column + i), so a 2x2 paste at (5, 3) fills rows 5 to 6 and
			// columns 3 to 4.
			for (int i = 0; i < columnCount; i++)
			{
				for (int j = 0; j < rowCount; j++)
				{
					// Cells that would fall past the target's last row or column are skipped; the
					// target is not enlarged.
					if (GetRowCount(target) <= row + j || GetColumnCount(target) <= column + i)
					{
						continue;
					}
					switch (kind)
					{
					case ChunkKind.Replace:
						SetCellValue(target, row + j, column + i, GetCellValue(source, j, i));
						break;
					case ChunkKind.Add:
						SetCellValue(target, row + j, column + i, GetCellValueAt(target, row + j, column + i) + GetCellValue(source, j, i));
						break;
					default:
						// Any other kind treats the source value as a percentage change: a target
						// of 50 with a source of 10 becomes 50 + 50 / 100 * 10 = 55.
						SetCellValue(target, row + j, column + i, GetCellValueAt(target, row + j, column + i) + GetCellValueAt(target, row + j, column + i) / 100d * GetCellValue(source, j, i));
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ClipboardBridge()
		{
			InitializeLibrary();
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapAsBytes(object value)
		{
			return TaskExtensions2.TaskExtensions2.MatrixToBytes(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ListToBytes(object list)
		{
			return ((List<byte>)list).ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PutClipboardData(object format, object data)
		{
			Clipboard.SetData((string)format, data);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAvailable()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUnavailable()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetClipboardObject(object format)
		{
			return Clipboard.GetData((string)format);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DeserializeDecoded(object bytes)
		{
			return TaskExtensions2.TaskExtensions2.BytesToMatrix(bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ChunkKind ReadChunkKindDirect()
		{
			return ReadChunkKind();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadPayloadDirect()
		{
			return ReadDecodedPayload();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetRowCount(object matrix)
		{
			return ((MatrixWrapper)matrix).GetRowCount();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetColumnCount(object matrix)
		{
			return ((MatrixWrapper)matrix).Columns;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetCellValue(object matrix, int row, int column)
		{
			// The pasted source matrix is read through the MatrixBase indexer, while target cells
			// go through MatrixWrapper.
			return ((MatrixBase)matrix)[row, column];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCellValue(object matrix, int row, int column, double value)
		{
			((MatrixWrapper)matrix)[row, column] = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetCellValueAt(object matrix, int row, int column)
		{
			return ((MatrixWrapper)matrix)[row, column];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeLibrary()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void InitializeInstance(object a) { }
	}
}
