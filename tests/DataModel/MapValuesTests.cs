using System;
using System.Linq;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using Bounds2;
using Contexts2;
using SollaBex.Core.Metadata;
using ValueEncoding2;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.DataModel
{
	/// <summary>
	/// Each test builds a project from a 64-byte dump. Every map's cells are laid out row by row
	/// from its address, so a 2x2 map fills expected[0..1] as row 0 and expected[2..3] as row 1.
	/// </summary>
	public class MapValuesTests
	{
		private static DocumentModel2 Project(byte[] dump, params MapData[] maps)
		{
			return new DocumentModel2(Open(dump, maps));
		}

		/// <summary>
		/// The value is raw * factor + offset, or factor / raw + offset when reciprocal. For
		/// example, 200 * 0.5 - 40 = 60 and 255 * 0.5 - 40 = 87.5; reciprocal with factor 100 gives
		/// 100 / 8 + 1 = 13.5. The cases also fix byte order: ShortHL and IntHL read the low byte
		/// first, ShortLH and IntLH the high byte first, FloatLH is little-endian and FloatHL
		/// big-endian.
		/// </summary>
		[Theory]
		[InlineData(DataType.Byte, false, 1.0, 0.0, false, new byte[] { 0, 1, 200, 255 }, new double[] { 0, 1, 200, 255 })]
		[InlineData(DataType.Byte, true, 1.0, 0.0, false, new byte[] { 0x00, 0x7F, 0x80, 0xFF }, new double[] { 0, 127, -128, -1 })]
		[InlineData(DataType.ShortHL, false, 1.0, 0.0, false, new byte[] { 0x34, 0x12, 0xFF, 0xFF, 0x01, 0x00, 0x00, 0x80 }, new double[] { 0x1234, 65535, 1, 32768 })]
		[InlineData(DataType.ShortLH, true, 1.0, 0.0, false, new byte[] { 0x12, 0x34, 0xFF, 0xFE, 0x00, 0x01, 0x80, 0x00 }, new double[] { 0x1234, -2, 1, -32768 })]
		[InlineData(DataType.IntHL, true, 1.0, 0.0, false, new byte[] { 0x78, 0x56, 0x34, 0x12, 0xFE, 0xFF, 0xFF, 0xFF, 1, 0, 0, 0, 0, 0, 0, 0x80 }, new double[] { 0x12345678, -2, 1, int.MinValue })]
		[InlineData(DataType.IntLH, false, 1.0, 0.0, false, new byte[] { 0x12, 0x34, 0x56, 0x78, 0xFF, 0xFF, 0xFF, 0xFE, 0, 0, 0, 1, 0x80, 0, 0, 0 }, new double[] { 0x12345678, 4294967294, 1, 2147483648 })]
		[InlineData(DataType.FloatLH, false, 1.0, 0.0, false, new byte[] { 0, 0, 0xC0, 0x3F, 0, 0, 0x20, 0xC1, 0, 0, 0, 0, 0, 0, 0x80, 0x3F }, new double[] { 1.5, -10, 0, 1 })]
		[InlineData(DataType.FloatHL, false, 1.0, 0.0, false, new byte[] { 0x3F, 0xC0, 0, 0, 0xC1, 0x20, 0, 0, 0, 0, 0, 0, 0x3F, 0x80, 0, 0 }, new double[] { 1.5, -10, 0, 1 })]
		[InlineData(DataType.Byte, false, 0.5, -40.0, false, new byte[] { 200, 0, 80, 255 }, new double[] { 60, -40, 0, 87.5 })]
		[InlineData(DataType.Byte, false, 100.0, 1.0, true, new byte[] { 4, 1, 8, 2 }, new double[] { 26, 101, 13.5, 51 })]
		public void MapValuesAreReadFromTheDumpInEachFormat(DataType type, bool signed, double factor, double offset, bool reciprocal, byte[] raw, double[] expected)
		{
			var dump = new byte[64];
			// The bytes go at 0x10, the map's address; the rest of the dump stays zero.
			Array.Copy(raw, 0, dump, 0x10, raw.Length);
			DocumentModel2 model = Project(dump, Map("map", 0x10, 2, 2, Format(type, signed, factor, offset, reciprocal)));

			var view = new MapPresenter(model, Record(model, "map"));

			Assert.Equal(new[,] { { expected[0], expected[1] }, { expected[2], expected[3] } }, TestProject.Values(view.GetLocation()));
			// With nothing edited, the current values must equal the ones read from the original
			// dump.
			Assert.Equal(TestProject.Values(view.GetLocation()), TestProject.Values(view.GetCurrentLocation()));
		}

		/// <summary>
		/// Written values are clamped to the type's range: 300 becomes 255 and -5 becomes 0 for an
		/// unsigned byte, and 255.9 becomes 255. For signed ShortHL, 40000 becomes 32767 but -40000
		/// becomes -32767. For unsigned IntLH, 5e9 becomes 4294967295 and -1 becomes 0. Floats pass
		/// unchanged.
		/// </summary>
		[Theory]
		[InlineData(DataType.Byte, false, new double[] { 10, 300, -5, 255.9 }, new double[] { 10, 255, 0, 255 })]
		[InlineData(DataType.ShortHL, true, new double[] { 1000, 40000, -40000, -2 }, new double[] { 1000, 32767, -32767, -2 })]
		[InlineData(DataType.IntLH, false, new double[] { 70000, 5e9, -1, 0 }, new double[] { 70000, 4294967295, 0, 0 })]
		[InlineData(DataType.FloatLH, false, new double[] { 3.5, -1e6, 0.25, 0 }, new double[] { 3.5, -1e6, 0.25, 0 })]
		public void EditedValuesAreWrittenBackAndClampedAtTheFormatsLimits(DataType type, bool signed, double[] edited, double[] expected)
		{
			DocumentModel2 model = Project(new byte[64], Map("map", 0x08, 2, 2, Format(type, signed)));
			PageNavigator map = Record(model, "map");

			new MapPresenter(model, map).UpdateLocation(new MatrixWrapper(new[,] { { edited[0], edited[1] }, { edited[2], edited[3] } }, 2, 2));
			// A new presenter rereads the dump, so the assertions see the written bytes and not a
			// value held by the first presenter.
			var reread = new MapPresenter(model, map);

			Assert.Equal(new[,] { { expected[0], expected[1] }, { expected[2], expected[3] } }, TestProject.Values(reread.GetCurrentLocation()));
			// The original dump is never written to: the map there still reads as zeros.
			Assert.Equal(new double[2, 2], TestProject.Values(reread.GetLocation()));
		}

		/// <summary>
		/// Hands the encoder a fixed block. Read passes its two numbers straight to MatrixWrapper,
		/// so the block takes whatever size the encoder asks for.
		/// </summary>
		private class Block : Painting.CellReader
		{
			private readonly double[,] values;

			public Block(double[,] values)
			{
				this.values = values;
			}

			public MatrixWrapper Read(int row, int column, ReadContext context)
			{
				return new MatrixWrapper(values, row, column);
			}
		}

		[Fact]
		public void BlocksOfCellsAreSetAddedToChangedInPercentAndStepped()
		{
			var dump = new byte[64];
			new byte[] { 10, 20, 30, 40, 50, 60 }.CopyTo(dump, 0x20);
			// A 3-column, 2-row byte map: {10, 20, 30} over {40, 50, 60}.
			DocumentModel2 model = Project(dump, Map("map", 0x20, 3, 2, Format(DataType.Byte)));
			PageNavigator map = Record(model, "map");
			ObjectLink link = model.GetActions();
			var encoder = new ValueEncoder(link, map.GetFormatCode());
			Func<double[,]> current = () => TestProject.Values(new MapPresenter(model, map).GetCurrentLocation());

			// Sets rows 0-1, columns 1-2 to the block.
			encoder.FillGridCells(map, 0, 1, 2, 2, new ReadContext(), new Block(new double[,] { { 1, 2 }, { 3, 4 } }));
			Assert.Equal(new double[,] { { 10, 1, 2 }, { 40, 3, 4 } }, current());

			// The add is taken against the original values, not the values just set: 20 + 2 = 22
			// and 50 + 4 = 54. Cells outside the block come back as the original.
			encoder.FillGridRows(map, 0, 0, 2, 2, new ReadContext(), new Block(new double[,] { { 1, 2 }, { 3, 4 } }));
			Assert.Equal(new double[,] { { 11, 22, 30 }, { 43, 54, 60 } }, current());

			// A percent change on the original values from row 1, column 1: 50 * 1.30 = 65 and 60
			// * 1.40 = 84. The block's second row falls past the map's last row and leaves no
			// trace; every other cell is back at its original value.
			encoder.FillGridColumns(map, 1, 1, 2, 2, new ReadContext(), new Block(new double[,] { { 30, 40 }, { 50, 60 } }));
			Assert.Equal(new double[,] { { 10, 20, 30 }, { 40, 65, 84 } }, current());

			// Address-based writes on byte cells, so 0x20, 0x21 and 0x22 are row 0, columns 0-2.
			// Step: 10 + 5 = 15. Sweep: 300 is held to the 0-100 range, giving 100. Scaled: 30
			// raised by 50 % gives 45.
			encoder.WriteStep(0x20, 5);
			encoder.WriteSweep(0x21, 300, 0, 100);
			encoder.WriteScaled(0x22, 50);
			Assert.Equal(new double[,] { { 15, 100, 45 }, { 40, 65, 84 } }, current());
		}

		[Fact]
		public void ACellIsRestoredFromTheOriginalDump()
		{
			var dump = new byte[64];
			new byte[] { 0x12, 0x34, 0x56, 0x78 }.CopyTo(dump, 0x30);
			// Two high-byte-first shorts: 0x1234 at 0x30 and 0x5678 at 0x32.
			DocumentModel2 model = Project(dump, Map("map", 0x30, 2, 1, Format(DataType.ShortLH, factor: 0.25, offset: 3)));
			PageNavigator map = Record(model, "map");
			var encoder = new ValueEncoder(model.GetActions(), map.GetFormatCode());

			encoder.WriteValueBytes(0x30, 100);
			encoder.WriteValueBytes(0x32, 200);
			// Only the cell at 0x32 is restored, to 0x5678 * 0.25 + 3 = 5537. The cell at 0x30
			// keeps the written 100.
			encoder.WriteAll(0x32);

			Assert.Equal(new[,] { { 100.0, 0x5678 * 0.25 + 3 } }, TestProject.Values(new MapPresenter(model, map).GetCurrentLocation()));
		}

		[Fact]
		public void TheDifferenceAndTheRemainderOfAMapAreTakenAgainstTheOriginal()
		{
			var dump = new byte[64];
			new byte[] { 100, 50, 20, 10 }.CopyTo(dump, 0x04);
			DocumentModel2 model = Project(dump, Map("map", 0x04, 2, 2, Format(DataType.Byte)));
			PageNavigator map = Record(model, "map");
			new MapPresenter(model, map).UpdateLocation(new MatrixWrapper(new double[,] { { 110, 40 }, { 25, 10 } }, 2, 2));

			// Difference, current minus original: 110 - 100 = 10, 40 - 50 = -10, 25 - 20 = 5, 10 -
			// 10 = 0.
			Assert.Equal(new double[,] { { 10, -10 }, { 5, 0 } }, TestProject.Values(map.ListChildren(model.GetActions())));
			// Change as a percentage of the original: (40 - 50) / 50 = -20 % and (25 - 20) / 20 =
			// 25 %.
			Assert.Equal(new double[,] { { 10, -20 }, { 25, 0 } }, TestProject.Values(map.ListSiblings(model.GetActions())));
		}

		[Fact]
		public void TheDeviationOfTwoMapsIsTheRootMeanSquareInPercentOfTheFirstMapsRange()
		{
			var dump = new byte[64];
			new byte[] { 0, 100, 200, 100 }.CopyTo(dump, 0x00);
			new byte[] { 10, 90, 210, 100 }.CopyTo(dump, 0x10);
			DocumentModel2 model = Project(dump,
				Map("first", 0x00, 2, 2, Format(DataType.Byte)),
				Map("second", 0x10, 2, 2, Format(DataType.Byte)),
				Map("wider", 0x10, 4, 1, Format(DataType.Byte)));
			var buffer = model.GetActions().GetSource();

			double deviation = PageNavigator.ComputeStandardDeviation(buffer, Record(model, "first"), Record(model, "second"));

			// The differences 10, -10, 10, 0 square to a sum of 300. The root of 300 / 4 is about
			// 8.66, and the first map spans 200 - 0 = 200, so the deviation is about 4.33 %.
			Assert.Equal(Math.Sqrt(300.0 / 4) / 200 * 100, deviation, 9);
			// Maps of different shape (2x2 against 4x1) give 255.
			Assert.Equal(255, PageNavigator.ComputeStandardDeviation(buffer, Record(model, "first"), Record(model, "wider")));
		}
	}
}
