using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FileDownloads;
using LoginFlow;
using ProjectInfos;
using SollaBex;
using SollaBex.Core;
using SollaBex.HttpApi.Projects;
using Tests.HttpApi;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests.Start
{
    /// <summary>The start tests change the stand-in server's offered version and the driver's .config, so they run alone.</summary>
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection { }

    /// <summary>
    /// The program's start against the stand-in server: in this process where the path goes on,
    /// and through tests/StartDriver (the program's own entry point in a child process, with a
    /// timer playing the user) where the path ends the program.
    /// </summary>
    [Collection("Start")]
    public class StartTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private static Control Find(Control parent, string name) => parent.Controls.Find(name, true).Single();

        private static StartupController NewController() =>
            new StartupController(new AppConfiguration(Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"), "settings")));

        /// <summary>
        /// Runs the start's continuations on the thread that pumps it. Under Mono the Windows Forms
        /// context posts to the thread that first made a control in the process, which is not
        /// the test's thread.
        /// </summary>
        private sealed class PumpContext : SynchronizationContext
        {
            private readonly System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> posted =
                new System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));

            public void RunPosted()
            {
                while (posted.TryDequeue(out var item))
                    item.Key(item.Value);
            }
        }

        /// <summary>
        /// Runs the start's task on this thread, pumping messages and its continuations until it
        /// ends, while a timer hands each modal window that opens to the user's part.
        /// </summary>
        internal static T Run<T>(Func<Task<T>> start, Action<Form> user)
        {
            var previous = SynchronizationContext.Current;
            var context = new PumpContext();
            var seen = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                        if (seen.Add(form))
                            user(form);
                };
                // Controls made during the start would put the Windows Forms context back.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    timer.Start();
                    Task<T> task = start();
                    var until = DateTime.Now.AddSeconds(60);
                    while (!task.IsCompleted && DateTime.Now < until)
                    {
                        context.RunPosted();
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    Assert.True(task.IsCompleted, "the start did not end");
                    return task.Result;
                }
                finally
                {
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }
        }

        private static void SignIn(Form form, string login, string password)
        {
            Assert.IsType<LoginForms.LoginForm>(form);
            Find(form, "S8860").Text = login;
            Find(form, "S8796").Text = password;
            ((Button)Find(form, "S8762")).PerformClick();
        }

        /// <summary>The program's own start in a child process (tests/StartDriver): its exit code and what it showed.</summary>
        private static (int Code, List<string> Lines) RunProgram(params string[] args)
        {
            string tests = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
            string driver = Path.GetFullPath(Path.Combine(tests, "..", "..", "..", "StartDriver", "bin", "Debug", "net48", "StartDriver.exe"));
            var info = new ProcessStartInfo("mono", "\"" + driver + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            using (var process = Process.Start(info))
            {
                var lines = new List<string>();
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                process.BeginOutputReadLine();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    Assert.Fail("the program did not end: " + string.Join(" / ", lines));
                }
                process.WaitForExit();
                return (process.ExitCode, lines);
            }
        }

        private static string BackEnd => StandInBackEnd.Server.Address.TrimEnd('/');

        [Fact]
        public void RegistrationRefusesAMismatchedConfirmationInTheForm()
        {
            using (var form = new LoginDialogApp.LoginForm())
            {
                string refusal = null;
                bool stayedOpen = false;
                Color confirmation = Color.Empty;
                int step = 0;
                using (var timer = new Timer { Interval = 50 })
                {
                    // Each click is posted, so this handler has returned (and the timer ticks
                    // again) while the refusal box is open.
                    timer.Tick += (s, e) =>
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible && f.Modal);
                        if (box != null)
                        {
                            refusal = box.Text;
                            box.DialogResult = DialogResult.OK;
                        }
                        else if (step == 0 && form.Visible)
                        {
                            step = 1;
                            Find(form, "S40692").Text = "dora@example.org";
                            Find(form, "S40666").Text = "one";
                            Find(form, "S40568").Text = "two";
                            form.BeginInvoke((Action)(() => ((Button)Find(form, "S40626")).PerformClick()));
                        }
                        else if (step == 1 && refusal != null)
                        {
                            step = 2;
                            stayedOpen = form.Visible;
                            confirmation = Find(form, "S40568").BackColor;
                            Find(form, "S40568").Text = "one";
                            form.BeginInvoke((Action)(() => ((Button)Find(form, "S40626")).PerformClick()));
                        }
                    };
                    timer.Start();
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                }

                Assert.Equal("S40326", refusal);
                Assert.True(stayedOpen);
                Assert.Equal(Color.FromArgb(255, 64, 0, 0), confirmation);
                Assert.Equal("one", form.GetCredential().Password);
            }
        }

        [Fact]
        public void TheSplashShowsTheUpdateCheckAndTheProgressOfAnOfferedUpdate()
        {
            Version own = StandInBackEnd.Server.Version;
            StandInBackEnd.Server.Version = new Version(99, 0);
            try
            {
                StartupController controller = NewController();
                var splash = new SplashForm(controller);
                var statuses = new List<string>();
                Label status = Field<Label>(splash, "statusLabel");
                status.TextChanged += (s, e) => statuses.Add(status.Text);
                string offer = null;
                MethodInfo check = typeof(StartupController).GetMethod("CheckForUpdatesAsync", BindingFlags.Instance | BindingFlags.NonPublic);

                Run(async () => { await (Task)check.Invoke(controller, new object[] { new FileDownloader(), splash }); return 0; },
                    box => { offer = box.Text; box.DialogResult = DialogResult.Yes; });

                Assert.Equal("S8032", offer);
                Assert.Equal("S7770", statuses[0]);
                List<int> progress = statuses.Skip(1).Select(t => int.Parse(t.Substring("S7720".Length, t.Length - "S7720".Length - "S7764".Length))).ToList();
                Assert.NotEmpty(progress);
                Assert.Equal(progress.OrderBy(p => p), progress);
                Assert.Equal(100, progress.Last());
                Assert.Equal(StandInBackEnd.Server.UpdatePackage.Length, new FileInfo(Path.Combine(Path.GetTempPath(), "update-99.0.bin")).Length);
                splash.Dispose();
            }
            finally
            {
                StandInBackEnd.Server.Version = own;
            }
        }

        [Fact]
        public async Task BehindTheSubscriptionCheckTheProjectListIsLoaded()
        {
            string login = StandInBackEnd.NewLogin();
            var gateway = await StandInBackEnd.SignedInAsync(login, "secret");
            foreach (string customer in new[] { "Ann", "Ben" })
            {
                ProjectDto project = await gateway.CreateProjectAsync();
                project.SerializedProjectInfo = ProjectInfo2.Serialize(new ProjectInfo { Customer = customer }).ToString();
                await gateway.UpdateProjectAsync(project);
            }
            // The test's own grant of the subscription package; nothing else passes the check.
            StandInBackEnd.Server.GrantPackage(login, 1);
            StartupController controller = NewController();
            var splash = new SplashForm(controller);
            // The main window takes the program's kernel, which looks for add-ins in a folder beside
            // the running program (hidden string 560); the program's build makes it, the test
            // runner's folder needs it too.
            System.IO.Directory.CreateDirectory(Application.StartupPath + Localization3.StringTable.GetFormatName(560));

            Form window = Run(() => controller.StartAsync(new FileDownloader(), splash), form => SignIn(form, login, "secret"));

            // The main window comes back, made with its controls (its docking area is made when it loads).
            Assert.IsType<App.DynamicBinding.AsyncSnapshotHost>(window);
            window.Dispose();
            Assert.Equal("S8106", Field<Label>(splash, "statusLabel").Text);
            Assert.Equal(2, Field<List<ProjectDto>>(controller.GetProfile(), "projects").Count);
            Task<ProjectInfoMapping.DocumentHost> infos = controller.GetProfile().GetProjectInfosAsync();
            Assert.True(infos.IsCompleted);
            Assert.Equal(new[] { "Ann", "Ben" }, infos.Result.GetPropertyValues("Customer"));
            splash.Dispose();
        }

        [Fact]
        public async Task AWrongPasswordIsRefusedAndEndsTheProgram()
        {
            string login = StandInBackEnd.NewLogin();
            await StandInBackEnd.SignedInAsync(login, "secret");

            var (code, lines) = RunProgram(BackEnd, "sign-in", login, "wrong");

            Assert.Equal(1, code);
            Assert.Contains("splash: S7770", lines);
            Assert.True(lines.IndexOf("splash: S7770") < lines.IndexOf("sign-in form: S9050"), string.Join(" / ", lines));
            Assert.Equal("message box: S7558 | S7462", lines.Last());
        }

        [Fact]
        public async Task ANewUserRegistersSignsInAndMeetsThePaymentMessageThatEndsTheProgram()
        {
            string login = StandInBackEnd.NewLogin();

            var (code, lines) = RunProgram(BackEnd, "register", login, "secret", "secret");

            Assert.Equal(1, code);
            Assert.Equal(new[] { "sign-in form: S9050", "registration form: S40756", "splash: S8056", "message dialog: Good news, everyone! | S7224 | OK answers OK" },
                lines.Where(l => l != "splash: S7770" && l != "splash: S49262"));
            // The registered user signs in again; still unpaid.
            var gateway = StandInBackEnd.NewGateway();
            await gateway.LoginAsync(new NetworkCredential(login, "secret"));
            Assert.DoesNotContain(await gateway.Client.SendAsync(new SollaBex.HttpApi.Paid.GetAllPackagesRequestDto()), p => p.IsSubscribed);
        }
    }
}
