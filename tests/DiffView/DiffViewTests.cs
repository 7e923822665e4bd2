using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Login;
using DumpDiffView;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.DiffView
{
	/// <summary>
	/// The diff view's controller over a project whose modified dump differs from the original at
	/// 0x20 (two bytes), 0x80 (one) and 0x100 (the values A1 B2 C3 D4).
	/// </summary>
	[Collection("Dialogs")]
	public class DiffViewTests
	{
		private static readonly byte[] Original = Enumerable.Range(0, 0x400).Select(index => (byte)(index % 97)).ToArray();

		private static byte[] Modified()
		{
			byte[] modified = (byte[])Original.Clone();
			modified[0x20] = 0xF0;
			modified[0x21] = 0xF1;
			modified[0x80] = 0xF2;
			new byte[] { 0xA1, 0xB2, 0xC3, 0xD4 }.CopyTo(modified, 0x100);
			return modified;
		}

		private static (OpenProject, DiffNodeController) Open()
		{
			var project = new OpenProject(Original, Modified(), Map("fuel", 0x80, 4, 1, Format(DataType.Byte)));
			return (project, project.Controller("fuel"));
		}

		private static long Press(DiffNodeController controller, Controls2.ControlGroup button)
		{
			button.RaiseAction();
			return controller.Address.Value;
		}

		[Fact]
		public void TheDifferencesAreSteppedThroughInBothDirections()
		{
			var (_, controller) = Open();
			controller.Address.Value = 0;

			Assert.Equal(0x20, Press(controller, controller.NextDiffButton));
			Assert.Equal(0x80, Press(controller, controller.NextDiffButton));
			Assert.Equal(0x100, Press(controller, controller.NextDiffButton));
			// Past the last difference the address stays.
			Assert.Equal(0x100, Press(controller, controller.NextDiffButton));
			Assert.Equal(0x80, Press(controller, controller.PreviousDiffButton));
			Assert.Equal(0x20, Press(controller, controller.PreviousDiffButton));
			Assert.Equal(0x20, Press(controller, controller.PreviousDiffButton));
			Assert.Equal(0x100, Press(controller, controller.LastDiffButton));
			Assert.Equal(0x20, Press(controller, controller.FirstDiffButton));
			// The view follows the address: the navigator starts there.
			Assert.Equal(0x20, controller.Controlled.Address);
		}

		private static void Find(DiffNodeController controller, string values, bool hexadecimal, bool fromCursor, bool backward)
		{
			LoginForm box = OpenProject.FindBox(controller);
			controller.FindButton.RaiseAction();
			OpenProject.Control<TextBox>(box, "input").Text = values;
			OpenProject.Control<RadioButton>(box, hexadecimal ? "hexadecimalKind" : "decimalKind").Checked = true;
			OpenProject.Control<RadioButton>(box, fromCursor ? "fromCursor" : "fromTop").Checked = true;
			(backward ? box.ConfirmButton : box.CancelButton).PerformClick();
		}

		[Fact]
		public void AValueSequenceIsFoundForwardAndBack()
		{
			var (_, controller) = Open();
			controller.Address.Value = 0x10;

			Find(controller, "A1 B2 C3", hexadecimal: true, fromCursor: false, backward: false);
			Assert.Equal(0x100, controller.Address.Value);

			controller.Address.Value = 0x200;
			Find(controller, "161 178", hexadecimal: false, fromCursor: true, backward: true);
			Assert.Equal(0x100, controller.Address.Value);

			// Forward from the hit itself finds no later one, and a sequence the dump lacks moves
			// nothing.
			Find(controller, "A1 B2", hexadecimal: true, fromCursor: true, backward: false);
			Assert.Equal(0x100, controller.Address.Value);
			Find(controller, "A1 C3", hexadecimal: true, fromCursor: false, backward: false);
			Assert.Equal(0x100, controller.Address.Value);

			// A box that doesn't parse finds nothing and moves nothing.
			Find(controller, "", hexadecimal: true, fromCursor: false, backward: false);
			Find(controller, "x", hexadecimal: false, fromCursor: true, backward: true);
			Assert.Equal(0x100, controller.Address.Value);
		}

		[Fact]
		public void TheSelectedBlockIsSavedWithExactlyItsBytes()
		{
			var (project, controller) = Open();
			controller.Address.Value = 0x40;
			string file = Path.Combine(Path.GetTempPath(), "block-" + Guid.NewGuid().ToString("N") + ".bin");

			bool answered = Dialogs.AnswerFileDialog(file, () => controller.SaveButton.RaiseAction());

			Assert.True(answered);
			// Pages of 16 and 30 byte elements from 0x40, read from the original dump.
			Assert.Equal(Original.Skip(0x40).Take(16 * 30).ToArray(), File.ReadAllBytes(file));
			File.Delete(file);
		}
	}
}
