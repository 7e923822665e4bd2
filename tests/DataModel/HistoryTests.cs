using System.Collections.Generic;
using System.Linq;
using App.Graphing.Bindings;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using App.History;
using DumpDiffBytes;
using RevisionSnapshots;
using GitBlobs;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using SollaBex.Core.Serializers;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.DataModel
{
	/// <summary>
	/// ProjectSession records the working copy's blobs after each action and loads a recorded
	/// revision on undo and redo; its working copy is the git storage's, so here the revision is
	/// the modified dump's blob as that working copy stores it (BinaryDumpDiffSerializer).
	/// </summary>
	public class HistoryTests
	{
		private static RevisionMap Snapshot(DiffRom modified)
		{
			var blob = BlobData.FromWriter(stream => new BinaryDumpDiffSerializer().Serialize(stream, modified.Data));
			return new RevisionMap(new Dictionary<string, BlobData> { { "modified", blob } });
		}

		private static byte[] Restore(RevisionMap revision, DumpData original)
		{
			var diff = (DumpDiffData)new BinaryDumpDiffSerializer().Deserialize(revision.GetMap["modified"].OpenStream());
			diff.Init(original);
			return diff.Data;
		}

		[Fact]
		public void AnEditIsUndoneAndRedoneThroughTheHistory()
		{
			var dump = new byte[32];
			dump[0x08] = 40;
			var entities = Open(dump, Map("map", 0x08, 1, 1, Format(DataType.Byte)));
			var model = new DocumentModel2(entities);
			DiffRom modified = entities.OfType<DiffRom>().Single();
			var original = (DumpData)entities.OfType<App.Dumps.DumpBuffer>().Single().Data;
			var history = new ChangeHistory();
			history.Record("opened", Snapshot(modified));

			new MapPresenter(model, Record(model, "map")).UpdateLocation(new MatrixWrapper(new double[,] { { 55 } }, 1, 1));
			history.Record("edited", Snapshot(modified));

			Assert.Equal(40, Restore(history.Previous(), original)[0x08]);
			Assert.False(history.HasPrevious);
			Assert.True(history.HasNext);
			Assert.Equal(55, Restore(history.Next(), original)[0x08]);
			Assert.False(history.HasNext);
		}
	}
}
