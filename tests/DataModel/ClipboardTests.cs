using System;
using System.Threading;
using System.Windows.Forms;
using App.Graphing.Bindings;
using App.Graphing.Matrices;
using App.Graphing.Projects;
using ClipboardTransfer;
using Localization3;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.DataModel
{
	public class ClipboardTests
	{
		private static void InStaThread(Action action)
		{
			Exception failure = null;
			var thread = new Thread(() =>
			{
				try { action(); }
				catch (Exception e) { failure = e; }
			});
			// The Windows Forms clipboard calls need a single-threaded apartment thread, and the
			// test's own thread may not be one.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			// An exception on the worker thread would not fail the test, so it is thrown again
			// here, with the original as the inner exception.
			if (failure != null) throw new Exception("in the clipboard thread", failure);
		}

		/// <summary>
		/// The copy puts its payload under one hidden format name and the paste asks for it under
		/// two others; with the hidden strings as placeholders these differ, so the payload is put
		/// back under the paste's names, as one real format name would hold it.
		/// </summary>
		private static void ShareThePayloadUnderThePastesFormatNames()
		{
			var payload = (ClipboardPayload)Clipboard.GetData(StringTable.GetFormatName(205316));
			var data = new DataObject();
			data.SetData(StringTable.GetFormatName(205346), payload);
			data.SetData(StringTable.GetFormatName(205376), payload);
			Clipboard.SetDataObject(data);
		}

		/// <summary>
		/// "from" holds 100,50,20,10, is edited to 110,40,25,10, and is pasted into "into", which
		/// holds 200,100,40,20. Position pastes the edited values. Difference adds the change:
		/// 200+(110−100)=210, 100+(40−50)=90. Remainder scales by the ratio: 200×110/100=220,
		/// 100×40/50=80.
		/// </summary>
		[Theory]
		[InlineData("position", new double[] { 110, 40, 25, 10 })]
		[InlineData("difference", new double[] { 210, 90, 45, 20 })]
		[InlineData("remainder", new double[] { 220, 80, 50, 20 })]
		public void AMapCopiedToTheClipboardIsPastedIntoAnotherInEachMode(string copy, double[] expected)
		{
			var dump = new byte[64];
			new byte[] { 100, 50, 20, 10 }.CopyTo(dump, 0x00);
			new byte[] { 200, 100, 40, 20 }.CopyTo(dump, 0x10);
			var presenter = new ProjectPresenter(Open(dump,
				Map("from", 0x00, 2, 2, Format(DataType.Byte)),
				Map("into", 0x10, 2, 2, Format(DataType.Byte))));
			presenter.View = new MapPresenter(presenter.Project, Record(presenter.Project, "from"));
			presenter.View.UpdateLocation(new MatrixWrapper(new double[,] { { 110, 40 }, { 25, 10 } }, 2, 2));

			InStaThread(() =>
			{
				if (copy == "position") presenter.ValidateState();
				if (copy == "difference") presenter.RefreshBindings();
				if (copy == "remainder") presenter.SyncBindings();
				ShareThePayloadUnderThePastesFormatNames();
				// The view switches to the target map before the paste, so the payload lands in
				// "into".
				presenter.View = new MapPresenter(presenter.Project, Record(presenter.Project, "into"));
				presenter.ApplyChanges();
			});

			var into = new MapPresenter(presenter.Project, Record(presenter.Project, "into"));
			Assert.Equal(new[,] { { expected[0], expected[1] }, { expected[2], expected[3] } }, TestProject.Values(into.GetCurrentLocation()));
		}
	}
}
