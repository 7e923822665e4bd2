/*
 * Gives the partial EditableTreeView class a set of internal static one-line helpers. Each helper
 * takes its operands as object, casts them to a concrete WinForms or application type, and
 * performs a single property read, property write, method call or event subscription. Because the
 * operands are typed object, a wrong runtime type surfaces as an InvalidCastException inside the
 * helper, and a null target surfaces as a NullReferenceException at the member access. Private
 * instance wrappers forward to the TreeView base handlers so that the static helpers can reach
 * them. Two nested types hold state for later use: DeferredCall hands a NodeCollection to the
 * owner's dataSource, and MapApplyContext pairs the view with a DocumentNode.
 */
namespace App.MapTree {
	using NodeSelection;
	using App.Graphing.Formatting;
	using SelectionDialog;
	using Items3;
	using DocumentViewer;
	using Lists3;
	using Charting;
	using SollaBexUi;
	using Enumerations;
	using TreeViewNodes;
	using SettingsDialog;
	using MapRecordAdapters;
	using App.Graphing.Data;
	using App.Graphing.Projects;
	using Text.Rendering;
	using App.Drawing;
	using App.Graphing.ProjectModels;
	using DocumentModel;
	using Items;
	using MapTreeEntries;
	using App.Graphing.Addressing;
	using DumpViewCursors;
	using Documents;
	using Contexts2;
	using FileBuffers;
	using ParentRefs;
	using PasswordDialog;
	using Diagnostics2;
	using System.Runtime.CompilerServices;
	using System;
	using System.Windows.Forms;
	public partial class EditableTreeView:TreeView {
		/// <summary>
		/// NoInlining keeps the JIT from folding a helper into its caller, so each helper stays a
		/// separate frame in stack traces. This helper loads the list's images from streamer b, so
		/// call it before naming images with SetImageKeyName.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImageStream(object a, object b) => ((System.Windows.Forms.ImageList)a).ImageStream = (System.Windows.Forms.ImageListStreamer)b;
		/// <summary>
		/// Returns the fully transparent color, which can serve as an ImageList transparency key or
		/// as a control color.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetTransparentColor() {
			return System.Drawing.Color.Transparent;
		}
		/// <summary>
		/// The list treats pixels of color b in its images as transparent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImageListTransparentColor(object a, System.Drawing.Color b) => ((System.Windows.Forms.ImageList)a).TransparentColor = b;
		/// <summary>
		/// Returns the list's ImageCollection as object; that collection is the expected first
		/// argument of SetImageKeyName.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImageListImages(object a) => ((System.Windows.Forms.ImageList)a).Images;
		/// <summary>
		/// Assigns key c to the image at index b so the image can be looked up by key; b must index
		/// an image that is already loaded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImageKeyName(object a, int b, object c) => ((System.Windows.Forms.ImageList.ImageCollection)a).SetKeyName(b, (string)c);
		/// <summary>
		/// BackColor and ForeColor are ambient, so child controls that do not set their own values
		/// take these.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object a, System.Drawing.Color b) => ((System.Windows.Forms.Control)a).BackColor = b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object a, System.Drawing.Color b) => ((System.Windows.Forms.Control)a).ForeColor = b;
		/// <summary>
		/// With b false, the selected node stays highlighted after the tree loses focus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHideSelection(object a, bool b) => ((System.Windows.Forms.TreeView)a).HideSelection = b;
		/// <summary>
		/// Returns Color.Black, which suits SetLineColor or SetForeColor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetBlackColor() {
			return System.Drawing.Color.Black;
		}
		/// <summary>
		/// Sets the color of the lines that join parent and child nodes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLineColor(object a, System.Drawing.Color b) => ((System.Windows.Forms.TreeView)a).LineColor = b;
		/// <summary>
		/// When b is true, hovering over a node shows that node's ToolTipText.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetShowNodeToolTips(object a, bool b) => ((System.Windows.Forms.TreeView)a).ShowNodeToolTips = b;
		/// <summary>
		/// True runs any layout deferred since SuspendLayout; false re-enables layout without
		/// running it now.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object a, bool b) => ((System.Windows.Forms.Control)a).ResumeLayout(b);
		/// <summary>
		/// Makes the same call as ResumeControlLayout, passing the flag straight to ResumeLayout.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayoutWithFlag(object a, bool b) => ((System.Windows.Forms.Control)a).ResumeLayout(b);
		/// <summary>
		/// Lets callers test a kept control before calling ShowControl on it, since a disposed form
		/// cannot be shown again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetIsDisposed(object a) => ((System.Windows.Forms.Control)a).IsDisposed;
		/// <summary>
		/// Adds b to SelectionChanged; ExecuteHandler calls ClearSelectionHandlers on the same
		/// dialog type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribeClickHandler(object a, object b) => ((ComboSelectionDialog.SelectionDialog)a).SelectionChanged += (ComboSelectionDialog.SelectionDialog.SelectionHandler)b;
		/// <summary>
		/// For a form, Show is non-modal and returns at once, so any outcome comes back through
		/// events rather than a return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowControl(object a) => ((System.Windows.Forms.Control)a).Show();
		/// <summary>
		/// Returns, typed as object, the warning text that LanguageInfo a gives for code b;
		/// ShowMessageBox casts its text and caption back to string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveValue(object a, WarningCode b) => ((LanguageInfo)a).GetWarningMessage(b);
		/// <summary>
		/// a is the body text and b the caption; the returned DialogResult tells which button from
		/// set c the user chose.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Windows.Forms.DialogResult ShowMessageBox(object a, object b, System.Windows.Forms.MessageBoxButtons c, System.Windows.Forms.MessageBoxIcon d) {
			return System.Windows.Forms.MessageBox.Show((string)a, (string)b, c, d);
		}
		/// <summary>
		/// Returns null for a top-level node, so check the result before treating it as a node.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNodeParent(object a) => ((System.Windows.Forms.TreeNode)a).Parent;
		/// <summary>
		/// Passes ChildView b to the collection's RemoveEntry, so this call takes an entry out of
		/// a.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InsertNodeItem(object a, object b) => ((NodeCollection)a).RemoveEntry((ChildView)b);
		/// <summary>
		/// Removes node b from collection a, and b's child nodes leave the tree with it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveTreeNode(object a, object b) => ((System.Windows.Forms.TreeNodeCollection)a).Remove((System.Windows.Forms.TreeNode)b);
		/// <summary>
		/// Forwards ChildView b to SetNameFrom on the context node a.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DetachNode(object a, object b) => ((ContextTreeNode)a).SetNameFrom((ChildView)b);
		/// <summary>
		/// Returns the presenter's GetSelection result, typed as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSource(object a) => ((ProjectPresenter)a).GetSelection();
		/// <summary>
		/// Forwards name b and navigator c to SetNameWithOptions on collection a.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddNamedNode(object a, object b, object c) => ((NodeCollection)a).SetNameWithOptions((string)b, (PageNavigator)c);
		/// <summary>
		/// Calls ReplaceElement with b first and c second, so argument order matters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SwapItems(object a, object b, object c) => ((DocumentNode)a).ReplaceElement((IElement)b, (IElement)c);
		/// <summary>
		/// Carries only the Message text; the exception's type and stack trace are dropped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object a) => ((System.Exception)a).Message;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemCount(object a) => ((DocumentNode)a).GetCount();
		/// <summary>
		/// Removes element b from document node a; GetItemCount reads the same node's count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProcessItem(object a, object b) => ((DocumentNode)a).RemoveElement((IElement)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SelectByName(object a, object b) => ((NodeCollection)a).ApplyName((string)b);
		/// <summary>
		/// Adds b to ItemSelected; RefreshState calls ClearSelectionHandler on the same form type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddChangeHandler(object a, object b) => ((SelectionForm)a).ItemSelected += (SelectionForm.ItemSelectedHandler)b;
		/// <summary>
		/// Reads the node's ItemKind; UpdateState writes it back through SetKind.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Actions.ItemKind GetCurrentState(object a) => ((DocumentNode)a).GetKind();
		/// <summary>
		/// Passes a name and an ItemKind together to the form's ApplySelection.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNamedState(object a, object b, Actions.ItemKind c) => ((SelectionForm)a).ApplySelection((string)b, c);
		/// <summary>
		/// Subscribes to NodeSelected; the next helper covers NodeParentSelected, and NotifyChanged
		/// calls ResetSelectedNode on this form type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AttachUpdateHandler(object a, object b) => ((NodeSelectionForm)a).NodeSelected += (NodeSelectionForm.NodeSelectedHandler)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AttachRefreshHandler(object a, object b) => ((NodeSelectionForm)a).NodeParentSelected += (NodeSelectionForm.NodeParentSelectedHandler)b;
		/// <summary>
		/// Stores integer address b on the record.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAddress(object a, int b) => ((DataRecord)a).Address = b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentEntry(object a) => ((AddressRulerControl)a).GetHandler();
		/// <summary>
		/// Reads CurrentState from the invoker; AttachDocument later passes a DataRecord to the
		/// same type's ApplyItem.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNextValue(object a) => ((ControlInvokerBase)a).CurrentState;
		/// <summary>
		/// Hands the DataFormatAdapter to the record's SetFormatCode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProcessRequest(object a, object b) => ((DataRecord)a).SetFormatCode((DataFormatAdapter)b);
		/// <summary>
		/// Assigns Page; ApplyChange below assigns PendingPage on the same PageNavigator, and both
		/// take an Axis.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyOperation(object a, object b) => ((PageNavigator)a).Page = (Axis)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyChange(object a, object b) => ((PageNavigator)a).PendingPage = (Axis)b;
		/// <summary>
		/// GetMinimum and GetMaximum read the ruler's bounds as doubles, while SetRangeStart passes
		/// its value to SetScale and SetRangeEnd passes its value to SetOffset.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetMinimum(object a) => ((AddressRulerControl)a).Minimum;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRangeStart(object a, double b) => ((MapRecordAdapter)a).SetScale(b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetMaximum(object a) => ((AddressRulerControl)a).Maximum;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRangeEnd(object a, double b) => ((MapRecordAdapter)a).SetOffset(b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDocument(object a) => ((NodeCollection)a).Document;
		/// <summary>
		/// The document must be an EntityCollection here, even though GetDocument returns it as
		/// object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDocument(object a, object b) => ((DataRecord)a).Document = (EntityCollection)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AttachDocument(object a, object b) => ((ControlInvokerBase)a).ApplyItem((DataRecord)b);
		/// <summary>
		/// Returns the presenter's Loader property.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSnapshot(object a) => ((DocumentPresenter)a).Loader;
		/// <summary>
		/// On TunerForm, ResetState calls ClearUpdateTarget and ApplyState assigns a ChartBridge to
		/// ColumnSource.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResetState(object a) => ((TunerForm)a).ClearUpdateTarget();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyState(object a, object b) => ((TunerForm)a).ColumnSource = (ChartBridge)b;
		/// <summary>
		/// Returns the model's GetActions result; GetNextItem2 returns an ObjectLink's GetSource
		/// result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetContent(object a) => ((DocumentModel2)a).GetActions();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNextItem2(object a) => ((ObjectLink)a).GetSource();
		/// <summary>
		/// Sets ResultFilter to a BufferedFile; the next helpers subscribe to RowUpdate and pass
		/// two integers to SetRange in order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void QueueOperation(object a, object b) => ((TunerForm)a).ResultFilter = (BufferedFile)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddCompletedHandler(object a, object b) => ((TunerForm)a).RowUpdate += (TunerForm.RowUpdateHandler)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRange(object a, int b, int c) => ((TunerForm)a).SetRange(b,c);
		/// <summary>
		/// On SettingsForm, these helpers clear pending state, subscribe to GridSizeChanged, set
		/// the grid size from b and c, and set the title.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearPending(object a) => ((SettingsForm)a).ClearPending();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddCommandHandler(object a, object b) => ((SettingsForm)a).GridSizeChanged += (SettingsForm.GridSizeHandler)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MoveTo(object a, int b, int c) => ((SettingsForm)a).SetGridSize(b,c);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProcessName(object a, object b) => ((SettingsForm)a).SetTitle((string)b);
		/// <summary>
		/// Calls RemoveByName on the synchronizer with name b.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyName(object a, object b) => ((TreeSynchronizer)a).RemoveByName((string)b);
		/// <summary>
		/// Sets any control's Text; on a form this is the title-bar caption.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object a, object b) => ((System.Windows.Forms.Control)a).Text = (string)b;
		/// <summary>
		/// Removal matches handlers by delegate equality, so RemoveStatusHandler should receive the
		/// handler that was added here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddStatusHandler(object a, object b) => ((PasswordForm)a).Submitted += (PasswordForm.PasswordSubmitHandler)b;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveStatusHandler(object a, object b) => ((PasswordForm)a).Submitted -= (PasswordForm.PasswordSubmitHandler)b;
		/// <summary>
		/// Passes the text to SetPasswordText; ClearStatus calls ShowPrompt on the same form type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStatus(object a, object b) => ((PasswordForm)a).SetPasswordText((string)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RefreshState(object a) => ((SelectionForm)a).ClearSelectionHandler();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLabel(object a, object b) => ((SelectionForm)a).SetInputValue((string)b);
		/// <summary>
		/// Creates an entry through CreateNamedEntry from record b and name c, and returns it as
		/// object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupItem(object a, object b, object c) => ((NodeCollection)a).CreateNamedEntry((DataRecord)b, (string)c);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UpdateState(object a, Actions.ItemKind b) => ((DocumentNode)a).SetKind(b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearStatus(object a) => ((PasswordForm)a).ShowPrompt();
		/// <summary>
		/// Alt is read separately because KeyCode holds the key without modifier flags.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetAltPressed(object a) => ((System.Windows.Forms.KeyEventArgs)a).Alt;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Windows.Forms.Keys GetKeyCode(object a) => ((System.Windows.Forms.KeyEventArgs)a).KeyCode;
		/// <summary>
		/// Static helpers cannot use base access, so they reach the TreeView handlers through the
		/// private instance wrappers below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeKeyDown(object a, object b) => ((EditableTreeView)a).BaseOnKeyDown((System.Windows.Forms.KeyEventArgs)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeMouseLeave(object a, object b) => ((EditableTreeView)a).BaseOnMouseLeave((System.EventArgs)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeLostFocus(object a, object b) => ((EditableTreeView)a).BaseOnLostFocus((System.EventArgs)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeKeyUp(object a, object b) => ((EditableTreeView)a).BaseOnKeyUp((System.Windows.Forms.KeyEventArgs)b);
		/// <summary>
		/// Action is ByKeyboard, ByMouse, Expand or Collapse, or Unknown when the selection was set
		/// from code.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Windows.Forms.TreeViewAction GetTreeViewAction(object a) => ((System.Windows.Forms.TreeViewEventArgs)a).Action;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeAfterSelect(object a, object b) => ((EditableTreeView)a).BaseOnAfterSelect((System.Windows.Forms.TreeViewEventArgs)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Windows.Forms.MouseButtons GetMouseButton(object a) => ((System.Windows.Forms.MouseEventArgs)a).Button;
		/// <summary>
		/// On a right click the TreeView does not change SelectedNode, so this property is how the
		/// node under the pointer is found.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetClickedNode(object a) => ((System.Windows.Forms.TreeNodeMouseClickEventArgs)a).Node;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeNodeMouseClick(object a, object b) => ((EditableTreeView)a).BaseOnNodeMouseClick((System.Windows.Forms.TreeNodeMouseClickEventArgs)b);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeNodeDoubleClick(object a, object b) => ((EditableTreeView)a).BaseOnNodeMouseDoubleClick((System.Windows.Forms.TreeNodeMouseClickEventArgs)b);
		/// <summary>
		/// Clears the dialog's selection handlers that SubscribeClickHandler added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ExecuteHandler(object a) => ((ComboSelectionDialog.SelectionDialog)a).ClearSelectionHandlers();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void NotifyChanged(object a) => ((NodeSelectionForm)a).ResetSelectedNode();
		/// <summary>
		/// Passes name b to SetName on the collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LoadByName(object a, object b) => ((NodeCollection)a).SetName((string)b);
		/// <summary>
		/// Each wrapper calls the TreeView implementation, which raises the matching event and
		/// bypasses any override of that method in this class.
		/// </summary>
		private void BaseOnKeyDown(System.Windows.Forms.KeyEventArgs e) => base.OnKeyDown(e);
		private void BaseOnMouseLeave(System.EventArgs e) => base.OnMouseLeave(e);
		private void BaseOnLostFocus(System.EventArgs e) => base.OnLostFocus(e);
		private void BaseOnKeyUp(System.Windows.Forms.KeyEventArgs e) => base.OnKeyUp(e);
		private void BaseOnAfterSelect(System.Windows.Forms.TreeViewEventArgs e) => base.OnAfterSelect(e);
		private void BaseOnNodeMouseClick(System.Windows.Forms.TreeNodeMouseClickEventArgs e) => base.OnNodeMouseClick(e);
		private void BaseOnNodeMouseDoubleClick(System.Windows.Forms.TreeNodeMouseClickEventArgs e) => base.OnNodeMouseDoubleClick(e);
		/// <summary>
		/// Captures a collection and its owning view so that the collection can be handed to the
		/// owner's dataSource later through the parameterless Execute.
		/// </summary>
		private sealed class DeferredCall {
			/// <summary>
			/// Both fields must be set before Execute runs; a null Owner throws when dataSource is
			/// read.
			/// </summary>
			public NodeCollection Tree;
			public EditableTreeView Owner;
			/// <summary>
			/// Construction runs Bootstrapper.Initialize before either field can be assigned.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public DeferredCall() {
				EnsureInitialized();
			}
			/// <summary>
			/// Reads dataSource when Execute runs, not at construction; dataSource must be a
			/// TreeSynchronizer or the cast in ApplyConfiguration throws.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Execute() => ApplyConfiguration(Owner.dataSource, Tree);
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void EnsureInitialized() {
				Bootstrapper.Initialize();
			}
			/// <summary>
			/// Returns a constant: IsAvailable is always true and IsUnavailable always false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsAvailable() => true;
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsUnavailable() => false;
			/// <summary>
			/// Adds collection b to synchronizer a through AddNode.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ApplyConfiguration(object a, object b) => ((TreeSynchronizer)a).AddNode((NodeCollection)b);
		}
		private sealed partial class MapApplyContext {
			/// <summary>
			/// Pairs the owning view with the DocumentNode held in maps.
			/// </summary>
			public EditableTreeView Owner;
			public DocumentNode maps;
		}
	}
}
