using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CarReports;
using Indexing;
using Localization3;
using Tests.DiffView;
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

		[Fact]
		public void AModifiedDumpIsMadeFromTheOriginalAndSavedUnderTheVehicleName()
		{
			var project = new OpenProject(Original, Original);
			var view = project.Model.GetProjectView();
			view.CarBrand = "Lada";
			view.CarModel = "Niva";
			view.SetCarChassis("21214");
			view.SetEngineName("VAZ-21214");
			view.SetEcuSoftwareNumber("M73-0042");
			CarReportController left = project.Storage.GetLeftAttachment(), right = project.Storage.GetRightAttachment();
			// The box the window shows the modified dump's path in.
			var path = new TextBoxControls.CustomTextBox();
			right.GetEditor().AddControl(path);
			string originalFile = TempFile("original"), modifiedFile = TempFile("modified");
			File.WriteAllBytes(originalFile, Original);

			// The original is opened into the left slot, the modified copy made from it, then saved.
			Assert.True(DiffView.Dialogs.AnswerFileDialog(originalFile, () => left.GetToolbarButton().RaiseAction()));
			project.Storage.GetEventSource().RaiseAction();
			string proposed = null;
			Assert.True(DiffView.Dialogs.AnswerFileDialog(modifiedFile, () => right.GetMenuButton().RaiseAction(), name => proposed = name));

			Assert.Equal(originalFile, project.Model.GetActions().GetSource().GetPath());
			Assert.NotSame(project.Model.GetActions().GetSource(), project.Model.GetActions().GetTarget());
			Assert.Same(project.Model.GetActions().GetTarget(), right.Controlled);
			Assert.Equal(Original, File.ReadAllBytes(modifiedFile));
			Assert.Equal(modifiedFile, path.Text);
			// The name proposed is the vehicle's data between the table's separators (hidden
			// strings, here their placeholders).
			Assert.Equal(StringTable.GetFormatName(23324) + "Lada" + StringTable.GetFormatName(23350) + "Niva" + StringTable.GetFormatName(23356) + "21214"
				+ StringTable.GetFormatName(23362) + "VAZ-21214" + StringTable.GetFormatName(23370) + "M73-0042" + StringTable.GetFormatName(23400), proposed);
			File.Delete(originalFile);
			File.Delete(modifiedFile);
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
