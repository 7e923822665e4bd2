using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.MapTree;
using App.Navigation;
using SollaBex.Core.Metadata;
using Tests.MainWindow;
using TreeViewLeaves;
using TreeViewNodes;
using TreeViewNodes2;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.MapTree
{
	/// <summary>
	/// The map tree (EditableTreeView) as the main window holds it, filled from the project when the
	/// editor takes it (ShowProject's AttachTo): the maps "boost" (0x100, 4 by 3) and "timing"
	/// (0x400, 2 by 2) at the root, and the group "group" of "left" and "right".
	/// </summary>
	[Collection("Main window")]
	public class TreeTests
	{
		internal static Editor Open(byte[] dump = null, params Lifecycle.ComponentHost[] assists)
		{
			var editor = new Editor(dump ?? new byte[4096], new[] { Series("boost", 0x100, 4, 3), Series("timing", 0x400, 2, 2) },
				new[] { Series("left", 0x200, 2, 2), Series("right", 0x300, 2, 2) },
				new Lifecycle.ComponentHost[] { new App.Renaming.NameMapper(new App.Renaming.NameGenerator[0], new App.Comparison.PrefixNameComparer()) }.Concat(assists).ToArray());
			// ShowProject's last step: the editor takes the project, which fills the tree.
			Editor.UpToADockedPanel(() => editor.Presenter.AttachTo(editor.Presenter.Controlled));
			return editor;
		}

		/// <summary>A map of bytes as the program keeps one: its rows follow its address (a series of rows).</summary>
		internal static MapData Series(string name, int address, int columns, int rows)
		{
			MapData map = Map(name, address, columns, rows, Format(DataType.Byte));
			map.YAxis.Columns = columns;
			return map;
		}

		internal static EditableTreeView Tree(Editor editor) => (EditableTreeView)Editor.Get(editor.Window, "shadowState");

		internal static TreeNode Node(EditableTreeView tree, string text) =>
			Flatten(tree.Nodes).First(node => node.Text == text || node.Name == text);

		internal static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes) =>
			nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Flatten(node.Nodes)));

		internal static string Shape(TreeNodeCollection nodes) =>
			string.Join(" ", nodes.Cast<TreeNode>().Select(node => node.Name + (node.Nodes.Count > 0 ? "(" + Shape(node.Nodes) + ")" : "")));

		/// <summary>Runs a step whose message boxes are each answered with the given button; their captions are returned.</summary>
		internal static List<string> Answer(DialogResult result, Action step)
		{
			var asked = new List<string>();
			Start.StartTests.Run(() => { step(); return System.Threading.Tasks.Task.FromResult(true); }, box => { asked.Add(box.Text); box.DialogResult = result; });
			return asked;
		}

		internal static void Click(object owner, string item) => ((ToolStripItem)Editor.Get(owner, item)).PerformClick();

		internal static Items.NodeCollection Folder(Editor editor, string name) => editor.Presenter.Controlled.Project.Maps.FindOrCreateNode(name);

		[Fact]
		public void TheTreeListsTheProjectsMapsGroupsAndFolders()
		{
			using (Editor editor = Open())
			{
				EditableTreeView tree = Tree(editor);
				TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
				Assert.IsType<ContextTreeNode>(root);
				// The group node stands for its first map; its other maps are its leaves.
				Assert.Equal("boost group(right) timing", Shape(root.Nodes));
				Assert.IsType<MapTreeNode2>(Node(tree, "boost"));
				Assert.IsType<ProjectTreeNode>(Node(tree, "group"));
				Assert.IsType<MapLeafNode>(Node(tree, "right"));
				Assert.Same(tree.NodeFilter, Node(tree, "boost").ContextMenuStrip);

				// A folder made in the project is listed, with its map, when the tree is filled again.
				var model = editor.Presenter.Controlled.Project;
				model.Maps.AddNode(new Items.NodeCollection("folder", model.Document));
				model.Maps.Link(Record(model, "timing"), Folder(editor, "folder"));
				tree.BindModel(model.Maps);
				Assert.Equal("boost folder(timing) group(right)", Shape(tree.Nodes[0].Nodes));
				Assert.IsType<ContextTreeNode>(Node(tree, "folder"));
				Assert.Same(tree.Filter, Node(tree, "folder").ContextMenuStrip);
			}
		}

		/// <summary>Drops the node on the target as a drag from the tree does (OnDragDrop at the target's place on the screen).</summary>
		internal static void Drop(EditableTreeView tree, TreeNode dragged, TreeNode target)
		{
			Point at = tree.PointToScreen(new Point(target.Bounds.Left + 2, target.Bounds.Top + target.Bounds.Height / 2));
			var drop = new DragEventArgs(new DataObject(dragged), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move);
			Editor.Call(tree, "OnDragDrop", drop);
		}

		[Fact]
		public void AFolderIsAddedAndMapsMovedIntoItByTheMenuAndByDragAndDrop()
		{
			using (Editor editor = Open())
			{
				EditableTreeView tree = Tree(editor);
				var model = editor.Presenter.Controlled.Project;

				// The root's menu: New folder asks for the name (the name prompt), and the folder is made.
				tree.SelectedNode = tree.Nodes[0];
				Click(tree, "lastDropTarget");
				var prompt = (PasswordDialog.PasswordForm)Editor.Get(tree, "contextMenu2");
				Assert.True(prompt.Visible);
				((TextBox)Editor.Get(prompt, "passwordTextBox")).Text = "folder";
				((Button)Editor.Get(prompt, "okButton")).PerformClick();
				Assert.NotNull(Folder(editor, "folder"));
				Assert.Equal("boost folder group(right) timing", Shape(tree.Nodes[0].Nodes));

				// A map's menu: Move to folder shows the folder choice; the folder chosen takes the map.
				tree.SelectedNode = Node(tree, "boost");
				Click(tree, "iconList");
				var choice = (NodeSelection.NodeSelectionForm)Editor.Get(tree, "contextMenu");
				Assert.True(choice.Visible);
				var targets = (ComboBox)Editor.Get(choice, "targetComboBox");
				// The entries are the root (a hidden string) and each folder behind a hidden prefix
				// (S46640), which the code trims off as blanks; the folder's name is typed in.
				Assert.Equal(new object[] { "S46608", "S46640folder" }, targets.Items.Cast<object>());
				targets.SelectedIndex = 1;
				targets.Text = "folder";
				Assert.Equal(1, targets.SelectedIndex);
				((Button)Editor.Get(choice, "okButton")).PerformClick();
				Assert.False(choice.Visible);
				Assert.Equal("folder", Record(model, "boost").Parent.Name);
				Assert.Equal("folder(boost) group(right) timing", Shape(tree.Nodes[0].Nodes));

				// A map dragged onto the folder is moved into it.
				Drop(tree, Node(tree, "timing"), Node(tree, "folder"));
				Assert.Equal("folder", Record(model, "timing").Parent.Name);
				Assert.Equal("folder(boost timing) group(right)", Shape(tree.Nodes[0].Nodes));

				// The folder's menu: Rename asks for the name in the same prompt; the folder is
				// renamed and no other folder is made.
				tree.SelectedNode = Node(tree, "folder");
				Click(tree, "searchBuffer");
				prompt = (PasswordDialog.PasswordForm)Editor.Get(tree, "contextMenu2");
				((TextBox)Editor.Get(prompt, "passwordTextBox")).Text = "renamed";
				((Button)Editor.Get(prompt, "okButton")).PerformClick();
				Assert.Equal(new[] { "renamed" }, model.Maps.GetNonSystemNodes().Select(folder => folder.Name));
			}
		}

		/// <summary>
		/// Opens the map as a double click on its node does: the editor shows it and it becomes the
		/// selection; the question whether to load the original dump beside it is answered No.
		/// </summary>
		internal static void OpenMap(EditableTreeView tree, TreeNode node) =>
			Answer(DialogResult.No, () =>
				Editor.UpToADockedPanel(() => Editor.Call(tree, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0))));

		[Fact]
		public void AMapInTheLastPartOfTheDumpOpens()
		{
			byte[] dump = Enumerable.Range(0, 512).Select(index => (byte)(index * 7)).ToArray();
			using (var editor = new Editor(dump, new[] { Series("tail", 0x40, 4, 3) }, new MapData[0]))
			{
				EditableTreeView tree = Tree(editor);
				Editor.UpToADockedPanel(() => editor.Presenter.AttachTo(editor.Presenter.Controlled));
				OpenMap(tree, Node(tree, "tail"));
				Assert.Equal("tail", editor.Presenter.Controlled.GetSelection().Name);
				DataGridView table = ((MatrixEditor.MatrixGridPanel)Editor.Get(editor.Window, "tabStripModel")).Grid;
				Assert.Equal(new[] { dump[0x40], dump[0x41], dump[0x44] }.Select(value => value.ToString()), new[] { table[0, 0].Value, table[1, 0].Value, table[0, 1].Value });
			}
		}

		[Fact]
		public void AMapIsDuplicatedAndDeletedAfterConfirmation()
		{
			using (Editor editor = Open())
			{
				EditableTreeView tree = Tree(editor);
				var model = editor.Presenter.Controlled.Project;
				OpenMap(tree, Node(tree, "boost"));
				Assert.Equal("boost", editor.Presenter.Controlled.GetSelection().Name);

				// The root's menu: New map from the open one asks for the name and size; the copy is
				// added at the root, selected, at the open map's address.
				tree.SelectedNode = tree.Nodes[0];
				Click(tree, "dropHighlightNode");
				var sizes = (SettingsDialog.SettingsForm)Editor.Get(tree, "autoScrollEnabled");
				Assert.True(sizes.Visible);
				Assert.Equal(4m, ((NumericUpDown)Editor.Get(sizes, "colsBox")).Value);
				Assert.Equal(3m, ((NumericUpDown)Editor.Get(sizes, "rowsBox")).Value);
				((ComboBox)Editor.Get(sizes, "nameBox")).Text = "boost copy";
				((NumericUpDown)Editor.Get(sizes, "rowsBox")).Value = 2;
				((Button)Editor.Get(sizes, "okButton")).PerformClick();
				// The copy is in the project once.
				var copy = Record(model, "boost copy");
				Assert.Equal(0x100, copy.Address);
				Assert.Equal(2, copy.PendingPage.Size);
				Assert.Equal(0x100, Record(model, "boost").Address);
				Assert.Equal("boost copy", tree.SelectedNode.Text);
				Assert.Equal("boost boost copy group(right) timing", Shape(tree.Nodes[0].Nodes));

				// The map's menu: Delete asks first; No keeps the map, Yes takes it out of the project and the tree.
				Assert.Equal(new[] { "S45832" }, Answer(DialogResult.No, () => Click(tree, "cursorCache")));
				Assert.NotNull(Record(model, "boost copy"));
				Assert.Equal(new[] { "S45832" }, Answer(DialogResult.Yes, () => Click(tree, "cursorCache")));
				Assert.DoesNotContain(model.Maps.GetSourceFiles(), map => map.Name == "boost copy");
				Assert.Equal("boost group(right) timing", Shape(tree.Nodes[0].Nodes));
			}
		}

		[Fact]
		public void ThePropertiesDialogChangesTheMapAndRefusesAnAddressOutOfRange()
		{
			using (var editor = new Editor(new byte[4096], new[] { Series("boost", 0x100, 4, 3) }, new MapData[0], new App.Renaming.NameMapper(new App.Renaming.NameGenerator[0], new App.Comparison.PrefixNameComparer())))
			{
				EditableTreeView tree = Tree(editor);
				var model = editor.Presenter.Controlled.Project;
				Editor.UpToADockedPanel(() => editor.Presenter.AttachTo(editor.Presenter.Controlled));
				OpenMap(tree, Node(tree, "boost"));
				var seen = new List<string>();

				// The editor's Properties command shows the dialog on the open map; an address past
				// 24 bits typed in is not taken (the field holds its maximum), then one in range is.
				Start.StartTests.Run(() => { editor.Presenter.SaveAsCommand.RaiseAction(); return System.Threading.Tasks.Task.FromResult(true); }, form =>
				{
					var address = (NumericUpDown)Editor.Get(form, "borderColor");
					seen.Add(((ComboBox)Editor.Get(form, "statusLabelTarget")).Text + " " + address.Value + " " + ((RadioButton)Editor.Get(form, "deleteEnabled")).Checked);
					address.Text = "99999999";
					Editor.Call(address, "ValidateEditText");
					seen.Add((address.Value <= 0xFFFFFF).ToString());
					Assert.Throws<ArgumentOutOfRangeException>(() => address.Value = 0x1000000);
					address.Value = 0x180;
					((ComboBox)Editor.Get(form, "statusLabelTarget")).Text = "boost2";
					((NumericUpDown)Editor.Get(form, "selectionColor")).Value = 2;
					((NumericUpDown)Editor.Get(form, "pageBorderColor")).Value = 5;
					((RadioButton)Editor.Get(form, "pendingFlagSource")).Checked = true;
					// The factor, offset, minimum and maximum are shown through hidden formats (S26856...)
					// and rewritten through others as factor and offset change (S27046, S27060): typed in again.
					foreach (var (box, text) in new[] { ("hashText", "1"), ("ratioText", "0"), ("separatorText", "0"), ("summaryLabelSource", "0"), ("fontText", "65535") })
						((TextBox)Editor.Get(form, box)).Text = text;
					((Button)Editor.Get(form, "exportEnabled")).PerformClick();
				});

				Assert.Equal(new[] { "boost 256 True", "True" }, seen);
				// Name, sizes and data type (a word now, unsigned) reach the project's map; the editor shows the new address.
				var map = Record(model, "boost2");
				Assert.Equal(2, map.Page.Size);
				Assert.Equal(5, map.PendingPage.Size);
				Assert.Equal(CacheMode.DataTypeKind.WordHiLo, ((App.Graphing.Formatting.DataFormatAdapter)map.GetFormatCode()).Type);
				Assert.Equal(0x180, editor.Canvas.Controlled.Address);
				// The map's node is relabelled. (The dialog also puts the map back in its folder, here the
				// root, by the tree's move, which tells the root by a hidden name, S44230: the node
				// leaves the tree until it is filled again.)
				Assert.StartsWith("boost2S23138", editor.Canvas.GetSelectedTreeNode().Text);
			}
		}

		[Fact]
		public void TheQuickSearchFiltersAsYouTypeAndOpensTheChosenMap()
		{
			using (Editor editor = Open())
			{
				var hotkeys = (Dictionary<global::Docking.Hotkeys.KeyCombination, Action>)Editor.Get(editor.Window, "hotkeys");
				hotkeys[new global::Docking.Hotkeys.KeyCombination(Keys.Control, Keys.T)]();
				var search = ((Deferred.LazyValue<EntityMapping.EntityMappingPresenter>)Editor.Get(editor.Presenter, "documentSearchPresenter")).Value;
				var form = (App.Inventory.Ui.InventoryBrowserForm)Editor.Get(search, "_view");
				var list = (Platform.ObjectListView)Editor.Get(form, "itemListView");
				var box = (TextBox)Editor.Get(form, "searchTextBox");
				Func<string> shown = () => string.Join(" ", Enumerable.Range(0, list.GetItemCount()).Select(i => ((Content.ContentEntry)list.GetModelObject(i)).Name).OrderBy(t => t));
				// The form follows its list model through property names that are hidden (S6300 for
				// the shown flag, S6318 for the items), so it is handed the items here as that
				// binding does.
				var model = (Models.ContentListBase)Editor.Get(search, "_viewModel");
				Assert.True(model.IsShown);
				list.SetObjects(model.Items);
				form.Show();
				Assert.Equal("boost left right timing", shown());

				// Typing filters the list by its columns' text; the name column reads its property
				// under a hidden name (S6368), so here no row holds the typed text, and emptying the
				// box shows them all again.
				box.Text = "ti";
				Assert.Equal("", shown());
				// Return on the empty list opens nothing.
				var address = editor.Canvas.Controlled.Address;
				Editor.Call(form, "OnItemListViewKeyDown", list, new KeyEventArgs(Keys.Return));
				Assert.True(model.IsShown);
				Assert.Equal(address, editor.Canvas.Controlled.Address);
				box.Text = "";
				Assert.Equal("boost left right timing", shown());
				Assert.Equal("boost", ((Content.ContentEntry)list.GetModelObject(0)).Name);

				// Down enters the list, Return opens the map chosen: the editor starts ten values before it.
				Editor.Call(form, "OnSearchTextBoxKeyDown", box, new KeyEventArgs(Keys.Down));
				Editor.UpToADockedPanel(() => Editor.Call(form, "OnItemListViewKeyDown", list, new KeyEventArgs(Keys.Return)));
				Assert.False(model.IsShown);
				Assert.Equal(0x100 - 10, editor.Canvas.Controlled.Address);
			}
		}

		[Fact]
		public void ANewMapIsDefinedAtAnAddressOfThe2DView()
		{
			using (Editor editor = Open())
			{
				EditableTreeView tree = Tree(editor);
				var model = editor.Presenter.Controlled.Project;
				OpenMap(tree, Node(tree, "boost"));

				// The 2D view takes the open map's axis, format and address as the map views' bridge
				// gives them (ChartBridge.ApplyControlStates, which the docked 3D panel stops short of here).
				var boost = Record(model, "boost");
				editor.Ruler.AxisX = boost.Page;
				editor.Ruler.AxisY = boost.PendingPage;
				editor.Ruler.FormatAdapter = (App.Graphing.Formatting.DataFormatAdapter)boost.GetFormatCode();
				editor.Ruler.AddressOffset = boost.Address;
				// The 2D view's menu item (Ctrl+M) on a clicked cell: the maps' editor makes a map at
				// that cell's address and shows the map dialog for its name and size (the map is
				// then shown in the docked 3D panel, which Mono can't load).
				editor.Ruler.EditMode = false;
				Editor.Call(editor.Ruler, "OnMouseClick", MapViews.MapViewsTests.Mouse(MouseButtons.Left, MapViews.MapViewsTests.CellInRuler(editor.Ruler, 1, 1)));
				Editor.UpToADockedPanel(() => ((ToolStripItem)Editor.Get(editor.Ruler, "cursor")).PerformClick());
				var form = (SollaBexUi.TunerForm)Editor.Get(tree, "editorSession");
				Assert.True(form.Visible);
				((ComboBox)Editor.Get(form, "cmbName")).Text = "idle";
				((NumericUpDown)Editor.Get(form, "numCols")).Value = 3;
				((NumericUpDown)Editor.Get(form, "numRows")).Value = 2;
				((Button)Editor.Get(form, "btnOk")).PerformClick();

				Assert.False(form.Visible);
				var map = Record(model, "idle");
				Assert.Equal(0x105, map.Address);
				Assert.Equal(3, map.Page.Size);
				Assert.Equal(2, map.PendingPage.Size);
				Assert.Contains("idle", Flatten(tree.Nodes).Select(node => node.Name));
			}
		}

		internal static string Items(ToolStripItemCollection items) =>
			string.Join(" ", items.Cast<ToolStripItem>().Select(item => (item is ToolStripSeparator ? "|" : item.Text) + (item is ToolStripDropDownItem drop && drop.DropDownItems.Count > 0 ? "[" + Items(drop.DropDownItems) + "]" : "")));

		[Fact]
		public void TheMapMenuCommandsRunOnTheSelectedMap()
		{
			// The dump holds 1 to 12 in the cells of "boost"; the modified copy starts as its copy.
			byte[] dump = new byte[4096];
			for (int i = 0; i < 12; i++)
				dump[0x100 + i] = (byte)(i + 1);
			using (Editor editor = Open(dump))
			{
				EditableTreeView tree = Tree(editor);
				OpenMap(tree, Node(tree, "boost"));
				var p = editor.Presenter;
				var extensions = new MenuHotkeys.IExtension[] { new GroupMenu.ColoredGroupMenu(p, new PowerAnalysis.GroupAnalyzer(p, new DeviationMetrics.DeviationCalculator(p))), new SollaBex.MapMenus.MapMenu(p), new FolderMenus.FolderMenuBuilder(p), new RenameMenu.SimpleHotkeyPlugin(p), new SollaBex.Menus.ParameterMenu(p), new SollaBex.AssistMenu.AssistMenuProvider(p) };
				var menu = new ExtensionMenus.ExtensionMenu(extensions, p, editor.Ruler.GetHandler());
				// The window follows the session's reloads as ShowProject hooks it.
				editor.Session.Changed += (EventHandler<Payloads.ValueEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<Payloads.ValueEventArgs>), editor.Window, "RebindItem");
				Func<string, Addressing.MapEntity> entity = name => (Addressing.MapEntity)Record(editor.Presenter.Controlled.Project, name).GetInnerHandle();
				Func<string, ContextMenuStrip> show = name =>
				{
					// Shown on the map as the project holds it now (an undo reloads the project).
					menu.CloseMenu();
					menu.ShowMenu(entity(name), new Point(10, 10));
					return (ContextMenuStrip)Editor.Get(menu, "menu");
				};
				var strip = show("boost");
				// The extensions in their chain's order: the rename assist, the map menu's
				// binding modes, then the value commands and the format commands.
				Assert.Equal("Assist hotkey rename S38192[S38004 S38040 S38076] | S38526[S38242 S38350 S38310 S38270 S38378] S38714[Signed Add Decimal Place Remove Decimal Place]", Items(strip.Items));
				Func<string, string, ToolStripItem> item = (parent, text) =>
					((ToolStripDropDownItem)show("boost").Items.Cast<ToolStripItem>().First(i => i.Text == parent)).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
				Func<int, byte> target = address => editor.Presenter.Controlled.Project.GetActions().GetTarget()[address];
				Action undo = () => Editor.UpToADockedPanel(() => editor.Presenter.Undo.RaiseAction());
				var cells = Enumerable.Range(0x100, 12);

				// Values, each one undoable step: every value of the map set to the format's
				// maximum, to the map's own largest and smallest value, to the format's minimum,
				// and copied back from the source dump.
				Editor.UpToADockedPanel(() => item("S38526", "S38350").PerformClick());
				Assert.All(cells, address => Assert.Equal(255, target(address)));
				Assert.Equal(0, target(0x100 + 12));
				undo();
				Assert.Equal(1, target(0x100));
				Editor.UpToADockedPanel(() => item("S38526", "S38310").PerformClick());
				Assert.All(cells, address => Assert.Equal(12, target(address)));
				undo();
				Assert.Equal(2, target(0x101));
				Editor.UpToADockedPanel(() => item("S38526", "S38270").PerformClick());
				Assert.All(cells, address => Assert.Equal(1, target(address)));
				Editor.UpToADockedPanel(() => item("S38526", "S38242").PerformClick());
				Assert.All(cells, address => Assert.Equal(0, target(address)));
				Editor.UpToADockedPanel(() => item("S38526", "S38378").PerformClick());
				Assert.All(cells, address => Assert.Equal(address - 0xFF, target(address)));
				undo();
				Assert.Equal(0, target(0x10B));

				// Format: Signed turns the map's values signed, its range the format's; Add Decimal
				// Place fits the range to the dump's values, Remove Decimal Place widens it by half
				// their span on each side; each one undoable step.
				Editor.UpToADockedPanel(() => item("S38714", "Signed").PerformClick());
				Assert.True(((SollaBex.Core.Metadata.DataFormat)entity("boost").GetFormat()).Signed);
				Func<string> range = () => ((App.Maps.MapDataProvider)entity("boost")).Minimum + ".." + ((App.Maps.MapDataProvider)entity("boost")).Maximum;
				Assert.Equal("-127.5..128.5", range());
				Editor.UpToADockedPanel(() => item("S38714", "Add Decimal Place").PerformClick());
				Assert.Equal("1..12", range());
				Editor.UpToADockedPanel(() => item("S38714", "Remove Decimal Place").PerformClick());
				Assert.Equal("-4.5..17.5", range());
				undo();
				Assert.Equal("1..12", range());

				// Rename: the entry turns into a name box; Return renames the map, one undoable step.
				strip = show("boost");
				strip.Items[0].PerformClick();
				var box = (ToolStripComboBox)strip.Items[0];
				box.Text = "boost2";
				Editor.UpToADockedPanel(() => Editor.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return)));
				Assert.Equal("boost2", Record(editor.Presenter.Controlled.Project, "boost2").Name);
				undo();
				Assert.Equal("boost", entity("boost").Name);

				// Groups: the same-sized "timing" is offered the group "group" and joins it, taking
				// its name; one undoable step.
				var join = ((ToolStripDropDownItem)show("timing").Items.Cast<ToolStripItem>().First(i => i.Text == "S39022")).DropDownItems.Cast<ToolStripItem>().Single();
				Assert.Equal("group", join.Text);
				Editor.UpToADockedPanel(() => join.PerformClick());
				Assert.Equal("group", editor.Presenter.Controlled.Project.Maps.GetSourceFiles().Single(map => map.Address == 0x400).Name);
				undo();
				Assert.Equal("timing", editor.Presenter.Controlled.Project.Maps.GetSourceFiles().Single(map => map.Address == 0x400).Name);

				// Folders: once the project has a folder, the menu offers to move the map into it.
				Tree(editor).AddFolder("folder");
				Editor.UpToADockedPanel(() => item("S38984", "folder").PerformClick());
				Assert.Equal("folder", Record(editor.Presenter.Controlled.Project, "boost").Parent.Name);

				// Binding: the map becomes a group of bound maps.
				Editor.UpToADockedPanel(() => item("S38192", "S38004").PerformClick());
				Assert.IsType<Elements2.BoundItem>(entity("boost").Parent);
			}
		}

		[Fact]
		public void TheMapMenuTurnsAMapOfOneValueSigned()
		{
			// A map of one value (1 by 1) is kept as a single value, not as a table with a range.
			using (var editor = new Editor(new byte[4096], new[] { Series("one", 0x100, 1, 1) }, new MapData[0]))
			{
				Editor.UpToADockedPanel(() => editor.Presenter.AttachTo(editor.Presenter.Controlled));
				var p = editor.Presenter;
				var extensions = new MenuHotkeys.IExtension[] { new GroupMenu.ColoredGroupMenu(p, new PowerAnalysis.GroupAnalyzer(p, new DeviationMetrics.DeviationCalculator(p))), new SollaBex.MapMenus.MapMenu(p), new FolderMenus.FolderMenuBuilder(p), new RenameMenu.SimpleHotkeyPlugin(p), new SollaBex.Menus.ParameterMenu(p), new SollaBex.AssistMenu.AssistMenuProvider(p) };
				var menu = new ExtensionMenus.ExtensionMenu(extensions, p, editor.Ruler.GetHandler());
				// The map as the project's document holds it (its records hand out a table's copy).
				Func<Addressing.MapEntity> one = () => p.Controlled.Project.Document.OfType<Addressing.MapEntity>().Single();
				menu.ShowMenu(one(), new Point(10, 10));
				var format = (ToolStripDropDownItem)((ContextMenuStrip)Editor.Get(menu, "menu")).Items.Cast<ToolStripItem>().First(i => i.Text == "S38714");
				Editor.UpToADockedPanel(() => format.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Signed").PerformClick());
				Assert.True(((DataFormat)one().GetFormat()).Signed);
			}
		}

		[Fact]
		public void TheMapViewMenuCommandsRunOnTheSelectedMap()
		{
			// "boost" holds 1 to 12; the page after "timing" (0x404) is like it, the one after that is not.
			byte[] dump = new byte[4096];
			for (int i = 0; i < 12; i++)
				dump[0x100 + i] = (byte)(i + 1);
			dump[0x408] = 200;
			using (Editor editor = Open(dump, new Ranking.ItemRanker()))
			{
				OpenMap(Tree(editor), Node(Tree(editor), "boost"));
				editor.Session.Changed += (EventHandler<Payloads.ValueEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<Payloads.ValueEventArgs>), editor.Window, "RebindItem");
				// The menu ChartBridge.BindControl makes, shown on a map as the 2D view's highlight
				// list holds one (ChartBridge.BuildHighlightMaps): its record, its tree node, its name.
				var builder = (MapMenus.ContextMenuBuilder)Editor.Get(editor.Bridge, "contextMenuBuilder");
				Func<int, App.Graphing.Data.PageNavigator> map = address => editor.Presenter.Controlled.Project.Maps.GetSourceFiles().Single(m => m.Address == address);
				Func<int, ContextMenuStrip> show = address =>
				{
					builder.Close();
					builder.ShowAt(new Contexts.TreeNodeInfo { Kind = map(address), DisplayName = map(address).Name,
						Node = Flatten(Tree(editor).Nodes).OfType<MapTreeNode2>().FirstOrDefault(n => ((MapAccess.DialogHost)n).Map.Address == address) }, new Point(10, 10));
					return (ContextMenuStrip)Editor.Get(builder, "contextMenu");
				};
				Func<int, string, string, ToolStripItem> item = (address, parent, text) =>
					((ToolStripDropDownItem)show(address).Items.Cast<ToolStripItem>().First(i => i.Text == parent)).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
				Func<string> range = () => ((App.Maps.MapDataProvider)map(0x100).GetInnerHandle()).Minimum + ".." + ((App.Maps.MapDataProvider)map(0x100).GetInnerHandle()).Maximum;
				Action undo = () => Editor.UpToADockedPanel(() => editor.Presenter.Undo.RaiseAction());
				// The rename box, then: group, expand, format, values, grouping, tools.
				Assert.Equal("boost | S29626[S29668 S29704 S29740] S29024 S29118[S29138 S29154 S29186] S29936[S29958 S29978 S30018 | S30058] S30138[S30182 S30218 S30254] S29222[S29236]", Items(show(0x100).Items));

				// Format, each a change of the model with no undo step of its own: signed, with the
				// format's range; the range fitted to the values; then widened by half their span.
				Editor.UpToADockedPanel(() => item(0x100, "S29118", "S29138").PerformClick());
				Assert.True(((SollaBex.Core.Metadata.DataFormat)map(0x100).GetInnerHandle().GetFormat()).Signed);
				Assert.Equal("-127.5..128.5", range());
				Editor.UpToADockedPanel(() => item(0x100, "S29118", "S29154").PerformClick());
				Assert.Equal("1..12", range());
				Editor.UpToADockedPanel(() => item(0x100, "S29118", "S29186").PerformClick());
				Assert.Equal("-4.5..17.5", range());

				// Values: every value reset to 0, one undoable step; its undo goes back to the last
				// recorded step, before the format changes too.
				Func<int, byte> target = address => editor.Presenter.Controlled.Project.GetActions().GetTarget()[address];
				Editor.UpToADockedPanel(() => item(0x100, "S29936", "S29958").PerformClick());
				Assert.All(Enumerable.Range(0x100, 12), address => Assert.Equal(0, target(address)));
				undo();
				Assert.Equal(12, target(0x10B));
				Assert.Equal("0..255", range());

				// The rename box: Return renames the map and closes the menu, one undoable step.
				var box = (ToolStripComboBox)show(0x100).Items[0];
				box.Text = "boost2";
				Editor.UpToADockedPanel(() => Editor.Call(box, "OnKeyUp", new KeyEventArgs(Keys.Return)));
				Assert.Equal("boost2", map(0x100).Name);
				Assert.False(builder.IsOpen);
				undo();
				Assert.Equal("boost", map(0x100).Name);

				// Expand: the map is moved into the project's root folder, one undoable step (where
				// the tree puts its node depends on a hidden folder name).
				Editor.UpToADockedPanel(() => show(0x100).Items.Cast<ToolStripItem>().First(i => i.Text == "S29024").PerformClick());
				Assert.Equal("Root", map(0x100).GetInnerHandle().Parent.Name);
				undo();

				// Grouping: each map becomes a group of its own of the chosen kind.
				Editor.UpToADockedPanel(() => item(0x100, "S29626", "S29668").PerformClick());
				Assert.Equal(Actions.ItemKind.Info, ((DocumentModel.DocumentNode)map(0x100).ResolveDocument()).GetKind());
				Editor.UpToADockedPanel(() => item(0x400, "S30138", "S30254").PerformClick());
				Assert.Equal(Actions.ItemKind.Error, ((DocumentModel.DocumentNode)map(0x400).ResolveDocument()).GetKind());
				// Collect: the like pages after a grouped map join its group.
				Editor.UpToADockedPanel(() => item(0x400, "S29936", "S30058").PerformClick());
				Assert.Equal(2, ((DocumentModel.DocumentNode)map(0x400).ResolveDocument()).GetCount());
				// A grouped map's closing entry closes the menu.
				show(0x100).Items.Cast<ToolStripItem>().First(i => i.Text == "S30102").PerformClick();
				Assert.False(builder.IsOpen);
			}
		}
	}
}
