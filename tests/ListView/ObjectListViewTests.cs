using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Grid;
using Columns;
using Platform;
using Xunit;

namespace Tests.ListView
{
	public class ObjectListViewTests
	{
		public class Part
		{
			public string Name { get; set; }
			public int Size { get; set; }
			public Part Owner { get; set; }
		}

		private static readonly Part Engine = new Part { Name = "engine", Size = 40 };
		private static readonly Part Valve = new Part { Name = "valve", Size = 3, Owner = Engine };
		private static readonly Part Gear = new Part { Name = "gearbox", Size = 25 };
		private static readonly Part Plug = new Part { Name = null, Size = 1, Owner = Engine };

		private static ModuleListViewBase MakeList(out ListColumn name, out ListColumn size, out ListColumn owner)
		{
			var list = new ModuleListViewBase();
			name = new ListColumn { Text = "Name", AspectPath = "Name" };
			size = new ListColumn { Text = "Size" };
			size.ValueGetter = new RowValueGetter(row => ((Part)row).Size);
			owner = new ListColumn { Text = "Owner", AspectName = "Owner.Name" };
			list.AllColumns.AddRange(new[] { name, size, owner });
			list.Columns.AddRange(new ColumnHeader[] { name, size, owner });
			var form = new Form();
			form.Controls.Add(list);
			Assert.NotEqual(System.IntPtr.Zero, list.Handle);
			return list;
		}

		private static List<object> Rows(ObjectListView list)
		{
			return Enumerable.Range(0, list.GetItemCount()).Select(list.GetModelObject).ToList();
		}

		[Fact]
		public void RowsShowTheObjectsValuesInTheirColumns()
		{
			var list = MakeList(out _, out _, out _);

			list.SetObjects(new[] { Engine, Valve, Gear });

			Assert.Equal(new object[] { Engine, Valve, Gear }, Rows(list));
			ListViewItem valve = list.Items[1];
			Assert.Equal("valve", valve.Text);
			Assert.Equal("3", valve.SubItems[1].Text);
			Assert.Equal("engine", valve.SubItems[2].Text);
			Assert.Equal("", list.Items[0].SubItems[2].Text);
			Assert.Same(Valve, list.GetItem(1).GetRowObject());
		}

		[Fact]
		public void SortingByAColumnOrdersTheRowsEmptyValuesFirstThenReversed()
		{
			var list = MakeList(out var name, out var size, out _);
			list.SetObjects(new[] { Engine, Valve, Gear, Plug });

			list.Sort(size, SortOrder.Ascending);
			Assert.Equal(new object[] { Plug, Valve, Gear, Engine }, Rows(list));
			Assert.Equal("1", list.Items[0].SubItems[1].Text);

			list.Sort(name, SortOrder.Ascending);
			Assert.Equal(new object[] { Plug, Engine, Gear, Valve }, Rows(list));

			list.Sort(name, SortOrder.Descending);
			Assert.Equal(new object[] { Valve, Gear, Engine, Plug }, Rows(list));
		}

		[Fact]
		public void QuickSearchFilterKeepsMatchingRowsAndClearsBack()
		{
			var list = MakeList(out _, out _, out _);
			list.UseFiltering = true;
			list.SetObjects(new[] { Engine, Valve, Gear, Plug });

			list.AdditionalFilter = FilterBuilder.TextMatch(list, new[] { "GEAR" });
			Assert.Equal(new object[] { Gear }, Rows(list));
			Assert.Equal("gearbox", list.Items[0].Text);

			// The owner column counts too: both parts of the engine and the engine itself.
			list.AdditionalFilter = FilterBuilder.Contains(list, new[] { "engine" });
			Assert.Equal(new object[] { Engine, Valve, Plug }, Rows(list));

			list.AdditionalFilter = FilterBuilder.TextMatch(list, new[] { "" });
			Assert.Equal(4, list.GetItemCount());

			list.AdditionalFilter = FilterBuilder.Contains(list, new[] { "nothing" });
			Assert.Equal(0, list.GetItemCount());
			list.AdditionalFilter = null;
			Assert.Equal(4, list.GetItemCount());

			// Joined filters: All keeps the rows that every filter keeps, Any those that one keeps.
			var parts = new List<Filters.Rules.Filter> { FilterBuilder.Contains(list, new[] { "engine" }), FilterBuilder.Contains(list, new[] { "v" }) };
			list.AdditionalFilter = new AllFilters.AllFilter(parts);
			Assert.Equal(new object[] { Valve }, Rows(list));
			list.AdditionalFilter = new AnyFilters.AnyFilter(parts);
			Assert.Equal(new object[] { Engine, Valve, Plug }, Rows(list));
		}

		[Fact]
		public void FilterIsIgnoredUntilFilteringIsOn()
		{
			var list = MakeList(out _, out _, out _);
			list.SetObjects(new[] { Engine, Valve, Gear });

			list.AdditionalFilter = FilterBuilder.Contains(list, new[] { "valve" });
			Assert.Equal(3, list.GetItemCount());

			list.UseFiltering = true;
			Assert.Equal(new object[] { Valve }, Rows(list));
		}

		[Fact]
		public void SelectingARowGivesItsObjectAndRaisesSelectionChanged()
		{
			var list = MakeList(out _, out _, out _);
			list.SetObjects(new[] { Engine, Valve, Gear });
			int changes = 0;
			list.SelectionChanged += (s, e) => changes++;

			list.SelectedIndex = 2;

			Assert.Same(Gear, list.SelectedObject);
			Assert.True(changes > 0);

			list.SelectObject(Valve, false);
			Assert.Same(Valve, list.SelectedObject);
			Assert.Equal(1, list.SelectedIndex);

			list.SelectedIndices.Clear();
			Assert.Null(list.SelectedObject);
		}
	}
}
