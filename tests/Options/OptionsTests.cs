using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Options;
using Indexing;
using Localization3;
using Persistence.Storage;
using SollaBex2;
using Xunit;
using IniFiles;

namespace Tests.Options
{
    /// <summary>
    /// A start of the program's options in a folder of its own: the per-user data folder
    /// (XDG_DATA_HOME under Mono) points at a new temporary folder, and SollaBexLauncher's static
    /// constructor runs again, as it does when the program starts.
    /// </summary>
    internal sealed class OptionsHome
    {
        static OptionsHome()
        {
            // The first run of the static constructor happens here, in a folder of its own, so a
            // later Start is the only start in its folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewFolder());
            // RunClassConstructor runs the initializer at most once per process; Start calls
            // TypeInitializer.Invoke so that it runs again each time.
            RuntimeHelpers.RunClassConstructor(typeof(SollaBexLauncher).TypeHandle);
        }

        /// <summary>
        /// Each OptionsHome gets a folder of its own, so every test's INI file starts out absent.
        /// </summary>
        public readonly string Root = NewFolder();

        private static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public void Start()
        {
            // Set before the initializer runs, since the INI path is taken from the data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
            typeof(SollaBexLauncher).TypeInitializer.Invoke(null, null);
        }

        /// <summary>
        /// Asked of the launcher's current host each time, so it follows the latest Start.
        /// </summary>
        public string IniPath => SollaBexLauncher.GetCurrentHost().GetDataPath();

        /// <summary>A value of the INI file, read through a new IniFile over it.</summary>
        public string Read(string section, string key) => new IniFile(IniPath).ReadValue(section, key);

        /// <summary>
        /// Both names come from the string table, so the INI entries are checked by index rather
        /// than by literal text.
        /// </summary>
        public string Read(int section, int key) => Read(StringTable.GetFormatName(section), StringTable.GetFormatName(key));

        /// <summary>
        /// The as-cast gives null for a store of another type, so a wrong index shows up as a
        /// NullReferenceException in the test.
        /// </summary>
        public static T Store<T>(ResourceIndex index) where T : class => SollaBexLauncher.GetOptionsByKind()[index] as T;
    }

    /// <summary>The option tests change the process's data folder and the launcher's static state, so they run alone.</summary>
    [CollectionDefinition("Options", DisableParallelization = true)]
    public class OptionsCollection { }

    [Collection("Options")]
    public class OptionsTests
    {
        private static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>
        /// Runs the action while a timer answers the first modal window that opens (a message
        /// box) with the given result; returns whether one was offered.
        /// </summary>
        private static bool AnswerMessageBox(DialogResult answer, Action action) => AnswerModal(() => answer, action);

        private static bool AnswerModal(Func<DialogResult> answer, Action action)
        {
            bool offered = false;
            // A Windows Forms timer ticks only while the UI thread pumps messages, as a modal
            // window's own loop does, so it can answer a window opened inside the action.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Until a modal window is open the tick returns at once and the timer polls
                    // again after 100 ms.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box == null) return;
                    offered = true;
                    // Stopped before answering, so at most one modal window is answered.
                    timer.Stop();
                    // Setting DialogResult on a modal form closes it and returns that result from
                    // its ShowDialog.
                    box.DialogResult = answer();
                };
                timer.Start();
                action();
            }
            // False when the action ended without any modal window opening.
            return offered;
        }

        /// <summary>As DocumentPresenter.OnOutlineApplied: the accepted stores become current and are saved.</summary>
        private static CacheViewerForm OpenDialog()
        {
            var form = new CacheViewerForm();
            form.DialogAccepted += value =>
            {
                // The dialog hands over the whole map of stores; they replace the launcher's and
                // are written to the INI file at once.
                SollaBexLauncher.SetOptionsByKind((Dictionary<ResourceIndex, IPersistable>)value);
                SollaBexLauncher.SaveAllOptions();
            };
            form.Show();
            // Lets the new form handle its pending messages before the test reads its controls.
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void FirstStartKeepsTheDefaultsAndWritesThemToTheIniFile()
        {
            var home = new OptionsHome();
            // Start must run before Store or IniPath are used, since it makes the stores and the
            // host.
            home.Start();

            Assert.True(File.Exists(home.IniPath));
            var viewer = OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.Viewer);
            var navigation = OptionsHome.Store<App.Graphing.Styling.ViewerSettings>(ResourceIndex.GraphStyle);
            Assert.Equal(10, viewer.MainScrollSpeed);
            Assert.False(viewer.ShowEditMessage);
            Assert.Equal(10, navigation.RotationSensivity);
            // Each store wrote its defaults through the INI-file calls.
            Assert.Equal("10", home.Read(199992, 200004));
            Assert.Equal("False", home.Read(200038, 200050));
            // Colours are stored as their ARGB integer in decimal.
            Assert.Equal(Color.White.ToArgb().ToString(), home.Read(204708, 204734));
            Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb().ToString(), home.Read(201584, 201612));
            Assert.Equal(Color.White.ToArgb().ToString(), home.Read(StringTable.GetFormatName(203566), "UiBackColor"));
            Assert.Equal("10", home.Read(StringTable.GetFormatName(204058), "UiRotationSensivity"));
        }

        [Fact]
        public void OkWritesTheChangedColourCheckBoxAndSensitivity()
        {
            var home = new OptionsHome();
            home.Start();
            CacheViewerForm form = OpenDialog();
            Color colour = Color.FromArgb(255, 10, 20, 30);
            // The controls show the defaults: the box unchecked and the slider at 10.
            Assert.False(Get<CheckBox>(form, "previewPath").Checked);
            Assert.Equal(10, Get<TrackBar>(form, "fileName").Value);

            // A click on the 3D view's background swatch opens the colour dialog, where the
            // colour is picked; then the edit-warning box and the rotation slider.
            ColorDialog picker = Get<ColorDialog>(form, "hostControl");
            // The swatch's OnClick is protected, so it is invoked through reflection; the answer
            // sets the picker's colour before returning OK, and the form reads that colour once
            // the dialog closes.
            Label swatch = Get<Label>(form, "filterText");
            Assert.True(AnswerModal(() => { picker.Color = colour; return DialogResult.OK; },
                () => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(swatch, new object[] { EventArgs.Empty })));
            Assert.Equal(colour.ToArgb(), swatch.BackColor.ToArgb());
            Get<CheckBox>(form, "previewPath").Checked = true;
            Get<TrackBar>(form, "fileName").Value = 37;
            Get<Button>(form, "slot022").PerformClick();

            Assert.False(form.Visible);
            Assert.Equal(colour.ToArgb().ToString(), home.Read(StringTable.GetFormatName(203566), "UiBackColor"));
            Assert.Equal("True", home.Read(200038, 200050));
            Assert.Equal("37", home.Read(StringTable.GetFormatName(204058), "UiRotationSensivity"));
            var navigation = OptionsHome.Store<App.Graphing.Styling.ViewerSettings>(ResourceIndex.Navigation);
            Assert.Equal(colour.ToArgb(), navigation.BackColor.ToArgb());
            Assert.Equal(37, navigation.RotationSensivity);
            Assert.True(OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.General).ShowEditMessage);
            form.Dispose();
        }

        [Fact]
        public void CancelLeavesTheOptionsAsTheyWere()
        {
            var home = new OptionsHome();
            home.Start();
            // The file as the first start wrote it; a cancel must leave it byte for byte.
            byte[] before = File.ReadAllBytes(home.IniPath);
            CacheViewerForm form = OpenDialog();
            bool accepted = false;
            // A second handler after the one OpenDialog adds; it would see any accept too.
            form.DialogAccepted += value => accepted = true;

            Get<CheckBox>(form, "previewPath").Checked = true;
            // The swatch colour is set directly, without the colour dialog.
            Get<Label>(form, "filterText").BackColor = Color.Red;
            Get<Button>(form, "slot023").PerformClick();

            Assert.False(form.Visible);
            Assert.False(accepted);
            Assert.False(OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.Viewer).ShowEditMessage);
            Assert.Equal(Color.White.ToArgb(), OptionsHome.Store<App.Graphing.Styling.ViewerSettings>(ResourceIndex.GraphStyle).BackColor.ToArgb());
            Assert.Equal(before, File.ReadAllBytes(home.IniPath));
            form.Dispose();
        }

        [Fact]
        public void ASensitivityPastFiftyIsShownAndSavedAsFifty()
        {
            var home = new OptionsHome();
            home.Start();
            // Set past the slider's range before the dialog reads it.
            OptionsHome.Store<App.Graphing.Styling.ViewerSettings>(ResourceIndex.GraphStyle).RotationSensivity = 80;
            CacheViewerForm form = OpenDialog();
            TrackBar rotation = Get<TrackBar>(form, "fileName");

            // The slider shows the value clamped to its maximum of 50.
            Assert.Equal(50, rotation.Value);
            // TrackBar rejects a value past Maximum with ArgumentOutOfRangeException, an
            // ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => rotation.Value = 51);
            Get<Button>(form, "slot022").PerformClick();

            // Saving writes the clamped 50 back, so the store no longer holds 80.
            Assert.Equal(50, OptionsHome.Store<App.Graphing.Styling.ViewerSettings>(ResourceIndex.GraphStyle).RotationSensivity);
            Assert.Equal("50", home.Read(StringTable.GetFormatName(204058), "UiRotationSensivity"));
            form.Dispose();
        }

        [Fact]
        public void ABrokenOptionsFileOffersTheResetWhichRestoresTheDefaults()
        {
            var home = new OptionsHome();
            home.Start();
            // The store of the first start, compared with the one after the reset.
            var viewer = OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.Viewer);
            // Replaces the whole file with a single entry whose value is not a number, so the next
            // start finds the file broken.
            File.WriteAllText(home.IniPath, "[" + StringTable.GetFormatName(199604) + "]\r\n" + StringTable.GetFormatName(199616) + "=fast\r\n");

            // The second start offers the reset in a message box; answering Yes accepts it.
            bool offered = AnswerMessageBox(DialogResult.Yes, home.Start);

            Assert.True(offered);
            // The reset builds new store objects rather than editing the old ones.
            Assert.NotSame(viewer, OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.Viewer));
            Assert.Equal(10, OptionsHome.Store<Localization2.ViewerSettings>(ResourceIndex.Viewer).MainScrollSpeed);
            Assert.Equal("10", home.Read(199992, 200004));
            Assert.DoesNotContain("fast", File.ReadAllText(home.IniPath));
        }
    }
}
