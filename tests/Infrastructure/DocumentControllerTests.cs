using System;
using System.Linq;
using Callbacks;
using Discovery;
using DocumentEvents;
using Documents;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using Xunit;

namespace Tests.Infrastructure
{
	public class DocumentControllerTests
	{
		[Fact]
		public void HandlerGetsTheWorkingCopysEntitiesAndTheChangeIsAnnounced()
		{
			var cache = new WorkingCopyFactory().Create();
			Guid mapId = Guid.Empty;
			cache.Execute(catalog =>
			{
				catalog.CreateEntry(new DumpData(new byte[16]));
				// Two entries go into the working copy, so the handler must see both.
				mapId = catalog.CreateEntry(Tests.DataModel.TestProject.Map("boost", 4, 2, 1, Tests.DataModel.TestProject.Format(DataType.Byte)));
			});
			var controller = new DocumentController(cache, new EntityCollectionFactory());
			object announcedBy = null;
			controller.DocumentChanged += (sender, e) => announcedBy = sender;
			EntityCollection seen = null;
			var handler = new ActionHandler(entities => seen = entities);

			controller.Execute(handler);

			Assert.Equal("boost", seen.GetElement<MapData>(mapId).Name);
			Assert.Equal(2, seen.Count());
			// DocumentChanged is raised with the handler as sender, not the controller.
			Assert.Same(handler, announcedBy);
		}
	}
}
