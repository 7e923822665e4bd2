using System;
using System.Collections;
using ArrayListAdapters;
using Xunit;

namespace Tests.Infrastructure
{
	public class ArrayListAdapterTests
	{
		/// <summary>
		/// Only the id and name vary. Every other argument is a default, false or zero.
		/// </summary>
		private static ListItem Create(ArrayListAdapter list, short id, string name) =>
			list.CreateItem(id, name, default(ItemCategory), default(ItemOptions), default(ItemSource), false, false, 0, 0, 0, 0, 0);

		[Fact]
		public void ItemsAreFoundByPositionNameAndId()
		{
			var list = new ArrayListAdapter(ItemFlags.Record);
			ListItem speed = Create(list, 7, "Speed");
			ListItem load = Create(list, 3, "Load");

			Assert.IsType<ItemRecord>(speed);
			Assert.Same(load, list[1]);
			// Name lookup ignores case. The short cast picks the id indexer, not the position one.
			Assert.Same(speed, list["SPEED"]);
			Assert.Same(load, list[(short)3]);
			Assert.Equal(-1, list.IndexOfName("rpm"));
			// A missing name gives -1, but a missing id throws.
			Assert.Throws<ArgumentOutOfRangeException>(() => list[(short)9]);
		}

		[Fact]
		public void TheFlagsChooseTheKindOfItem()
		{
			Assert.IsType<ItemDraft>(Create(new ArrayListAdapter(ItemFlags.Draft), 1, "a"));
			Assert.IsType<ItemRecord>(Create(new ArrayListAdapter(ItemFlags.ExtendedRecord), 1, "a"));
			var unknown = new ArrayListAdapter((ItemFlags)9);
			Assert.Throws<NotSupportedException>(() => Create(unknown, 1, "a"));
			// An unsupported kind throws before anything is added, so the list stays empty.
			Assert.Empty(unknown);
		}
	}
}
