using System.Drawing;
using System.Windows.Forms;
using App.Scrolling2;
using ScrollSync;
using Xunit;

namespace Tests.Controls
{
	/// <summary>
	/// The image scroll bar: a press on an arrow or on the track beside the thumb steps its value,
	/// and bars in one scroll group keep the same value.
	/// </summary>
	public class RangeScrollBarTests
	{
		private class Bar : RangeScrollBar
		{
			public void Press(int x)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
			}
		}

		[Fact]
		public void PressesStepTheValueAndTheOtherBarOfTheGroupFollows()
		{
			var first = new Bar { Size = new Size(216, 16) };
			var second = new Bar { Size = new Size(216, 16) };
			foreach (Bar bar in new[] { first, second })
			{
				bar.SetMaximum(100);
				bar.SetLargeChange(10);
			}
			var group = new ScrollSyncGroup();
			group.AddControl(first);
			group.AddControl(second);

			first.Press(210);
			Assert.Equal(1, first.Value);
			Assert.Equal(1, second.Value);

			// The track runs from 16 to 200 and the thumb, a tenth of it, starts near its left end.
			first.Press(150);
			Assert.Equal(11, first.Value);
			Assert.Equal(11, second.Value);

			second.Press(5);
			Assert.Equal(10, first.Value);

			// Large steps stop where the thumb reaches the track's end: Maximum less LargeChange.
			for (int i = 0; i < 12; i++)
				first.Press(195);
			Assert.Equal(90, first.Value);
			Assert.Equal(90, second.Value);
		}
	}
}
