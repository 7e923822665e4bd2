using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Actions;
using App.Comparison;
using App.Renaming;
using AssistHost;
using DependencyInjection;
using InputPrompts;
using Lifecycle;
using PasswordDialog;
using SelectionDialog;
using Xunit;

namespace Tests.MapTree
{
	/// <summary>
	/// The map tree's dialogs, shown without blocking and driven by their buttons: the group
	/// rename form, the name prompt, the value prompt and the new-map size dialog.
	/// </summary>
	public class MapDialogTests
	{
		/// <summary>
		/// A private field is looked up by name; if it is renamed, GetField gives null and the test
		/// fails with a NullReferenceException rather than an assertion.
		/// </summary>
		private static T Get<T>(object owner, string field) =>
			(T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		/// <summary>
		/// PerformClick raises Click only while the button can be selected, so each form must be
		/// shown before its buttons are clicked; a click on a hidden form raises no event.
		/// </summary>
		private static void Click(object owner, string field) => Get<Button>(owner, field).PerformClick();

		[Fact]
		public void TheRenameFormReportsTheNameAndKindChosen()
		{
			using (var form = new SelectionForm())
			{
				var chosen = new List<Tuple<string, ItemKind>>();
				form.ItemSelected += (name, kind) => chosen.Add(Tuple.Create(name, kind));

				// ApplySelection also shows the form, as the next assertion checks.
				form.ApplySelection("group", ItemKind.Warning);
				Assert.True(form.Visible);
				Get<TextBox>(form, "nameTextBox").Text = "renamed";
				Get<RadioButton>(form, "errorRadioButton").Checked = true;
				Click(form, "okButton");

				// Exactly one event, carrying the edited name and the newly checked kind, not the
				// values passed to ApplySelection.
				Assert.Equal(new[] { Tuple.Create("renamed", ItemKind.Error) }, chosen);
				Assert.False(form.Visible);
			}
		}

		[Fact]
		public void TheNamePromptHandsOnTheTypedName()
		{
			using (var form = new PasswordForm())
			{
				var names = new List<string>();
				form.Submitted += names.Add;

				form.SetPasswordText("folder");
				Get<TextBox>(form, "passwordTextBox").Text = "new folder";
				Click(form, "okButton");

				Assert.Equal(new[] { "new folder" }, names);
				Assert.False(form.Visible);
			}
		}

		[Fact]
		public void TheValuePromptAcceptsANumberAndKeepsAWrongEntryOpen()
		{
			using (var form = new ValueInputForm())
			{
				var values = new List<object>();
				form.DialogAccepted += values.Add;
				((App.Dialogs.IDialog)form).Show();

				// A text that does not parse as a number raises no event and leaves the form open
				// for another try.
				Get<TextBox>(form, "valueTextBox").Text = "x";
				Click(form, "okButton");
				Assert.Empty(values);
				Assert.True(form.Visible);

				// Formatted with the current culture, so the parse succeeds whatever the decimal
				// separator; the event carries the boxed double 12.5.
				Get<TextBox>(form, "valueTextBox").Text = 12.5.ToString();
				Click(form, "okButton");
				Assert.Equal(new object[] { 12.5 }, values);
				Assert.False(form.Visible);
			}
		}

		[Fact]
		public void TheNewMapDialogHandsOnTheNameAndSize()
		{
			var mapper = new NameMapper(new NameGenerator[0], new PrefixNameComparer());
			var assists = new AssistManager(new ServiceLocator<object>(null), new ComponentHost[] { mapper });
			// The mapper gets the project's map names before the form is built over the assist
			// manager.
			mapper.LoadNames(MapTreeProject.Open().Maps);
			using (var form = new SettingsDialog.SettingsForm(assists))
			{
				var sizes = new List<Tuple<string, int, int>>();
				form.GridSizeChanged += (name, cols, rows) => sizes.Add(Tuple.Create(name, cols, rows));

				form.SetTitle("curve");
				form.SetGridSize(8, 1);
				Assert.True(form.Visible);
				Click(form, "okButton");

				Assert.Equal(new[] { Tuple.Create("curve", 8, 1) }, sizes);
				Assert.False(form.Visible);
			}
		}
	}
}
