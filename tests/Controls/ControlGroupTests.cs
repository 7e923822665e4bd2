using System.Windows.Forms;
using ButtonControls;
using CheckBoxControls;
using Controls.Checkable;
using ControlGroups;
using Docking.Items;
using RepeatGradientButtons;
using Visibility;
using ClickableControls;
using Xunit;

namespace Tests.Controls
{
	public class ControlGroupTests
	{
		[Fact]
		public void ClickRaisesActionWithTheClickedControl()
		{
			var group = new Controls2.ControlGroup();
			var button = new CustomButton();
			var item = new CheckableMenuItem();
			var repeat = new GradientRepeatButton();
			group.AddControl(button);
			group.AddControl(item);
			group.AddControl(repeat);
			IClickable sender = null;
			int raised = 0;
			group.Action += clickable => { sender = clickable; raised++; };

			item.PerformClick();

			Assert.Equal(1, raised);
			Assert.Same(item, sender);
		}

		[Fact]
		public void EnablingTheGroupOrOneMemberReachesEveryControl()
		{
			var group = new Controls2.ControlGroup();
			// Four different control types are mixed here, so the group has to reach them all
			// through IClickable alone.
			IClickable[] members = { new CustomButton(), new CheckableMenuItem(), new GradientRepeatButton(), new CustomCheckBox() };
			foreach (var member in members)
				group.AddControl(member);

			group.SetAllEnabled(false);
			Assert.All(members, m => Assert.False(m.Enabled));

			// Enabling one member enables every member of the group, not only the one that was
			// set.
			members[1].Enabled = true;
			Assert.All(members, m => Assert.True(m.Enabled));
		}

		[Fact]
		public void CheckingOneMemberChecksTheOthersAndRaisesActionOnce()
		{
			var group = new CheckGroup();
			var box = new CustomCheckBox();
			var item = new CheckableMenuItem();
			var repeat = new GradientRepeatButton();
			ICheckable[] members = { box, item, repeat };
			foreach (var member in members)
				group.AddControl(member);
			ICheckable sender = null;
			int raised = 0;
			group.Action += checkable => { sender = checkable; raised++; };

			((ICheckable)item).Checked = true;

			// Checking one member checks all the rest, yet Action fires once, for the member that
			// was set directly.
			Assert.All(members, m => Assert.True(m.Checked));
			Assert.Equal(1, raised);
			Assert.Same(item, sender);

			group.SetAllChecked(false);
			Assert.All(members, m => Assert.False(m.Checked));
		}
	}
}
