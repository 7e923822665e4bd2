using System;
using System.IO;
using SollaBex.Core;
using Xunit;

namespace Tests.Core
{
	public class DumpFileTests
	{
		[Fact]
		public void DumpIsWrittenAndReadBackByteForByte()
		{
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
			var dump = new byte[4096];
			new Random(7).NextBytes(dump);
			try
			{
				new DumpBinFileSerializer(path).SaveToFile(dump);
				Assert.Equal(dump, new DumpBinFileSerializer(path).LoadFromFile());
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void AnUnreadablePathThrowsItsIOException()
		{
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "missing.bin");
			Assert.Throws<DirectoryNotFoundException>(() => new DumpData(new DumpBinFileSerializer(path)));
			// As does a dump slot's file opened there.
			Assert.Throws<DirectoryNotFoundException>(() => new FileBuffers.BufferedFile(path));
		}
	}
}
