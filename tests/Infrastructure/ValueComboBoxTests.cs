using System;
using System.Linq;
using System.Windows.Forms;
using Controls.Boolean;
using Controls.EnumSelection;
using Xunit;

namespace Tests.Infrastructure
{
	public class ValueComboBoxTests
	{
		private enum Gear
		{
			Park,
			Reverse,
			Neutral,
			Drive
		}

		/// <summary>
		/// The check runs while the form is shown. Disposing the form also disposes the box, so the
		/// returned box is no longer usable.
		/// </summary>
		private static T OnForm<T>(T box, Action<T> check) where T : ComboBox
		{
			using (var form = new Form())
			{
				form.Controls.Add(box);
				form.Show();
				check(box);
			}
			return box;
		}

		[Fact]
		public void EnumComboBoxListsTheValuesAndReturnsTheChosenOne()
		{
			OnForm(new EnumComboBox(typeof(Gear)), box =>
			{
				Assert.Equal(new[] { "Park", "Reverse", "Neutral", "Drive" }, box.Items.Cast<object>().Select(box.GetItemText));
				box.SelectedIndex = 2;
				// SelectedValue is the enum value itself, not its name or index.
				Assert.Equal(Gear.Neutral, box.SelectedValue);
				box.SelectedValue = Gear.Drive;
				Assert.Equal("Drive", box.Text);
			});
		}

		[Fact]
		public void BooleanComboBoxReturnsABool()
		{
			OnForm(new BooleanComboBox(), box =>
			{
				Assert.Equal(new[] { "False", "True" }, box.Items.Cast<object>().Select(box.GetItemText));
				box.SelectedIndex = 1;
				// The value is a boxed bool, not the text "True".
				Assert.Equal(true, box.SelectedValue);
			});
		}
	}
}
