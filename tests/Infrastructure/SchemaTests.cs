using SchemaLookup;
using SchemaTree;
using Xunit;

namespace Tests.Infrastructure
{
	public class SchemaTests
	{
		private sealed class Entry : ISchemaEntry
		{
			public Entry(string id, string location)
			{
				Id = id;
				Location = location;
			}

			public string Id { get; }

			public string Location { get; }

			/// <summary>
			/// The id wins, and the location is the key only when there is no id.
			/// </summary>
			public string GetKey() => Id ?? Location;
		}

		[Fact]
		public void LocatorFindsAnEntryByIdThenByLocation()
		{
			var byId = new Entry("engine", "file:///b.json");
			var byLocation = new Entry(null, "engine");
			var other = new Entry("gearbox", "file:///c.json");
			var locator = new SchemaLocator();
			locator.GetEntries().Add(byLocation);
			locator.GetEntries().Add(other);
			locator.GetEntries().Add(byId);

			// byLocation is added first and its key is "engine" too. byId still wins, so ids are
			// searched before locations.
			Assert.Same(byId, locator.FindEntry("engine"));
			Assert.Same(other, locator.FindEntry("file:///c.json"));
			Assert.Null(locator.FindEntry("missing"));
		}

		[Fact]
		public void NodeIdIsTheSortedKeysOfItsEntries()
		{
			var b = new Entry("b", null);
			var a = new Entry("a", null);
			var node = new SchemaNode(b);

			SchemaNode derived = node.Derive(a);

			Assert.Equal("b", node.Id);
			Assert.Equal("a_b", derived.Id);
			// Deriving with an entry already present adds no duplicate.
			Assert.Equal("a_b", derived.Derive(b).Id);
			// Derive leaves the original node as it was.
			Assert.Single(node.GetEntries());
		}
	}
}
