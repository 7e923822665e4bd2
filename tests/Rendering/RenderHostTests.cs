using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TextRenderer = DirectXText.TextRenderer;
using RenderJobs;
using SlimDX;
using Xunit;

namespace Tests.Rendering
{
	public class RenderHostTests
	{
		/// <summary>
		/// Logs each render and dispose so that their order can be checked.
		/// </summary>
		sealed class RecordingJob : IRenderable, IDisposable
		{
			readonly List<string> log;
			readonly string name;
			public Action OnRender;

			public RecordingJob(List<string> log, string name)
			{
				this.log = log;
				this.name = name;
			}

			public void Render()
			{
				log.Add("render " + name);
				OnRender?.Invoke();
			}

			public void Dispose() => log.Add("dispose " + name);
		}

		[Fact]
		public void FrameDrawsEachQueuedJobOnceAndLeavesLaterJobsForTheNextFrame()
		{
			using (var panel = new Panel { Size = new Size(200, 100) })
			{
				var host = new TextRenderer(panel);
				var log = new List<string>();
				var first = new RecordingJob(log, "a");
				var late = new RecordingJob(log, "c");
				// While the first job renders it queues another job in the middle of the frame.
				first.OnRender = () => host.EnqueueJob(late);
				host.EnqueueJob(first);
				host.EnqueueJob(new RecordingJob(log, "b"));

				host.RenderFrame();

				// Each job is disposed straight after its render, and the job queued during the
				// frame is not drawn in it.
				Assert.Equal(new[] { "render a", "dispose a", "render b", "dispose b" }, log);
				// The late job waits in the queue for the next frame.
				Assert.Single(host.RenderQueue);

				host.RenderFrame();

				// Entries 4 and 5 are the second frame's.
				Assert.Equal(new[] { "render c", "dispose c" }, log.GetRange(4, 2));
				Assert.Empty(host.RenderQueue);
			}
		}

		[Fact]
		public void FrameOfTheDumpViewsOverlaysRendersWithoutError()
		{
			using (var panel = new Panel { Size = new Size(400, 300) })
			{
				var host = new TextRenderer(panel);
				// A resize resets the device, which creates the text font.
				panel.Size = new Size(420, 320);
				Assert.NotNull(host.Font);

				// One frame with every kind of overlay the host can make; none may be left in the
				// queue.
				var plot = host.CreateTextureHandle();
				plot.AddVertex(new PointF(10f, 200f), new Color4(Color.Blue));
				plot.AppendVertex(new PointF(20f, 150f), new Color4(Color.Blue));
				plot.AppendVertex(new PointF(30f, 180f), new Color4(Color.Blue));
				host.CreateShaderProgram().AddLine(new PointF(0f, 0f), new PointF(400f, 0f), new Color4(Color.Gray));
				var marker = host.CreateBufferHandle();
				marker.Position = new PointF(20f, 150f);
				marker.Size = 4f;
				var selection = host.CreateEffectHandle();
				selection.TopLeft = new PointF(5f, 5f);
				selection.BottomRight = new PointF(50f, 60f);
				var cursor = host.CreateLineBuffer();
				cursor.SetTopLeft(new PointF(20f, 0f));
				cursor.SetBottomRight(new PointF(20f, 300f));
				var axisText = host.CreateSpriteHandle();
				axisText.Text = "S1";
				axisText.SetBounds(new Rectangle(1, 1, 150, 30));
				var mapLabel = host.CreateMeshHandle();
				mapLabel.Text = "S2";
				mapLabel.SetLocation(new PointF(40f, 40f));
				mapLabel.SetAnchor(new PointF(140f, 90f));
				mapLabel.SetSegmentCount(4);
				mapLabel.SetDirty(true);
				host.CreateLineHandle().Text = "S3";

				host.RenderFrame();

				Assert.Empty(host.RenderQueue);
			}
		}

		[Fact]
		public void HoverLabelSizesToItsIconAndTextAndTracksTheCursor()
		{
			using (var panel = new Panel { Size = new Size(400, 300) })
			using (var icon = new Bitmap(16, 12))
			{
				var host = new TextRenderer(panel);
				// The same resize as above, so the device and its font exist before the label is
				// measured.
				panel.Size = new Size(420, 320);
				var label = host.CreateModelHandle();
				label.SetTexture(host.CreateTextureFromBitmap(icon));
				label.SetPosition(new PointF(100f, 50f));
				label.Text = "S4";

				host.RenderFrame();

				SizeF size = label.GetSize();
				// The box is as tall as the icon plus its 2-pixel frame, and wider than icon and padding.
				Assert.Equal(14f, size.Height);
				Assert.True(size.Width > 18f + 10f);
				// One pixel inside the right edge, 13 below the top (the height is 14), counts as
				// hovered; one pixel past the right edge does not.
				label.UpdateHover(new Point(100 + (int)size.Width - 1, 50 + 13));
				Assert.True(label.IsHovered());
				label.UpdateHover(new Point(100 + (int)size.Width + 1, 50 + 13));
				Assert.False(label.IsHovered());
			}
		}

		[Fact]
		public void BitmapBecomesATextureWithItsPixelsInArgbOrder()
		{
			using (var panel = new Panel { Size = new Size(100, 100) })
			using (var bitmap = new Bitmap(5, 4))
			{
				var host = new TextRenderer(panel);
				// Pixel (3,2) with alpha 0x80, red 0x11, green 0x22, blue 0x33.
				bitmap.SetPixel(3, 2, Color.FromArgb(0x80, 0x11, 0x22, 0x33));

				var texture = host.CreateTextureFromBitmap(bitmap);

				Assert.Equal(5, texture.GetLevelDescription(0).Width);
				Assert.Equal(4, texture.GetLevelDescription(0).Height);
				DataRectangle data = texture.GetSurfaceLevel(0).LockRectangle(SlimDX.Direct3D9.LockFlags.None);
				var pixel = new byte[4];
				// Row 2 starts at 2 × Pitch, which can exceed the width times 4; with 4 bytes per
				// pixel, column 3 is 12 bytes in.
				data.Data.Seek(2 * data.Pitch + 3 * 4, SeekOrigin.Begin);
				data.Data.Read(pixel, 0, 4);
				// The 32-bit ARGB word lies in memory low byte first: blue, green, red, alpha.
				Assert.Equal(new byte[] { 0x33, 0x22, 0x11, 0x80 }, pixel);
			}
		}
	}
}
