using System.Linq;
using System.Threading.Tasks;
using App.Graphing.ProjectModels;
using DumpDiffBytes;
using MemoryDifference;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.DiffView
{
	/// <summary>
	/// The diff view rebuilds its list of differences (DiffNodeController.WatchDifferences) with a
	/// DifferenceBuilder over the modified dump and the project's maps, and hands the list to the
	/// difference panel.
	/// </summary>
	public class DifferenceListTests
	{
		[Fact]
		public async Task TheDifferencesBetweenTwoDumpsAreListedByMap()
		{
			var original = new byte[0x200];
			var model = new DocumentModel2(Open(original, Map("fuel", 0x80, 4, 2, Format(DataType.Byte)), Map("spark", 0x180, 2, 1, Format(DataType.ShortHL))));
			var modified = model.GetActions().GetTarget();
			modified[0x20] = 1;
			modified[0x21] = 2;
			modified[0x81] = 3;
			modified[0x85] = 4;
			modified[0x100] = 5;

			var builder = new DifferenceBuilder(model.Document.OfType<DiffRom>().Single(), model.Document);
			await builder.BuildAsync();

			// One row for the map holding two changed ranges, then one per range outside the maps.
			var rows = builder.Difference;
			Assert.Equal(new[] { 0x81, 0x20, 0x100 }, rows.Select(row => row.Address));
			Assert.Equal(new[] { "fuel", null, null }, rows.Select(row => row.GetParentItem()?.Name));
			Assert.Equal(new[] { 2, 1, 1 }, rows.Select(row => row.GetDepth()));
			Assert.Equal(new[] { 2, 2, 1 }, rows.Select(row => row.GetWidth()));
		}
	}
}
