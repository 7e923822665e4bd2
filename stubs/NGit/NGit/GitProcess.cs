// A stand-in for the NGit library over the git command: runs git on a repository and hands back
// what it printed. Every NGit call of this stand-in goes through here.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace NGit
{
    internal sealed class GitResult
    {
        public int ExitCode;
        public byte[] Output;
        public string Error;

        public string Text => Encoding.UTF8.GetString(Output);

        public string[] Lines => Text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    internal static class GitProcess
    {
        /// <summary>
        /// Runs git with the given arguments against the repository at gitDir; throws IOException
        /// carrying git's message when it exits with an error.
        /// </summary>
        public static GitResult Run(string gitDir, byte[] input, params string[] args)
        {
            var result = TryRun(gitDir, input, null, args);
            if (result.ExitCode != 0)
                throw new IOException("git " + args.FirstOrDefault() + ": " + result.Error.Trim());
            return result;
        }

        public static GitResult TryRun(string gitDir, byte[] input, IDictionary<string, string> env, params string[] args)
        {
            var all = new List<string>();
            if (gitDir != null)
                all.Add("--git-dir=" + gitDir);
            all.AddRange(args);

            var info = new ProcessStartInfo("git", string.Join(" ", all.Select(Quote)))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
            };
            // git must never wait for a password on a terminal: a remote that asks for one fails
            // at once unless a credentials provider answered (see TransportCommand).
            info.EnvironmentVariables["GIT_TERMINAL_PROMPT"] = "0";
            if (env != null)
                foreach (var pair in env)
                    info.EnvironmentVariables[pair.Key] = pair.Value;

            using (var process = Process.Start(info))
            {
                var error = Task.Run(() => process.StandardError.ReadToEnd());
                var output = Task.Run(() =>
                {
                    var ms = new MemoryStream();
                    process.StandardOutput.BaseStream.CopyTo(ms);
                    return ms.ToArray();
                });
                if (input != null)
                    process.StandardInput.BaseStream.Write(input, 0, input.Length);
                process.StandardInput.Close();
                process.WaitForExit();
                return new GitResult { ExitCode = process.ExitCode, Output = output.Result, Error = error.Result };
            }
        }

        /// <summary>
        /// Quotes one argument for Mono's start of a process, which splits the command line by
        /// shell rules: inside double quotes only backslash and the double quote are escaped.
        /// </summary>
        static string Quote(string arg)
        {
            return "\"" + arg.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
