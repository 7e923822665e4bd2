using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Addressing;
using Content;
using Docking.Hotkeys;
using EntityMapping;
using Payloads;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.MainWindow
{
	/// <summary>
	/// The editor presenter's commands (DocumentPresenter) in the main window, on a project with
	/// two maps of bytes: "boost" at 0x100 (4 by 3) and "timing" at 0x400 (2 by 2).
	/// </summary>
	[Collection("Main window")]
	public class EditorTests
	{
		static byte[] NewDump()
		{
			var dump = new byte[4096];
			for (int i = 0; i < dump.Length; i++)
				dump[i] = (byte)(i % 200);
			return dump;
		}

		static Editor Open() => new Editor(NewDump(),
			Map("boost", 0x100, 4, 3, Format(DataType.Byte)),
			Map("timing", 0x400, 2, 2, Format(DataType.Byte)));

		static byte Target(Editor editor, int address) => editor.Presenter.Controlled.Project.GetActions().GetTarget()[address];

		/// <summary>Runs a step that opens modal windows (message boxes) on this thread, each handed to the user's part.</summary>
		static void WithDialogs(Action step, Action<Form> user) => Start.StartTests.Run(() => { step(); return System.Threading.Tasks.Task.FromResult(true); }, user);

		[Fact]
		public void ZoomShowsADefaultPageOfTheFormatsFullRange()
		{
			using (Editor editor = Open())
			{
				editor.Presenter.ZoomCommand.RaiseAction();

				Assert.Equal(16, editor.Canvas.PageControl.Controlled.Size);
				Assert.Equal(30, editor.Canvas.PendingPageControl.Controlled.Size);
				Assert.Equal(255, editor.Canvas.GetUpperBound().Value);
				Assert.Equal(0, editor.Canvas.GetLowerBound().Value);
			}
		}

		[Fact]
		public void TheStepButtonsMoveTheAddressByStepsOrPages()
		{
			using (Editor editor = Open())
			{
				var forward = (Button)Editor.Get(editor.Window, "footerHost");
				var back = (Button)Editor.Get(editor.Window, "gridState");
				var step = (SpinnerControls.NumericSpinner)Editor.Get(editor.Window, "docRegion");
				var byPage = (CheckBox)Editor.Get(editor.Window, "dockAnchor");
				var rows = (SpinnerControls.NumericSpinner)Editor.Get(editor.Window, "dragOverlay");
				step.Value = 2;

				forward.PerformClick();
				forward.PerformClick();
				Assert.Equal(4, editor.Canvas.Address.Value);
				back.PerformClick();
				Assert.Equal(2, editor.Canvas.Address.Value);
				// A step below the start is not taken.
				back.PerformClick();
				back.PerformClick();
				Assert.Equal(0, editor.Canvas.Address.Value);
				// By page: the step times the rows shown.
				rows.Value = 16;
				byPage.Checked = true;
				forward.PerformClick();
				Assert.Equal(2 * 16, editor.Canvas.Address.Value);
			}
		}

		[Fact]
		public void AnEditIsUndoneAndRedone()
		{
			using (Editor editor = Open())
			{
				// The window follows the session's reloads as ShowProject hooks it.
				editor.Session.Changed += (EventHandler<ValueEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ValueEventArgs>), editor.Window, "RebindItem");
				byte original = Target(editor, 0x101);
				editor.Session.ExecuteAction(() => editor.Presenter.Controlled.Project.GetActions().GetTarget()[0x101] = 99, "edit");
				Assert.Equal(99, Target(editor, 0x101));

				Editor.UpToADockedPanel(() => editor.Presenter.Undo.RaiseAction());
				Assert.Equal(original, Target(editor, 0x101));
				// At the start of the history there is nothing more to undo.
				editor.Presenter.Undo.RaiseAction();
				Assert.Equal(original, Target(editor, 0x101));

				Editor.UpToADockedPanel(() => editor.Presenter.Redo.RaiseAction());
				Assert.Equal(99, Target(editor, 0x101));
			}
		}

		/// <summary>
		/// In compare mode a map of one value opens the value dialog, whose limits are the map's;
		/// the value set there is written at the map's address.
		/// </summary>
		[Fact]
		public void AOneValueMapIsEditedInTheValueDialogWithinItsLimits()
		{
			byte[] dump = NewDump();
			dump[0x10] = 0xF4;
			dump[0x11] = 0x01;
			MapData idle = Map("idle", 0x10, 1, 1, Format(DataType.ShortHL));
			idle.Minimum = 300;
			idle.Maximum = 1000;
			using (var editor = new Editor(dump, idle))
			{
				var shown = new List<string>();
				WithDialogs(() => editor.Presenter.CanHandle(Record(editor.Node.Controlled, "idle")), box =>
				{
					if (box is ScrollDialogs.ScrollValueDialog)
					{
						var spinner = box.Controls.Find("S26250", true).Cast<NumericUpDown>().Single();
						shown.Add(spinner.Minimum + ".." + spinner.Maximum + " " + spinner.Value);
						spinner.Value = 600;
						box.DialogResult = DialogResult.Yes;
					}
					else
						box.DialogResult = DialogResult.No;
				});

				Assert.Equal(new[] { "300..1000 500" }, shown);
				Assert.Equal(new byte[] { 0x58, 0x02 }, new[] { Target(editor, 0x10), Target(editor, 0x11) });
			}
		}

		[Fact]
		public void CompareModeShowsTheModifiedDumpAfterAskingToLoadTheOriginal()
		{
			using (Editor editor = Open())
			{
				editor.Session.ExecuteAction(() => editor.Presenter.Controlled.Project.GetActions().GetTarget()[0x101] = 99, "edit");
				var compare = (global::Docking.Items.CheckableMenuItem)Editor.Get(editor.Window, "overlayState");
				var asked = new List<string>();

				// Checking the window's compare item: the compare view is shown, then the user is
				// asked whether to load the original into it; No keeps the edit.
				WithDialogs(() => compare.PerformClick(), box => { asked.Add(box.Text); box.DialogResult = DialogResult.No; });
				Assert.Equal(new[] { "S37426" }, asked);
				Assert.True(editor.Presenter.Controlled.GetVisible());
				Assert.True(editor.Presenter.ScrollState.IsChecked());
				Assert.Equal(99, Target(editor, 0x101));

				// Unchecking hides it again.
				compare.PerformClick();
				Assert.False(editor.Presenter.Controlled.GetVisible());
				Assert.False(editor.Presenter.ScrollState.IsChecked());
			}
		}

		[Fact]
		public void NavigationHotkeysStepThroughTheMapsByAddress()
		{
			using (Editor editor = Open())
			{
				var controller = editor.Ruler.GetHandler();
				var navigation = new Eventing.EventRelay(new DebugViewer.MemoryViewPresenter(controller, new Documents2.ProjectDocuments(editor.Presenter), editor.Menu, editor.Presenter));
				Editor.Call(editor.Window, "RegisterHotkeys", navigation);
				Func<string> current = () => controller.GetActiveItem()?.Name;
				Action<Keys> press = key => Editor.UpToADockedPanel(() =>
				{
					Message down = Message.Create(editor.Window.Handle, 0x0100, (IntPtr)(int)key, IntPtr.Zero);
					editor.Window.PreFilterMessage(ref down);
				});

				press(Keys.Home);
				Assert.Equal("boost", current());
				Assert.Equal(0x100 - 10, editor.Canvas.Controlled.Address);
				press(Keys.Next);
				Assert.Equal("timing", current());
				Assert.Equal(0x400 - 10, editor.Canvas.Controlled.Address);
				// Past the last map Page Down stays.
				press(Keys.Next);
				Assert.Equal("timing", current());
				press(Keys.Prior);
				Assert.Equal("boost", current());
				press(Keys.End);
				Assert.Equal("timing", current());
				// Alt+Enter (its key state can't be made here, so its registered action is run)
				// shows the current map's menu.
				var hotkeys = (Dictionary<KeyCombination, Action>)Editor.Get(editor.Window, "hotkeys");
				hotkeys[new KeyCombination(Keys.Alt, Keys.Return)]();
				Assert.Equal("timing", editor.Menu.Shown.Single().Name);
				// The Navigate menu's items run the same steps.
				Editor.UpToADockedPanel(() => ((ToolStripItem)Editor.Get(editor.Window, "firstTarget")).PerformClick());
				Assert.Equal("boost", current());
			}
		}
	}

	/// <summary>
	/// The slot commands of a group of bound maps (the slot panel's two buttons): the selected
	/// map's values copied to the group's other maps, and the group's maps set back to the
	/// original dump's values; each one undoable step, after a question.
	/// </summary>
	[Collection("Main window")]
	public class SlotTests
	{
		[Fact]
		public void TheSelectedMapIsCopiedToItsGroupAndTheGroupSetBack()
		{
			var dump = new byte[4096];
			for (int i = 0; i < dump.Length; i++)
				dump[i] = (byte)(i % 200);
			using (var editor = new Editor(dump, new MapData[0], new[] { MapTree.TreeTests.Series("left", 0x200, 2, 2), MapTree.TreeTests.Series("right", 0x300, 2, 2) }))
			{
				Func<int, byte> target = address => editor.Presenter.Controlled.Project.GetActions().GetTarget()[address];
				editor.Session.ExecuteAction(() => editor.Presenter.Controlled.Project.GetActions().GetTarget()[0x201] = 77, "edit");
				var rec = Record(editor.Presenter.Controlled.Project, "left");
				editor.Canvas.ApplyChange(rec, true);
				var slot = (Control)Editor.Get(editor.Window, "slotPanel");
				Assert.True(slot.Visible);
				var asked = new List<string>();
				Action<Form> yes = box => { asked.Add(box.Text); box.DialogResult = DialogResult.Yes; };

				WithDialogs(() => ((Button)Editor.Get(editor.Window, "recordState")).PerformClick(), yes);
				// The group is Absolute: the left map's change (77 - 113) is carried to the right one.
				Assert.Equal(dump[0x301] + 77 - dump[0x201], target(0x301));
				Assert.Equal(dump[0x300], target(0x300));

				WithDialogs(() => ((Button)Editor.Get(editor.Window, "entryState")).PerformClick(), yes);
				Assert.Equal(dump[0x201], target(0x201));
				Assert.Equal(dump[0x301], target(0x301));
				Assert.Equal(new[] { "S37070", "S37140" }, asked);

				// No leaves the group as it is.
				editor.Session.ExecuteAction(() => editor.Presenter.Controlled.Project.GetActions().GetTarget()[0x201] = 66, "edit");
				WithDialogs(() => ((Button)Editor.Get(editor.Window, "recordState")).PerformClick(), box => box.DialogResult = DialogResult.No);
				Assert.Equal(dump[0x301], target(0x301));
			}
		}

		static void WithDialogs(Action step, Action<Form> user) => Start.StartTests.Run(() => { step(); return System.Threading.Tasks.Task.FromResult(true); }, user);
	}

	[CollectionDefinition("Main window", DisableParallelization = true)]
	public class MainWindowCollection
	{
	}
}
