using System;
using System.Linq;
using System.Windows.Forms;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.MainWindow
{
	/// <summary>
	/// The editor presenter's commands (DocumentPresenter) in the main window, on a project with
	/// two maps of bytes.
	/// </summary>
	[Collection("Main window")]
	public class EditorTests
	{
		static byte[] NewDump()
		{
			var dump = new byte[4096];
			for (int i = 0; i < dump.Length; i++)
				dump[i] = (byte)(i % 200);
			return dump;
		}

		static Editor Open() => new Editor(NewDump(),
			Map("boost", 0x100, 4, 3, Format(DataType.Byte)),
			Map("timing", 0x400, 2, 2, Format(DataType.Byte)));

		[Fact]
		public void ZoomShowsADefaultPageOfTheFormatsFullRange()
		{
			using (Editor editor = Open())
			{
				editor.Presenter.ZoomCommand.RaiseAction();

				Assert.Equal(16, editor.Canvas.PageControl.Controlled.Size);
				Assert.Equal(30, editor.Canvas.PendingPageControl.Controlled.Size);
				Assert.Equal(255, editor.Canvas.GetUpperBound().Value);
				Assert.Equal(0, editor.Canvas.GetLowerBound().Value);
			}
		}
	}

	[CollectionDefinition("Main window", DisableParallelization = true)]
	public class MainWindowCollection
	{
	}
}
