/*
 * Works out per-user storage paths. The constructor initializes Diagnostics2, then appends a
 * string-table entry to the local application data folder to form the base path, and derives the
 * data and log paths from that base. Base and data paths have private setters and are fixed at
 * construction, while label and log path can be changed by callers afterwards.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AppDataStorage
{
    public partial class PathSettings
    {
        private string basePath;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetBasePath() { return this.basePath; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBasePath(String a) { this.basePath = a; }
        /// <summary>
        /// The constructor never sets label, so GetLabel returns null until SetLabel is called.
        /// </summary>
        private string label;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetLabel() { return this.label; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLabel(string a) { this.label = a; }
        private string logPath;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetLogPath() { return this.logPath; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLogPath(string a) { this.logPath = a; }
        private string dataPath;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetDataPath() { return this.dataPath; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDataPath(String a) { this.dataPath = a; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PathSettings()
        {
            InitializeRuntime();
            PrepareInstance(this);
            // The base path must be set first, because the next two lines read it back through
            // GetBasePath; Path.Combine returns the second part unchanged if that part is rooted.
            SetBasePath((string)CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.LocalApplicationData), Localization3.StringTable.GetFormatName(196970)));
            SetDataPath((string)CombinePaths(GetBasePath(), Localization3.StringTable.GetFormatName(196994)));
            SetLogPath((string)CombinePaths(GetBasePath(), Localization3.StringTable.GetFormatName(197018)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTimestamp()
        {
            return DateTime.Now.ToString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void InitializeRuntime()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpecialFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePaths(Object obj, Object obj2)
        {
            // Both arguments must be strings or null, since any other type throws
            // InvalidCastException, and Path.Combine throws ArgumentNullException when either is
            // null.
            return Path.Combine((string)obj, (string)obj2);
        }
        internal static void PrepareInstance(object a) { }
    }
}
