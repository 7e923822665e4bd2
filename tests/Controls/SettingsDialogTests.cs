using System;
using SettingsDialogs2;
using Xunit;

namespace Tests.Controls
{
	public class SettingsDialogTests
	{
		/// <summary>A popup confirmed before it has its host control stays closed: a second confirm fails the same way, and a dismiss does nothing.</summary>
		[Fact]
		public void AConfirmThatFailsItsChecksLeavesThePopupClosed()
		{
			using (var dialog = new SettingsDialog2())
			{
				int dismissed = 0;
				dialog.Dismissed += (sender, e) => dismissed++;
				Assert.Throws<ApplicationException>(() => dialog.Confirm());
				Assert.Throws<ApplicationException>(() => dialog.Confirm());
				dialog.Dismiss();
				Assert.Equal(0, dismissed);
			}
		}
	}
}
