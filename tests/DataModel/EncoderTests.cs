using System;
using System.IO;
using System.Linq;
using App.Dumps;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using SollaBex.Core.Serializers;
using ValueEncoding;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.DataModel
{
	public class EncoderTests
	{
		[Fact]
		public void AValueThatWouldRunPastTheBuffersEndIsRefused()
		{
			var buffer = new DumpBuffer(new byte[16]);
			var encoder = new MatrixEncoder(buffer, Format(DataType.IntHL));

			// A 4-byte value at offset 12 ends exactly at byte 16, the buffer's end. At offset 14
			// it would need bytes 14 to 17.
			encoder.WriteValue(12, 0x01020304);
			Assert.Throws<ArgumentOutOfRangeException>(() => encoder.WriteValue(14, 0x01020304));

			// Bytes 14 and 15 still hold 2 and 1 from the first write, so the refused write
			// changed nothing. IntHL puts the low byte first.
			Assert.Equal(new byte[] { 4, 3, 2, 1 }, buffer.Skip(12).ToArray());
		}

		[Fact]
		public void SignedValuesPastTheTypesMaximumAreClampedNotWrapped()
		{
			var model = new DocumentModel2(Open(new byte[32],
				Map("byte", 0x00, 2, 2, Format(DataType.Byte, signed: true)),
				Map("word", 0x08, 2, 2, Format(DataType.ShortLH, signed: true))));

			Record(model, "byte").ReplaceEntry(model.GetActions(), new MatrixWrapper(new double[,] { { 200, 127 }, { -3, 128 } }, 2, 2));
			Record(model, "word").ReplaceEntry(model.GetActions(), new MatrixWrapper(new double[,] { { 40000, 32768 }, { -3, 1 } }, 2, 2));

			// A signed byte tops out at 127, so both 200 and 128 become 127, and −3 is kept. A
			// signed 16-bit value tops out at 32767.
			Assert.Equal(new double[,] { { 127, 127 }, { -3, 127 } }, TestProject.Values(Record(model, "byte").GetValues(model.GetActions())));
			Assert.Equal(new double[,] { { 32767, 32767 }, { -3, 1 } }, TestProject.Values(Record(model, "word").GetValues(model.GetActions())));
		}

		[Fact]
		public void ADumpDifferenceIsWrittenAndReadBack()
		{
			var original = new DumpData(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
			var modified = new DumpDiffData(original, Guid.NewGuid());
			modified.Data[1] = 250;
			modified.Data[2] = 0;
			modified.Data[6] = 9;

			DumpDiffData read = RoundTrip(modified);
			// The difference that was read back is completed against the same original before its
			// data is compared.
			read.Init(original);

			Assert.Equal(modified.OriginalDump, read.OriginalDump);
			Assert.Equal(new byte[] { 1, 250, 0, 4, 5, 6, 9, 8 }, read.Data);
		}
	}
}
