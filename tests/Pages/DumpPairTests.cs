using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CarReports;
using Indexing;
using Localization3;
using Tests.DiffView;
using Tests.MainWindow;
using Tests.Options;
using Xunit;

namespace Tests.Pages
{
	/// <summary>
	/// The original and the modified dump of an open project (Attachments.AttachableBehavior with
	/// its two CarReports.CarReportController slots, left the original, right the modified), run
	/// through their buttons and dialogs as the user does.
	/// </summary>
	[Collection("Options")]
	public class DumpPairTests
	{
		private static readonly byte[] Original = Enumerable.Range(0, 0x100).Select(index => (byte)(255 - index)).ToArray();

		private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N") + ".bin");

		/// <summary>
		/// In the main window: a dump opened in the left slot becomes the project's original, which
		/// the 2D view compares with; the modified copy made from it is saved under the vehicle
		/// name. The window's status boxes show each slot's file.
		/// </summary>
		[Fact]
		public void AnOriginalOpenedInTheLeftSlotIsTheProjectsAndItsModifiedCopyIsSavedUnderTheVehicleName()
		{
			byte[] dump = Enumerable.Range(0, 0x1000).Select(index => (byte)index).ToArray();
			using (var editor = new Editor(dump, MapTree.TreeTests.Series("map", 0x40, 2, 1)))
			{
				// No ECU reading of the opened dump: it is a server task, and this window has no server.
				editor.Node.IsBusy = true;
				editor.Canvas.ApplyChange(DataModel.TestProject.Record(editor.Node.Controlled, "map"), true);
				var view = editor.Node.Controlled.GetProjectView();
				view.CarBrand = "Lada";
				view.CarModel = "Niva";
				view.SetCarChassis("21214");
				view.SetEngineName("VAZ-21214");
				view.SetEcuSoftwareNumber("M73-0042");
				CarReportController left = editor.Node.Storage.GetLeftAttachment(), right = editor.Node.Storage.GetRightAttachment();
				string originalFile = TempFile("original"), modifiedFile = TempFile("modified");
				byte[] opened = (byte[])dump.Clone();
				opened[0x40] = 7;
				File.WriteAllBytes(originalFile, opened);

				// The original is opened into the left slot, the modified copy made from it, then saved.
				Assert.True(DiffView.Dialogs.AnswerFileDialog(originalFile, () => left.GetToolbarButton().RaiseAction()));
				Assert.Equal(originalFile, editor.Node.Controlled.GetActions().GetSource().GetPath());
				Assert.Equal(originalFile, ((Control)Editor.Get(editor.Window, "sidebarState")).Text);
				// The map views compare with it: their presenter reads the map's original from it.
				Assert.Equal(7, ((App.Graphing.Bindings.MapPresenter)Editor.Get(editor.Bridge, "cacheKey")).GetLocation()[0, 0]);
				editor.Node.Storage.GetEventSource().RaiseAction();
				string proposed = null;
				Assert.True(DiffView.Dialogs.AnswerFileDialog(modifiedFile, () => right.GetMenuButton().RaiseAction(), name => proposed = name));

				Assert.NotSame(editor.Node.Controlled.GetActions().GetSource(), editor.Node.Controlled.GetActions().GetTarget());
				Assert.Same(editor.Node.Controlled.GetActions().GetTarget(), right.Controlled);
				Assert.Equal(opened, File.ReadAllBytes(modifiedFile));
				Assert.Equal(modifiedFile, ((Control)Editor.Get(editor.Window, "menuState")).Text);
				// The name proposed is the vehicle's data between the table's separators (hidden
				// strings, here their placeholders).
				Assert.Equal(StringTable.GetFormatName(23324) + "Lada" + StringTable.GetFormatName(23350) + "Niva" + StringTable.GetFormatName(23356) + "21214"
					+ StringTable.GetFormatName(23362) + "VAZ-21214" + StringTable.GetFormatName(23370) + "M73-0042" + StringTable.GetFormatName(23400), proposed);
				File.Delete(originalFile);
				File.Delete(modifiedFile);
			}
		}

		/// <summary>
		/// In the main window with a map open: View > Compare answered Yes to loading the original
		/// copies the project's dump into the right slot, which the views read and edit; the right
		/// slot's save writes the edited copy.
		/// </summary>
		[Fact]
		public void TheOriginalLoadedForComparisonIsEditedAndSavedFromTheRightSlot()
		{
			byte[] dump = Enumerable.Range(0, 0x1000).Select(index => (byte)(index % 200)).ToArray();
			using (var editor = new Editor(dump, MapTree.TreeTests.Series("map", 0x100, 4, 3)))
			{
				editor.Canvas.ApplyChange(DataModel.TestProject.Record(editor.Node.Controlled, "map"), true);
				var asked = new System.Collections.Generic.List<string>();
				Start.StartTests.Run(() => { ((ToolStripItem)Editor.Get(editor.Window, "overlayState")).PerformClick(); return System.Threading.Tasks.Task.FromResult(true); },
					box => { asked.Add(box.Text); box.DialogResult = DialogResult.Yes; });
				Assert.Equal(new[] { "S37426" }, asked);
				FileBuffers.BufferedFile copy = editor.Node.Storage.GetRightAttachment().Controlled;
				Assert.Same(editor.Node.Controlled.GetActions().GetTarget(), copy);
				Assert.Equal(dump, Enumerable.Range(0, copy.GetSize()).Select(index => copy[index]));
				var table = (MatrixEditor.MatrixGridPanel)Editor.Get(editor.Window, "tabStripModel");
				Assert.Equal(dump[0x101].ToString(), table.Grid[1, 0].Value);

				MapViews.EditCommandTests.SelectBlock(editor, new System.Drawing.Point(1, 0), new System.Drawing.Point(1, 0));
				MapViews.EditCommandTests.Command(editor, "flyoutState", "contentTarget", "50");
				string saved = TempFile("compared");
				Assert.True(DiffView.Dialogs.AnswerFileDialog(saved, () => editor.Node.Storage.GetRightAttachment().GetMenuButton().RaiseAction()));
				byte[] expected = (byte[])dump.Clone();
				expected[0x101] = 50;
				Assert.Equal(expected, File.ReadAllBytes(saved));
				File.Delete(saved);
			}
		}

		/// <summary>
		/// In the main window: the right slot holds the project's modified dump as opened, which its
		/// save writes; a place that can't be written shows the file-access error.
		/// </summary>
		[Fact]
		public void TheProjectsModifiedDumpIsSavedFromTheRightSlot()
		{
			byte[] dump = Enumerable.Range(0, 0x1000).Select(index => (byte)(index * 3)).ToArray();
			using (var editor = new Editor(dump, MapTree.TreeTests.Series("map", 0x100, 4, 3)))
			{
				CarReportController right = editor.Node.Storage.GetRightAttachment();
				string saved = TempFile("modified");
				Assert.True(DiffView.Dialogs.AnswerFileDialog(saved, () => right.GetMenuButton().RaiseAction()));
				Assert.Equal(dump, File.ReadAllBytes(saved));
				File.Delete(saved);

				right.GetSaveDialog().FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "modified.bin");
				Assert.True(DiffView.Dialogs.AnswerMessageBox(DialogResult.OK, () => typeof(CarReportController).GetMethod("OnSaveFileOk",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(right, new object[] { null, new System.ComponentModel.CancelEventArgs() })));
			}
		}

		[Fact]
		public void ReplacingTheOriginalAsksFirst()
		{
			new OptionsHome().Start();
			var viewer = OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.Viewer);
			var left = new CarReportController();
			var original = new FileBuffers.BufferedFile(Original);
			original.SetTag(StringTable.GetFormatName(23474));
			left.AttachTo(original);
			viewer.ShowOriginalMessage = true;

			// Answering No keeps the original and opens no file dialog.
			Assert.True(DiffView.Dialogs.AnswerMessageBox(DialogResult.No, () => left.GetToolbarButton().RaiseAction()));
			Assert.Same(original, left.Controlled);
			Assert.Null(left.GetOpenDialog());

			// With the warning turned off in the options the open dialog comes at once.
			viewer.ShowOriginalMessage = false;
			string file = TempFile("other");
			File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
			Assert.True(DiffView.Dialogs.AnswerFileDialog(file, () => left.GetToolbarButton().RaiseAction()));
			Assert.Equal(file, left.Controlled.GetPath());
			File.Delete(file);
		}
	}
}
