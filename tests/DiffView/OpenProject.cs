using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using App.Delegates;
using App.Graphing.Data;
using App.Graphing.ProjectModels;
using App.Graphing.Projects;
using App.Login;
using App.Scrolling;
using Attachments;
using CheckBoxControls;
using ControlGroups;
using Controls.Checkable;
using DocumentViewer;
using DumpDiffView;
using ScrollSync;
using SollaBex.Core.Metadata;
using SollaBex.Mod.Installer;
using SpinnerControls;
using ClickableControls;
using static Tests.DataModel.TestProject;

namespace Tests.DiffView
{
	/// <summary>
	/// A project opened as the editor sees it: its document (DocumentModel2), the open project
	/// node (MapDocumentNode) with its dump pair (AttachableBehavior) as the node's AttachTo makes
	/// it, and the editor presenter holding the node as its model. The presenter's main window is
	/// left out: the presenter is given only the parts the diff view reads.
	/// </summary>
	internal sealed class OpenProject
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public readonly DocumentModel2 Model;
		public readonly MapDocumentNode Node = new MapDocumentNode();
		public readonly DocumentPresenter Presenter = (DocumentPresenter)FormatterServices.GetUninitializedObject(typeof(DocumentPresenter));
		public AttachableBehavior Storage => Node.Storage;

		public OpenProject(byte[] original, byte[] modified, params MapData[] maps)
		{
			var opened = new ProjectPresenter(Open(original, maps));
			Model = opened.Project;
			// The modified dump is the project's diff image, written byte by byte.
			for (int address = 0; address < modified.Length; address++)
				if (modified[address] != original[address])
					Model.GetActions().GetTarget()[address] = modified[address];
			// The node makes its dump pair (its two slots pass the dumps opened or saved in them
			// on to the project), its ECU session and its maps' editor.
			Node.AttachTo(Model);
			// No document reading while the tests change the dumps (MapDocumentNode.LoadDocumentAsync).
			Node.IsBusy = true;
			Node.Parent = Presenter;
			Set(Presenter, "model", Node);
			Set(Presenter, "controlled", opened);
		}

		public static void Set(object owner, string name, object value)
		{
			PropertyInfo property = owner.GetType().GetProperty(name, Members);
			if (property != null)
				property.GetSetMethod(true).Invoke(owner, new[] { value });
			else
				owner.GetType().GetField(name, Members).SetValue(owner, value);
		}

		private static T Handler<T>(object target, string method) where T : class =>
			(T)(object)Delegate.CreateDelegate(typeof(T), target, method);

		/// <summary>
		/// The diff view's controller on a map of the project, made and wired as its constructor
		/// does, less the difference list it hooks there (ObjectListForm, a docking panel that
		/// Mono can't load); the alignment check box and the address box are the ones the window
		/// would add.
		/// </summary>
		public DiffNodeController Controller(string map)
		{
			var controller = (DiffNodeController)FormatterServices.GetUninitializedObject(typeof(DiffNodeController));
			Set(controller, "ScaleScroll", new ScrollSyncGroup());
			controller.ScaleScroll.Action += Handler<SenderEventHandler<IScrollBar>>(controller, "OnScaleScrolled");
			Set(controller, "OffsetScroll", new ScrollSyncGroup());
			controller.OffsetScroll.Action += Handler<SenderEventHandler<IScrollBar>>(controller, "OnOffsetScrolled");
			Set(controller, "Checks", new CheckGroup());
			controller.Checks.Action += Handler<SenderEventHandler<ICheckable>>(controller, "OnCheckChanged");
			foreach (var (button, handler) in new[] { ("AutoScaleButton", "AutoScale"), ("SettingsButton", "ShowSettings"), ("FirstDiffButton", "GoToFirstDifference"),
				("LastDiffButton", "GoToLastDifference"), ("NextDiffButton", "GoToNextDifference"), ("PreviousDiffButton", "GoToPreviousDifference"),
				("FindButton", "ShowFindForm"), ("SaveButton", "SaveSelection") })
			{
				var group = new Controls2.ControlGroup();
				group.Action += Handler<SenderEventHandler<IClickable>>(controller, handler);
				Set(controller, button, group);
			}
			var find = new LoginForm();
			find.ConfirmButton.Click += Handler<EventHandler>(controller, "FindPrevious");
			find.CancelButton.Click += Handler<EventHandler>(controller, "FindNext");
			Set(controller, "findForm", find);

			// As the presenter takes its canvas (DocumentPresenter.Canvas).
			controller.Parent = Presenter;
			controller.AttachTo(Record(Model, map));
			controller.Checks.AddControl(new CustomCheckBox());
			controller.Address.AddControl(new NumericSpinner());
			controller.RecalculateSize();
			return controller;
		}

		public static LoginForm FindBox(DiffNodeController controller) =>
			(LoginForm)typeof(DiffNodeController).GetField("findForm", Members).GetValue(controller);

		public static T Control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];
	}
}
