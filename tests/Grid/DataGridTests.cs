using System.Collections.Generic;
using System.Windows.Forms;
using Bindings2;
using CellAddressing;
using CellEvents;
using DataGridBinding;
using Xunit;

namespace Tests.Grid
{
	[Collection("Grid forms")]
	public class DataGridTests
	{
		public class Item
		{
			public string Name { get; set; }
			public double Value { get; set; }
		}

		/// <summary>
		/// One column per property. Value gets a double editor and Name a string editor. With
		/// AllowNew off there is no new-item row, so the rows are one header row plus one per item.
		/// </summary>
		private static GridViews.GridView MakeGrid(List<Item> items)
		{
			var grid = new GridViews.GridView();
			foreach (string name in new[] { "Name", "Value" })
			{
				var cell = new ModelViewBinding();
				cell.Model.AddPage(new global::Grid.PropertyBinding.ColumnPropertyBinder());
				cell.SetController(new Hosts.TextEditor(name == "Value" ? typeof(double) : typeof(string)));
				grid.Columns.AddColumn(new GridPropertyDescriptor(grid, null, cell, name));
			}
			grid.DataSource = new DataViews.GridView(items) { AllowNew = false };
			return grid;
		}

		[Fact]
		public void EachItemShowsInARowBelowThePropertyHeaders()
		{
			var items = new List<Item> { new Item { Name = "a", Value = 1.5 }, new Item { Name = "b", Value = 2 } };
			var grid = MakeGrid(items);
			Assert.Equal(3, grid.Rows.Count);
			// Row 0 holds the property names, so the items start at row 1.
			Assert.Equal("Name", new CellReference(grid, new GridPosition(0, 0)).GetDisplayText());
			Assert.Equal("Value", new CellReference(grid, new GridPosition(0, 1)).GetDisplayText());
			Assert.Equal("b", new CellReference(grid, new GridPosition(2, 0)).GetDisplayText());
			Assert.Equal("1.5", new CellReference(grid, new GridPosition(1, 1)).GetDisplayText());
		}

		[Fact]
		public void EditingACellWritesTheItemsProperty()
		{
			var items = new List<Item> { new Item { Name = "a", Value = 1 }, new Item { Name = "b", Value = 2 } };
			var grid = MakeGrid(items);
			using (var form = new Form())
			{
				form.Controls.Add(grid);
				form.Show();
				var position = new GridPosition(2, 1);
				grid.Selection.Focus(position, true);
				var cell = new CellReference(grid, position);
				cell.TryCommit();
				((Hosts.TextEditor)cell.Element.GetController()).EditorHost().Text = "4.5";
				Assert.True(cell.Select(false));
				Assert.Equal(4.5, items[1].Value);
				Assert.Equal(1, items[0].Value);
				// EditIndex counts items, not grid rows: grid row 2 is item 1 because the header
				// takes row 0.
				Assert.Equal(1, grid.DataSource.EditIndex);
			}
		}

		[Fact]
		public void TheNewRowEntryAddsAnItemWhenEdited()
		{
			var items = new List<Item> { new Item { Name = "a", Value = 1 } };
			var grid = MakeGrid(items);
			grid.DataSource.AllowNew = true;
			// ResetLayout rebuilds the rows after AllowNew changes. One item, the header and the
			// new-item entry give three rows.
			grid.ResetLayout();
			Assert.Equal(3, grid.Rows.Count);
			using (var form = new Form())
			{
				form.Controls.Add(grid);
				form.Show();
				var position = new GridPosition(2, 0);
				grid.Selection.Focus(position, true);
				var cell = new CellReference(grid, position);
				cell.TryCommit();
				((Hosts.TextEditor)cell.Element.GetController()).EditorHost().Text = "new";
				Assert.True(cell.Select(false));
				Assert.Equal(2, items.Count);
				Assert.Equal("new", items[1].Name);
				// After the entry is committed, the list has two items and a fresh new-item entry
				// appears below them, so there are four rows.
				Assert.Equal(4, grid.Rows.Count);
			}
		}
	}
}
