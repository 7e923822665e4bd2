/*
 * Opens a target string through the operating system shell. Launch passes it through LaunchCore to
 * StartProcess, which builds a ProcessStartInfo from the string, turns on shell execution,
 * attaches it to a new Process and starts it. The Process object is not kept, and the result of
 * Start is discarded.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ShellLauncher
{
    public partial class ProcessLauncher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Launch(object target) => LaunchCore(target);

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void StartProcess(object target)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo((string)target);
			// With shell execution on, the string may name a document or URL that opens in its
			// associated program, not only an executable.
			SetShellExecute(startInfo, true);
			Process process = new Process();
			SetStartInfo(process, startInfo);
			RunProcess(process);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public ProcessLauncher()
		{
			InitializeRuntime();
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LaunchCore(object target) => StartProcess(target);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetShellExecute(object startInfo, bool value) => ((ProcessStartInfo)startInfo).UseShellExecute = value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartInfo(object process, object startInfo) => ((Process)process).StartInfo = (ProcessStartInfo)startInfo;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool RunProcess(object process) => ((Process)process).Start();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime() => Diagnostics2.Bootstrapper.Initialize();
		internal static void InitializeInstance(object a) { }
	}
}
