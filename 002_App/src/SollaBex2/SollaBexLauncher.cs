/*
 * Sets up the application's shared settings once, in the static constructor, before any member is
 * used. It starts diagnostics, builds the path settings and an IniFile on their data path, and
 * fills a dictionary of persistable option stores keyed by ResourceIndex. It then either saves
 * defaults or loads the stores, and formats the version string. Other code reads the stores
 * through GetOptionsByKind or its alias getters and writes them back with SaveAllOptions. If
 * loading fails, the user may reset the data file or the process exits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace SollaBex2
{
    public static class SollaBexLauncher
    {
        public const string ApplicationName = "SollaBex";
        /// <summary>
        /// Declared as object but assigned a formatted String once in the static constructor; the
        /// version byte readers cast it back to String.
        /// </summary>
        public static readonly object VersionString;
        private static AppDataStorage.PathSettings currentHost;
        private static global::IniFiles.IniFile currentOptions;

        private static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> optionsByKind;

        public static AppDataStorage.PathSettings GetCurrentHost()
        {
            return currentHost;
        }

        private static void SetCurrentHost(Object value)
        {
            currentHost = (AppDataStorage.PathSettings)value;
        }

        public static global::IniFiles.IniFile GetCurrentOptions()
        {
            return currentOptions;
        }

        private static void SetCurrentOptions(Object value)
        {
            currentOptions = (global::IniFiles.IniFile)value;
        }

        public static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> GetOptionsByKind()
        { return optionsByKind; }

        public static void SetOptionsByKind(Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> value)
        { optionsByKind = value; }

        // The callers' other names for GetOptionsByKind.
        public static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> GetResources() => optionsByKind;
        public static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> GetSettings() => optionsByKind;
        public static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> GetOptions() => optionsByKind;
        public static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> LoadSettings() => optionsByKind;
        public static Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> GetStoresByKind() => optionsByKind;

        static SollaBexLauncher()
        {
            Version version;

            Diagnostics2.Bootstrapper.Initialize();

            SetCurrentHost(new AppDataStorage.PathSettings());
            // The IniFile is built from the path settings, so currentHost must be set first.
            SetCurrentOptions(new global::IniFiles.IniFile(GetCurrentHost().GetDataPath()));

            // Runs before the version is formatted; if the user declines a reset, Environment.Exit
            // is called from inside this static constructor.
            InitializeStores();

            version = Assembly.GetExecutingAssembly().GetName().Version;
            // The format receives the assembly version's Major, Minor and Build numbers.
            VersionString = String.Format(Localization3.StringTable.GetFormatName(189378), version.Major, version.Minor, version.Build);
        }

        public static byte ReadFirstVersionByte()
        {
            String[] parts;
            byte result;

            parts = ((String)VersionString).Split(new[]{'.'});
            // Packs the first two dot-separated parts into one byte, the first in the high four
            // bits and the second in the low four. For example, parts 2 and 3 give (2 << 4) | 3 =
            // 35.
            result = (byte)((Byte.Parse(parts[0]) << 4) | Byte.Parse(parts[1]));
            return result;
        }

        public static byte ReadSecondVersionByte()
        {
            String[] parts;
            byte result;

            parts = ((String)VersionString).Split(new[]{'.'});
            // Packs the third and fourth parts the same way, so VersionString must split into at
            // least four parts here.
            result = (byte)((Byte.Parse(parts[2]) << 4) | Byte.Parse(parts[3]));
            return result;
        }

        private static void InitializeStores()
        {
            Localization2.ViewerSettings viewerSettings;
            DiffViewer.DiffColorSettings diffColorSettings;
            App.Grid5.GridColorScheme gridColorScheme;
            App.Graphing.Styling.ViewerSettings graphSettings;
            Boolean resetConfirmed;

            // A fresh dictionary is made on every call, so the recursive call after a reset can
            // Add the same keys without a duplicate-key exception.
            SetOptionsByKind(new Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable>());

            {
                viewerSettings = new Localization2.ViewerSettings();

                GetOptionsByKind().Add(Indexing.ResourceIndex.Viewer, viewerSettings);

            }

            {
                diffColorSettings = new DiffViewer.DiffColorSettings();

                GetOptionsByKind().Add(Indexing.ResourceIndex.DiffColors, diffColorSettings);

            }

            {
                gridColorScheme = new App.Grid5.GridColorScheme();

                GetOptionsByKind().Add(Indexing.ResourceIndex.GridColors, gridColorScheme);

            }

            {
                graphSettings = new App.Graphing.Styling.ViewerSettings();

                GetOptionsByKind().Add(Indexing.ResourceIndex.GraphStyle, graphSettings);

            }

            // With no data file, every store saves its freshly constructed values and nothing is
            // loaded.
            if (!File.Exists(GetCurrentHost().GetDataPath()))
            {
                foreach (global::Persistence.Storage.IPersistable store in GetOptionsByKind().Values)
                {
                    store.Save();
                }
                return;
            }

            try
            {
                // An exception from any store's Load drops into the reset prompt below.
                foreach (global::Persistence.Storage.IPersistable store in GetOptionsByKind().Values)
                {
                    store.Load();
                }
            }
            catch (Exception)
            {
                resetConfirmed = MessageBox.Show(Localization3.StringTable.GetFormatName(189428), Localization3.StringTable.GetFormatName(189582), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;

                // Yes deletes the data file and calls InitializeStores again, which then takes the
                // no-file branch and saves defaults; No ends the process with exit code 0.
                if (resetConfirmed)
                {
                    File.Delete(GetCurrentHost().GetDataPath());
                    InitializeStores();
                }
                else
                    Environment.Exit(0);
            }
        }

        public static void SaveAllOptions()
        {
                // Saves every registered store in the dictionary's enumeration order.
                foreach (global::Persistence.Storage.IPersistable store in GetOptionsByKind().Values)
                {
                    store.Save();
                }
        }

        public static void CheckEditorOptions()
        {
                // The indexer throws if the Viewer key is absent; the as cast gives null if the
                // entry is not a ViewerSettings.
                Localization2.ViewerSettings viewerSettings = GetOptionsByKind()[Indexing.ResourceIndex.Viewer] as Localization2.ViewerSettings;

                // The information box is shown only while ShowEditMessage is true.
                if (!viewerSettings.ShowEditMessage)
                    return;

                // The message text comes from the viewer's Language, cast to LanguageInfo; the
                // caption comes from the string table.
                MessageBox.Show(((Text.Rendering.LanguageInfo)viewerSettings.Language).GetWarningMessage(Enumerations.WarningCode.InformationEditWarning), Localization3.StringTable.GetFormatName(189606), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
