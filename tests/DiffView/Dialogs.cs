using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.DiffView
{
	/// <summary>
	/// Tests that open file dialogs run alone: Mono's file dialogs fill a shared table of drives
	/// as they are made, which two made at once break.
	/// </summary>
	[Xunit.CollectionDefinition("Dialogs", DisableParallelization = true)]
	public class DialogsCollection { }

	/// <summary>
	/// Answers the modal windows an action opens, from a timer on the window's own thread, so the
	/// action runs as a click would and the test does not block.
	/// </summary>
	internal static class Dialogs
	{
		private static bool AnswerModal(Func<Form, bool> answer, Action action)
		{
			bool answered = false;
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += (sender, e) =>
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
					if (box == null) return;
					timer.Stop();
					answered = answer(box);
				};
				timer.Start();
				action();
			}
			return answered;
		}

		/// <summary>A message box answered with the given button.</summary>
		public static bool AnswerMessageBox(DialogResult result, Action action) =>
			AnswerModal(box => { box.DialogResult = result; return true; }, action);

		/// <summary>
		/// A file dialog (Mono's own window, whose owner is the FileDialog) given the path and
		/// confirmed, as typing the name and pressing its Open or Save button does; the dialog's
		/// file name as it opened is handed to seen.
		/// </summary>
		public static bool AnswerFileDialog(string path, Action action, Action<string> seen = null)
		{
			DesktopExists();
			return AnswerModal(box =>
			{
				var dialog = box.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box) as FileDialog;
				if (dialog == null) return false;
				seen?.Invoke(dialog.FileName);
				((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
				((Button)Field(dialog, "openSaveButton")).PerformClick();
				return true;
			}, action);
		}

		/// <summary>
		/// Answers the first file dialog the action opens as AnswerFileDialog does and cancels any
		/// further modal window; gives how many opened.
		/// </summary>
		public static int CountFileDialogs(string path, Action action)
		{
			int opened = 0;
			DesktopExists();
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += (sender, e) =>
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
					if (box == null) return;
					if (opened++ > 0)
					{
						box.DialogResult = DialogResult.Cancel;
						return;
					}
					var dialog = (FileDialog)box.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
					((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
					((Button)Field(dialog, "openSaveButton")).PerformClick();
				};
				timer.Start();
				action();
			}
			return opened;
		}

		/// <summary>Mono's file dialog opens on the desktop folder and refuses any name while that folder is missing.</summary>
		public static void DesktopExists() =>
			System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify));

		private static object Field(FileDialog dialog, string name) =>
			typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
	}
}
