using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CheckedListViewControls;
using Columns;
using Xunit;

namespace Tests.ListView
{
	public class TreeListTests
	{
		public class Node
		{
			public string Name { get; set; }
			public List<Node> Children { get; } = new List<Node>();
			public Node(string name, params Node[] children) { Name = name; Children.AddRange(children); }
			public override string ToString() => Name;
		}

		private static readonly Node Valve = new Node("valve");
		private static readonly Node Spring = new Node("spring");
		private static readonly Node Head = new Node("head", Valve, Spring);
		private static readonly Node Engine = new Node("engine", Head, new Node("block"));
		private static readonly Node Wheel = new Node("wheel");

		private static CheckedListView MakeTree()
		{
			var tree = new CheckedListView();
			var name = new ListColumn { Text = "Name", AspectName = "Name" };
			tree.AllColumns.Add(name);
			tree.Columns.Add(name);
			// A node can open only when it has children, and those children are the rows shown
			// under it.
			tree.HeaderFormat = model => ((Node)model).Children.Count > 0;
			tree.CellFormat = model => ((Node)model).Children;
			var form = new Form();
			form.Controls.Add(tree);
			Assert.NotEqual(System.IntPtr.Zero, tree.Handle);
			// Roots are set only after the handle exists.
			tree.Roots = new[] { Engine, Wheel };
			return tree;
		}

		private static List<string> Rows(CheckedListView tree)
		{
			return Enumerable.Range(0, tree.GetItemCount()).Select(i => ((Node)tree.GetModelObject(i)).Name).ToList();
		}

		[Fact]
		public void ExpandingABranchShowsItsChildrenBelowItIndented()
		{
			var tree = MakeTree();
			Assert.Equal(new[] { "engine", "wheel" }, Rows(tree));

			// Engine's two children appear directly below it, ahead of the next root.
			tree.RemoveRow(Engine);
			Assert.Equal(new[] { "engine", "head", "block", "wheel" }, Rows(tree));
			Assert.Equal(4, tree.VirtualListSize);
			Assert.Equal("head", tree.Items[1].Text);
			// Indents count from 1 at the roots, so a first-level child has 2.
			Assert.Equal(2, tree.Items[1].IndentCount);
			Assert.Equal(1, tree.Items[0].IndentCount);

			tree.RemoveRow(Head);
			Assert.Equal(new[] { "engine", "head", "valve", "spring", "block", "wheel" }, Rows(tree));
			// engine is 0, head 1, valve 2.
			Assert.Equal(2, tree.IndexOf(Valve));

			// Closing the top branch hides the open one below it too, and opening it again brings
			// both levels back.
			tree.RemoveObject(Engine);
			Assert.Equal(new[] { "engine", "wheel" }, Rows(tree));
			tree.RemoveRow(Engine);
			Assert.Equal(new[] { "engine", "head", "valve", "spring", "block", "wheel" }, Rows(tree));
		}

		[Fact]
		public void ArrowKeysOpenAndCloseTheFocusedRow()
		{
			var tree = MakeTree();
			tree.SelectObject(Engine, true);

			// Right on a closed row opens it without moving the selection.
			CheckedListView.CallOnKeyDown(tree, new KeyEventArgs(Keys.Right));
			Assert.Equal(new[] { "engine", "head", "block", "wheel" }, Rows(tree));

			// Right on an open row selects its first child.
			CheckedListView.CallOnKeyDown(tree, new KeyEventArgs(Keys.Right));
			Assert.Same(Head, tree.SelectedObject);

			// Left on a child moves to its parent and closes nothing.
			CheckedListView.CallOnKeyDown(tree, new KeyEventArgs(Keys.Left));
			Assert.Same(Engine, tree.SelectedObject);
			Assert.Equal(new[] { "engine", "head", "block", "wheel" }, Rows(tree));

			tree.SelectObject(Engine, true);
			// Left on an open row closes it.
			CheckedListView.CallOnKeyDown(tree, new KeyEventArgs(Keys.Left));
			Assert.Equal(new[] { "engine", "wheel" }, Rows(tree));
		}

		private class ClickableTree : CheckedListView
		{
			/// <summary>
			/// OnMouseDown is protected, which is why the test needs this subclass.
			/// </summary>
			public void Click(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		[Fact]
		public void AClickOnTheExpandGlyphOpensTheRowAndAClickOnTheTextDoesNot()
		{
			var tree = new ClickableTree { Size = new System.Drawing.Size(300, 200) };
			var name = new ListColumn { Text = "Name", AspectName = "Name", Width = 200 };
			tree.AllColumns.Add(name);
			tree.Columns.Add(name);
			tree.HeaderFormat = model => ((Node)model).Children.Count > 0;
			tree.CellFormat = model => ((Node)model).Children;
			var form = new Form();
			form.Controls.Add(tree);
			Assert.NotEqual(System.IntPtr.Zero, tree.Handle);
			tree.Roots = new[] { Engine, Wheel };
			var row = tree.Items[0].Bounds;
			int y = row.Y + row.Height / 2;

			// At 120 px the click lands in the 200 px wide column's text, past the glyph, so
			// nothing opens. At 8 px it lands on the glyph.
			tree.Click(row.X + 120, y);
			Assert.Equal(new[] { "engine", "wheel" }, Rows(tree));

			tree.Click(row.X + 8, y);
			Assert.Equal(new[] { "engine", "head", "block", "wheel" }, Rows(tree));

			tree.Click(row.X + 8, y);
			Assert.Equal(new[] { "engine", "wheel" }, Rows(tree));
		}

		[Fact]
		public void LeavesDoNotOpen()
		{
			var tree = MakeTree();
			tree.RemoveRow(Wheel);
			// Wheel has no children, so the rows stay as they were.
			Assert.Equal(new[] { "engine", "wheel" }, Rows(tree));
		}
	}
}
