using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.DynamicBinding;
using Docking.Native;
using PasswordChange;
using ProjectSelection;
using SollaBex.HttpApi.Projects;
using Tests.HttpApi;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests.MainWindow
{
	/// <summary>
	/// The main window's dialogs against the stand-in server: the project picker of File > Open
	/// project, and File > Change password.
	/// </summary>
	[Collection("Main window")]
	public class DialogTests
	{
		/// <summary>
		/// Runs a step that shows a modal dialog whose handlers await (the password form's OK), on
		/// this thread: one timer hands each modal window that opens to the user's part, another
		/// runs the awaits' continuations, so a message box opened from a continuation is seen too.
		/// </summary>
		static void Modal(Action step, Action<Form> user, Func<bool> next = null)
		{
			// Kept to be restored in the finally block.
			var previous = SynchronizationContext.Current;
			var context = new PumpContext();
			var seen = new HashSet<Form>();
			// WinForms timers tick on this thread, and the modal dialog's own message loop runs
			// them while ShowDialog blocks.
			using (var users = new Timer { Interval = 50 })
			using (var pump = new Timer { Interval = 20 })
			{
				users.Tick += (s, e) =>
				{
					// A snapshot, because the user's part may close forms while the open forms are
					// being walked. The seen set hands each form over only once across ticks.
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
						if (seen.Add(form))
							user(form);
				};
				pump.Tick += (s, e) => context.RunPosted();
				// Turned off so that creating controls does not replace the pump context with a
				// WindowsFormsSynchronizationContext. It is turned back on afterwards.
				WindowsFormsSynchronizationContext.AutoInstall = false;
				// Awaits in the dialog handlers post their continuations here, and the pump timer
				// runs them.
				SynchronizationContext.SetSynchronizationContext(context);
				try
				{
					users.Start();
					pump.Start();
					step();
				}
				finally
				{
					WindowsFormsSynchronizationContext.AutoInstall = true;
					SynchronizationContext.SetSynchronizationContext(previous);
				}
			}
		}

		sealed class PumpContext : SynchronizationContext
		{
			readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> posted = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

			/// <summary>
			/// Post only queues the callback. It runs on this thread at the next pump tick.
			/// </summary>
			public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));

			public void RunPosted()
			{
				// Callbacks posted while the queue is draining run in the same tick.
				while (posted.TryDequeue(out var item))
					item.Key(item.Value);
			}
		}

		static T Await<T>(Func<Task<T>> job) => Start.StartTests.Run(job, form => { });

		static Control Find(Control parent, string name) => parent.Controls.Find(name, true).Single();

		static ToolStripMenuItem MenuItem(AsyncSnapshotHost window, string text) =>
			window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.OfType<ToolStripMenuItem>()).Single(item => item.Text == text);

		[Fact]
		public void ThePickerHandsBackTheChosenProjectAndNoneWhenCancelled()
		{
			var projects = new List<ProjectDto> { new ProjectDto(11, ""), new ProjectDto(12, ""), new ProjectDto(13, "") };
			using (var picker = new ProjectPickerForm(projects, null))
			{
				var list = (ListBox)picker.Controls.OfType<ListBox>().Single();
				DialogResult result = DialogResult.None;
				var listed = new List<string>();
				Modal(() => result = picker.ShowDialog(), form =>
				{
					listed.AddRange(list.Items.Cast<string>());
					list.SelectedIndex = 1;
					((Button)form.AcceptButton).PerformClick();
				});
				// The picker lists the project ids as text, in the given order.
				Assert.Equal(new[] { "11", "12", "13" }, listed);
				Assert.Equal(DialogResult.OK, result);
				// Index 1 is the second project, id 12.
				Assert.Equal(12, picker.SelectedProjectId);
			}
			using (var picker = new ProjectPickerForm(projects, null))
			{
				DialogResult result = DialogResult.None;
				Modal(() => result = picker.ShowDialog(), form => ((Button)form.CancelButton).PerformClick());
				Assert.Equal(DialogResult.Cancel, result);
				// A cancelled pick leaves the id at 0.
				Assert.Equal(0, picker.SelectedProjectId);
			}
		}

		[Fact]
		public void OpenProjectListsTheUsersProjectsAndCancelOpensNone()
		{
			var gateway = Await(() => StandInBackEnd.SignedInAsync());
			ProjectDto first = Await(() => gateway.CreateProjectAsync());
			ProjectDto second = Await(() => gateway.CreateProjectAsync());
			using (var window = new AsyncSnapshotHost(new ProjectService(gateway), null))
			{
				var listed = new List<string>();
				Task load = null;
				// The window's open-project job (File > Open project..., AsyncSnapshotHost.LoadAsync).
				MethodInfo loadAsync = typeof(AsyncSnapshotHost).GetMethod("LoadAsync", BindingFlags.Instance | BindingFlags.NonPublic);
				Modal(() =>
				{
					load = (Task)loadAsync.Invoke(window, null);
					// A 30 s cap, so a job that never ends fails the assert below instead of
					// hanging the run.
					var until = DateTime.Now.AddSeconds(30);
					while (!load.IsCompleted && DateTime.Now < until)
					{
						// DoEvents lets both timers tick while the step waits.
						Application.DoEvents();
						Thread.Sleep(10);
					}
				}, form =>
				{
					listed.Add(form.GetType().Name);
					// The first word of each item is the project id.
					listed.AddRange(form.Controls.OfType<ListBox>().Single().Items.Cast<string>().Select(item => item.Split(' ')[0]));
					((Button)form.CancelButton).PerformClick();
				});
				Assert.True(load.IsCompleted, "the open-project job did not end");
				Assert.Null(load.Exception);
				Assert.Equal(new[] { "ProjectPickerForm", first.Id.ToString(), second.Id.ToString() }, listed);
				// Cancelling leaves no pending task behind.
				Assert.Null(Editor.Get(window, "pendingTask"));
			}
		}

		[Fact]
		public void AWrongOldPasswordIsRefusedAndTheRightOneChangesIt()
		{
			string login = StandInBackEnd.NewLogin();
			var gateway = Await(() => StandInBackEnd.SignedInAsync(login, "old-secret"));
			using (var window = new AsyncSnapshotHost(new ProjectService(gateway), null))
			{
				var captions = new List<string>();
				PasswordChangeForm dialog = null;
				bool openWhenRefused = false;
				Action<string> enter = old =>
				{
					Find(dialog, "currentPasswordTextBox").Text = old;
					Find(dialog, "newPasswordTextBox").Text = "new-secret";
					Find(dialog, "confirmPasswordTextBox").Text = "new-secret";
					((Button)Find(dialog, "okButton")).PerformClick();
				};
				Modal(() => MenuItem(window, "Change password...").PerformClick(), form =>
				{
					if (form is PasswordChangeForm)
					{
						dialog = (PasswordChangeForm)form;
						// The first attempt uses a wrong old password.
						enter("not-it");
						return;
					}
					captions.Add(form.Text);
					// Any other modal window here is a message box, and setting the result closes
					// it.
					form.DialogResult = DialogResult.OK;
					// Refused: the password form is still open, and the right old password is tried.
					if (form.Text == "S40116")
					{
						openWhenRefused = dialog.Visible;
						// BeginInvoke, so the second attempt runs after the message box has
						// closed, not inside this handler.
						dialog.BeginInvoke(new Action(() => enter("old-secret")));
					}
				});
				// Two message boxes, in this order: the refusal, then the one after the right old
				// password.
				Assert.Equal(new[] { "S40116", "S40252" }, captions);
				Assert.True(openWhenRefused);
				// The successful change closed and disposed the password form.
				Assert.True(dialog.IsDisposed);
			}
			// Signing in with the new password shows the change reached the server.
			Await(async () => { await StandInBackEnd.NewGateway().LoginAsync(new NetworkCredential(login, "new-secret")); return true; });
		}

		[Fact]
		public void AConfirmationThatDiffersSendsNoChange()
		{
			string login = StandInBackEnd.NewLogin();
			var gateway = Await(() => StandInBackEnd.SignedInAsync(login, "old-secret"));
			using (var window = new AsyncSnapshotHost(new ProjectService(gateway), null))
			{
				var captions = new List<string>();
				PasswordChangeForm dialog = null;
				Action<string, string> enter = (old, confirm) =>
				{
					Find(dialog, "currentPasswordTextBox").Text = old;
					Find(dialog, "newPasswordTextBox").Text = "new-secret";
					Find(dialog, "confirmPasswordTextBox").Text = confirm;
					((Button)Find(dialog, "okButton")).PerformClick();
				};
				Modal(() => MenuItem(window, "Change password...").PerformClick(), form =>
				{
					if (form is PasswordChangeForm)
					{
						dialog = (PasswordChangeForm)form;
						// The right old password with a differing confirmation, then a wrong old one:
						// only the second reaches the server, and is refused.
						enter("old-secret", "other-secret");
						enter("not-it", "new-secret");
						return;
					}
					captions.Add(form.Text);
					form.DialogResult = DialogResult.OK;
					// The password form is closed after the box so that the menu click's
					// ShowDialog returns.
					dialog.BeginInvoke(new Action(dialog.Close));
				});
				// One box only: the differing confirmation raised none.
				Assert.Equal(new[] { "S40116" }, captions);
			}
			// The old password still works, so nothing was changed.
			Await(async () => { await StandInBackEnd.NewGateway().LoginAsync(new NetworkCredential(login, "old-secret")); return true; });
		}
	}
}
