using System.Collections.Generic;
using System.Linq;
using App.History;
using RevisionSnapshots;
using GitBlobs;
using Xunit;

namespace Tests.DiffView
{
	/// <summary>
	/// The history panel (ListBrowser.ListBrowserForm, a docking panel that Mono can't load) lists
	/// its ChangeHistory's entries in order, one numbered row each, and lists them again on each
	/// Changed; so here the history is read as the panel reads it.
	/// </summary>
	public class HistoryPanelTests
	{
		private static RevisionMap Revision() => new RevisionMap(new Dictionary<string, BlobData>());

		private static string[] Rows(ChangeHistory history) => history.Select(entry => entry.Description).ToArray();

		[Fact]
		public void ThePanelListsTheEditsOfASessionAndFollowsANewOne()
		{
			var history = new ChangeHistory();
			history.Record("opened", Revision());
			history.Record("set fuel", Revision());
			var shown = new List<string[]>();
			history.Changed += (sender, e) => shown.Add(Rows(history));

			Assert.Equal(new[] { "opened", "set fuel" }, Rows(history));
			history.Record("add spark", Revision());

			Assert.Equal(new[] { "opened", "set fuel", "add spark" }, shown.Single());
			Assert.Equal(3, history.Select(entry => entry.GetId).Distinct().Count());
		}

		[Fact]
		public void AnEditAfterAnUndoReplacesTheUndoneRows()
		{
			var history = new ChangeHistory();
			history.Record("opened", Revision());
			history.Record("set fuel", Revision());
			history.Record("add spark", Revision());
			history.Previous();
			history.Previous();

			history.Record("fill fuel", Revision());

			Assert.Equal(new[] { "opened", "fill fuel" }, Rows(history));
		}
	}
}
