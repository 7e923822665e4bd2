/*
 * Presents a document model through a MapPresenter and moves view locations to and from the
 * clipboard. The constructor runs the diagnostics bootstrapper, then builds the model, a page
 * navigator and a view over both, so View shares the same model and navigator instances. Each of
 * the four public actions first needs the model's action link to have a source and a target and
 * the view to have both a location and a current location, and silently returns otherwise. Three
 * actions copy a matrix value (the current location, or its difference or remainder against the
 * location) to the clipboard tagged with a ChunkKind. The fourth pastes a value and writes it back
 * as the view's location.
 */
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using ClipboardOperations;
using Contexts2;
using Documents;
using PasteModes;
namespace App.Graphing.Projects
{
	public class ProjectPresenter
	{
		private DocumentModel2 project;
		private PageNavigator selection;
		private bool busy;
		private bool loaded;
		private bool dirty;
		private bool visible;
		private MapPresenter view;
		public DocumentModel2 Project
		{
			get { return project; }
			set { project = value; }
		}
		public PageNavigator GetSelection()
		{
			return selection;
		}
		public void SetSelection(PageNavigator a)
		{
			selection = a;
		}
		public bool GetBusy()
		{
			return busy;
		}
		public void SetBusy(bool a)
		{
			busy = a;
		}
		public bool GetLoaded()
		{
			return loaded;
		}
		public void SetLoaded(bool a)
		{
			loaded = a;
		}
		public bool GetDirty()
		{
			return dirty;
		}
		public void SetDirty(bool a)
		{
			dirty = a;
		}
		public bool GetVisible()
		{
			return visible;
		}
		public void SetVisible(bool a)
		{
			visible = a;
		}
		public MapPresenter View
		{
			get { return view; }
			set { view = value; }
		}
		/// <summary>
		/// The static helpers only cast their object arguments and forward the call, so an argument
		/// of the wrong type throws InvalidCastException.
		/// </summary>
		internal static object GetProjectHandle(object a)
		{
			return ((DocumentModel2)a).GetActions();
		}
		internal static object GetPrimary(object a)
		{
			return ((ObjectLink)a).GetSource();
		}
		internal static object GetSecondary(object a)
		{
			return ((ObjectLink)a).GetTarget();
		}
		internal static object GetViewHandle(object a)
		{
			return ((MapPresenter)a).GetLocation();
		}
		internal static object GetViewAlternate(object a)
		{
			return ((MapPresenter)a).GetCurrentLocation();
		}
		/// <summary>
		/// Relies on MatrixWrapper's subtraction operator; callers pass the current location first
		/// and the location second.
		/// </summary>
		internal static object Subtract(object a, object b)
		{
			return (MatrixWrapper)a - (MatrixWrapper)b;
		}
		internal static void ApplyMode(object a, ChunkKind b)
		{
			ClipboardHelper.CopyToClipboard(a, b);
		}
		internal static object Modulo(object a, object b)
		{
			return (MatrixWrapper)a % (MatrixWrapper)b;
		}
		internal static object ResolveHandle(object a)
		{
			return ClipboardHelper.PasteFromClipboard(a);
		}
		internal static void UpdateViewItem(object a, object b)
		{
			((MapPresenter)a).UpdateLocation((MatrixWrapper)b);
		}
		internal static void ResetSession()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		public ProjectPresenter(EntityCollection a)
		{
			ResetSession();
			// Project and selection must be set before View is built, because MapPresenter
			// receives both in its constructor.
			Project = new DocumentModel2(a);
			SetSelection(new PageNavigator());
			View = new MapPresenter(Project, GetSelection());
		}
		public void ValidateState()
		{
			// Both guards run before any clipboard access, so nothing is copied while the action
			// link lacks either end or the view lacks either location.
			if (GetPrimary(GetProjectHandle(Project)) == null || GetSecondary(GetProjectHandle(Project)) == null) {
				return;
			}
			if (GetViewHandle(View) == null || GetViewAlternate(View) == null) {
				return;
			}
			ApplyMode(GetViewAlternate(View), ChunkKind.Position);
		}
		public void RefreshBindings()
		{
			if (GetPrimary(GetProjectHandle(Project)) == null || GetSecondary(GetProjectHandle(Project)) == null) {
				return;
			}
			if (GetViewHandle(View) == null || GetViewAlternate(View) == null) {
				return;
			}
			// The copied value is current location minus location, in that order.
			MatrixWrapper value = (MatrixWrapper)Subtract(GetViewAlternate(View), GetViewHandle(View));
			ApplyMode(value, ChunkKind.Difference);
		}
		public void SyncBindings()
		{
			if (GetPrimary(GetProjectHandle(Project)) == null || GetSecondary(GetProjectHandle(Project)) == null) {
				return;
			}
			if (GetViewHandle(View) == null || GetViewAlternate(View) == null) {
				return;
			}
			MatrixWrapper value = (MatrixWrapper)Modulo(GetViewAlternate(View), GetViewHandle(View));
			ApplyMode(value, ChunkKind.Remainder);
		}
		public void ApplyChanges()
		{
			if (GetPrimary(GetProjectHandle(Project)) == null || GetSecondary(GetProjectHandle(Project)) == null) {
				return;
			}
			if (GetViewHandle(View) == null || GetViewAlternate(View) == null) {
				return;
			}
			// The view's location is passed to the paste call and the result, cast to
			// MatrixWrapper, replaces that location through UpdateLocation.
			MatrixWrapper value = (MatrixWrapper)ResolveHandle(GetViewHandle(View));
			UpdateViewItem(View, value);
		}
	}
}
