/*
 * Runs one asynchronous pass that wires a document presenter, taken from the owner's dockPanel, to
 * the owner's controls. It then waits for project information and finishes building the views.
 * MoveNext reads state to choose between a first entry and a resume. On a first entry it does the
 * wiring, starts GetProjectInfosAsync and, if the awaiter is not ready, parks the node and awaiter
 * in pendingState and pendingAwaiter. Both paths then set the host on the node, create forms,
 * canvas and chart bridge, and attach toolbar items. Completion and failure are reported through
 * builder, and state ends at -2 either way.
 */
namespace App.DynamicBinding
{
	public partial class AsyncSnapshotHost : global::Docking.Contracts.HotkeyForm
	{
		private partial struct LayoutRestoreState : global::System.Runtime.CompilerServices.IAsyncStateMachine
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			void global::System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext()
			{
				// Declared outside the branches because the first-entry path and the resume path
				// both fill it before the shared code reads it.
				global::ResultAwaiters.ValueAwaiter<global::ProjectInfoMapping.DocumentHost> awaiter;
				// Typed as object and cast to MapDocumentNode where used; it holds the same node
				// whichever path filled it.
				object node;
				try
				{
					// Three cases: -3 skips the body and jumps to completion, 0 resumes after the
					// await, and any other value runs the setup from the start.
					int currentState = this.state;
					if (currentState != -3)
					{
						if (currentState == 0)
						{
							// Locals do not survive a return from MoveNext, so the node saved
							// before suspending is restored from pendingState here.
							node = (global::SollaBex.Mod.Installer.MapDocumentNode)this.pendingState;
							// Clearing the field stops the struct from keeping the node once it is
							// back in a local.
							this.pendingState = null;
							awaiter = this.pendingAwaiter;
							// Resetting pendingAwaiter leaves the field empty again for any later
							// suspension.
							this.pendingAwaiter = default(global::ResultAwaiters.ValueAwaiter<global::ProjectInfoMapping.DocumentHost>);
							// Marks the machine as running, so a stray call during the rest of the
							// body does not take the resume branch again.
							this.state = -1;
						}
						else
						{
							// The setup block runs only on entries where state is not 0, so the
							// handlers it subscribes are not added a second time on resume.
							this.GetPresenter().ObjectChanged += new global::System.EventHandler(this.owner.RefreshTreeNode);
							// AttachTo receives owner.pendingTask cast to ProjectPresenter; that
							// cast throws if the field holds another type, and the catch below
							// turns this into a failed result.
							this.GetPresenter().AttachTo((global::App.Graphing.Projects.ProjectPresenter)this.owner.pendingTask);
							// Every GetNode call below casts this new Model, so all the Maps,
							// Storage and action groups come from this node.
							this.GetPresenter().Model = new global::SollaBex.Mod.Installer.MapDocumentNode();
							((global::App.Pages.PageEditor)this.GetNode().Maps).SetModel((global::App.MapTree.EditableTreeView)this.owner.shadowState);
							((global::App.Pages.PageEditor)this.GetNode().Maps).ObjectChanged += new global::System.EventHandler(this.owner.OnWorkspaceChanged);
							((global::Controls2.ControlGroup)this.GetNode().GetExportAction()).AddControl((global::ClickableControls.IClickable)this.owner.vectorState);
							((global::Controls2.ControlGroup)this.GetNode().GetExportAction()).AddControl((global::ClickableControls.IClickable)this.owner.gestureState);
							((global::LinkedTextControls.ControlGroup)((global::CarReports.CarReportController)((global::Attachments.AttachableBehavior)this.GetNode().Storage).GetLeftAttachment()).GetEditor()).AddControl((global::TextChangedArgs)this.owner.sidebarState);
							((global::LinkedTextControls.ControlGroup)((global::CarReports.CarReportController)((global::Attachments.AttachableBehavior)this.GetNode().Storage).GetRightAttachment()).GetEditor()).AddControl((global::TextChangedArgs)this.owner.menuState);
							((global::Controls2.ControlGroup)this.GetNode().GetValidateAction()).AddControl((global::ClickableControls.IClickable)this.owner.clipState);
							((global::Controls2.ControlGroup)this.GetNode().GetImportAction()).AddControl((global::ClickableControls.IClickable)this.owner.maskState);
							((global::Controls2.ControlGroup)this.GetNode().GetClearAction()).AddControl((global::ClickableControls.IClickable)this.owner.keyboardState);
							((global::Controls2.ControlGroup)this.GetNode().GetClearAction()).AddControl((global::ClickableControls.IClickable)this.owner.gaugeState);

							// Reads Model back rather than reusing the object created above, so
							// node is whatever the presenter now reports.
							node = this.GetPresenter().Model;
							awaiter = global::AwaiterFactories.AwaiterFactory.ToValueAwaiter<global::ProjectInfoMapping.DocumentHost>(((global::ProjectLoading.ProjectLoader)this.owner.loadLock).GetProjectInfosAsync());
							// When h0gUxGuUUPy returns false, the result is not available yet, and
							// the machine saves its locals and returns.
							if (!awaiter.h0gUxGuUUPy())
							{
								this.pendingState = (global::SollaBex.Mod.Installer.MapDocumentNode)node;
								this.state = 0;
								this.pendingAwaiter = awaiter;
								// The awaiter and this struct are passed by reference to
								// builder.GdtUdIeYnEm; a later MoveNext with state 0 then takes
								// the resume branch.
								this.builder.GdtUdIeYnEm<global::ResultAwaiters.ValueAwaiter<global::ProjectInfoMapping.DocumentHost>, global::App.DynamicBinding.AsyncSnapshotHost.LayoutRestoreState>(ref awaiter, ref this);
								return;
							}
						}

						// Reached directly when the awaiter was already done, or after a resume;
						// SQlUxXpw5hn yields the DocumentHost given to the node.
						global::ProjectInfoMapping.DocumentHost host = awaiter.SQlUxXpw5hn();
						awaiter = default(global::ResultAwaiters.ValueAwaiter<global::ProjectInfoMapping.DocumentHost>);
						((global::SollaBex.Mod.Installer.MapDocumentNode)node).SetHost(host);

						// Three new forms replace whatever panelTarget, formTarget and
						// contentTarget held before.
						this.owner.panelTarget = new global::InputPrompts.ValueInputForm();
						this.owner.formTarget = new global::InputPrompts.ValueInputForm();
						this.owner.contentTarget = new global::InputPrompts.ValueInputForm();
						((global::App.MapTree.EditableTreeView)this.owner.shadowState).SetProvider((global::App.Graphing.Projects.ProjectPresenter)this.GetPresenter().Controlled);
						// ObjectListForm is resolved from the container with an empty metadata
						// array.
						this.GetPresenter().Canvas = new global::DumpDiffView.DiffNodeController(global::App.Injection.Resolution.ResolutionExtensions.Get<global::ObjectListForms.ObjectListForm>(this.container, new global::IMetadataAttribute[0]));
						// RunLayoutSteps runs after Canvas is set and before Document is, so it
						// sees the new canvas but not the chart bridge.
						this.owner.RunLayoutSteps();
						// The bridge combines a resolved GraphForm and ICanvas; the three
						// BindControl calls below read Document back and cast it to ChartBridge.
						this.GetPresenter().Document = new global::App.Drawing.ChartBridge(global::App.Injection.Resolution.ResolutionExtensions.Get<global::App.Graphing.GraphForm>(this.container, new global::IMetadataAttribute[0]), global::App.Injection.Resolution.ResolutionExtensions.Get<global::Dragging.ICanvas>(this.container, new global::IMetadataAttribute[0]));
						((global::App.Drawing.ChartBridge)this.GetPresenter().Document).BindControl(global::MapViewKeys.ControlKey.MatrixGrid, (global::ControlEntry)this.owner.tabStripModel);
						((global::App.Drawing.ChartBridge)this.GetPresenter().Document).BindControl(global::MapViewKeys.ControlKey.AddressRuler, (global::ControlEntry)this.owner.pinnedPanelModel);
						((global::App.Drawing.ChartBridge)this.GetPresenter().Document).BindControl(global::MapViewKeys.ControlKey.MatrixEditor, (global::ControlEntry)this.owner.gridModel);
						// Called only after the matrix grid, address ruler and matrix editor are
						// bound to the bridge.
						this.owner.RefreshPanels();
						((global::DialogControls.ControlManager)this.GetPresenter().Outline).AddControl((global::ClickableControls.IClickable)this.owner.ribbonState);
						// Content and side panels are plain assignments, placed among the
						// command-group registrations.
						this.GetPresenter().ContentPanel = (global::GradientPanels.GradientPanel)this.owner.slotPanel;
						((global::Controls2.ControlGroup)this.GetPresenter().DeleteCommand).AddControl((global::ClickableControls.IClickable)this.owner.recordState);
						((global::Controls2.ControlGroup)this.GetPresenter().SaveCommand).AddControl((global::ClickableControls.IClickable)this.owner.entryState);
						this.GetPresenter().SidePanel = (global::GradientPanels.GradientPanel)this.owner.titleState;
						((global::Controls2.ControlGroup)this.GetPresenter().PrintCommand).AddControl((global::ClickableControls.IClickable)this.owner.labelState);
						((global::Controls2.ControlGroup)this.GetPresenter().BookmarkCommand).AddControl((global::ClickableControls.IClickable)this.owner.fontState);
						((global::Controls2.ControlGroup)this.GetPresenter().SaveAsCommand).AddControl((global::ClickableControls.IClickable)this.owner.textState);
						((global::Controls2.ControlGroup)this.GetPresenter().SaveAsCommand).AddControl((global::ClickableControls.IClickable)this.owner.cursorState);
						((global::Controls2.ControlGroup)this.GetPresenter().SaveAsCommand).AddControl((global::ClickableControls.IClickable)((global::MatrixEditor.MatrixGridPanel)this.owner.tabStripModel).helpMenuItem);
						((global::Controls2.ControlGroup)this.GetPresenter().SaveAsCommand).AddControl((global::ClickableControls.IClickable)((global::Charting.AddressRulerControl)this.owner.pinnedPanelModel).QuitItem);
						((global::Controls2.ControlGroup)this.GetPresenter().SaveAsCommand).AddControl((global::ClickableControls.IClickable)((global::App.Graphing.Plotting.MatrixEditor)this.owner.gridModel).QuitItem);
						((global::Controls2.ControlGroup)GetUndo(this.owner.dockPanel)).AddControl((global::ClickableControls.IClickable)this.owner.anchorHostState);
						((global::Controls2.ControlGroup)GetUndo(this.owner.dockPanel)).AddControl((global::ClickableControls.IClickable)this.owner.surfaceState);
						((global::Controls2.ControlGroup)GetRedo(this.owner.dockPanel)).AddControl((global::ClickableControls.IClickable)this.owner.autoHideHostState);
						((global::Controls2.ControlGroup)GetRedo(this.owner.dockPanel)).AddControl((global::ClickableControls.IClickable)this.owner.redoToolItem);
					}
				}
				catch (global::System.Exception exception)
				{
					// A failure at any step sets the final state and passes the exception to
					// WFeUdjfRP60; returning skips TGQUdGgsJv0.
					this.state = -2;
					this.builder.WFeUdjfRP60(exception);
					return;
				}
				// Normal end, including the -3 case, which arrives here without running any of the
				// body.
				this.state = -2;
				this.builder.TGQUdGgsJv0();
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[global::System.Diagnostics.DebuggerHidden]
			void global::System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(global::System.Runtime.CompilerServices.IAsyncStateMachine stateMachine)
			{
				// Forwards the boxed machine to builder.P2dUdXpPaup.
				this.builder.P2dUdXpPaup(stateMachine);
			}

			private global::DocumentViewer.DocumentPresenter GetPresenter()
			{
				// The field is read and cast on every call, so a dockPanel that is not a
				// DocumentPresenter fails at the first use inside MoveNext.
				return (global::DocumentViewer.DocumentPresenter)this.owner.dockPanel;
			}

			private global::SollaBex.Mod.Installer.MapDocumentNode GetNode()
			{
				// Casts the presenter's Model to MapDocumentNode; a null Model passes the cast,
				// but a different type throws.
				return (global::SollaBex.Mod.Installer.MapDocumentNode)this.GetPresenter().Model;
			}
		}
	}
}
