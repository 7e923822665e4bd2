using System.Linq;
using System.Windows.Forms;
using TextInputDialogs;
using Xunit;

namespace Tests.Documents
{
	/// <summary>
	/// The save-version dialog (TextInputDialogs.InputDialog.ShowInputDialog), as the open project
	/// node asks it for a version's name and description and whether to export the version.
	/// </summary>
	[Collection("Projects in git")]
	public class SaveVersionDialogTests
	{
		static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

		[Fact]
		public void DialogGivesTheNameDescriptionAndExportChoiceTypedIn()
		{
			DialogResult result = DialogResult.None;
			string name = null, description = null, shownName = null;
			bool export = true;
			ServerProject.User = form =>
			{
				Assert.IsType<InputDialog>(form);
				shownName = Find(form, "inputTextBox").Text;
				Find(form, "inputTextBox").Text = "Stage 1";
				Find(form, "codeTextBox").Text = "more boost";
				((CheckBox)Find(form, "optionCheckBox")).Checked = false;
				((Button)Find(form, "okButton")).PerformClick();
			};
			ServerProject.Run(async () => result = InputDialog.ShowInputDialog(null, "Version 3", out name, out description, out export));

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal("Version 3", shownName);
			Assert.Equal("Stage 1", name);
			Assert.Equal("more boost", description);
			Assert.False(export);
		}

		/// <summary>The shared dialog shows its export box for the full dialog and not the simple one.</summary>
		[Fact]
		public void TheExportBoxIsOfferedOnlyByTheFullDialog()
		{
			var offered = new System.Collections.Generic.List<bool>();
			foreach (bool full in new[] { false, true, false })
			{
				ServerProject.User = form =>
				{
					offered.Add(Find(form, "optionCheckBox").Enabled);
					((Button)Find(form, "okButton")).PerformClick();
				};
				ServerProject.Run(async () =>
				{
					if (full)
						InputDialog.ShowInputDialog(null, "Version 3", out _, out _, out _);
					else
						InputDialog.ShowSimpleInputDialog(null, "Version 3", out _, out _);
				});
			}

			Assert.Equal(new[] { false, true, false }, offered);
		}
	}
}
