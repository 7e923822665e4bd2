// The stand-in back end (not the product's server): each project's git remote, a bare repository
// in GitFolder served over git's smart HTTP by Debian's `git http-backend` (a CGI program), at
// "git/<client id>/<session token>/<project id>/...", the address the program's App.config names.
// Only the signed-in owner of the project reaches it. The program reads its project from the
// remote's branch "Projects.fossil" and never creates that branch, so after each push the remote
// gets it (at master) while it is missing, and the project's information in the project list is
// read from that branch's project information entry (a new project holds only "empty-project",
// which the program sends on create, until then). A finished document task hands the project back on the
// branch "Projects.result": a commit over the project branch's tip, with its files unchanged (the
// tasks are stand-ins); the program checks that it descends from what it pushed and takes it.
// Both names are the program's settings ProjectBranch and TaskResultBranch (its App.config).
namespace StandInServer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Bson;
    using Newtonsoft.Json.Linq;

    public partial class BackEnd
    {
        /// <summary>The folder of the projects' bare repositories, "&lt;project id&gt;.git".</summary>
        public string GitFolder { get; set; } = Path.Combine(Path.GetTempPath(), "stand-in-git-" + Guid.NewGuid().ToString("N"));

        private void ServeGitRemote(HttpListenerContext context)
        {
            // git/<client id>/<session token>/<project id>/<git's own path>
            var parts = context.Request.Url.AbsolutePath.TrimStart('/').Split(new[] { '/' }, 5);
            User user = parts.Length == 5 ? SessionUser(parts[2]) : null;
            if (user == null)
                throw new HttpError(403, "Sign in first");
            int id;
            if (!int.TryParse(parts[3], out id))
                throw new HttpError(404, "No such project: " + parts[3]);
            lock (sync)
                FindProject(id, user);

            string repository = Path.Combine(GitFolder, id + ".git");
            lock (sync)
                if (!Directory.Exists(repository))
                    Git(null, "-c", "init.defaultBranch=master", "init", "--quiet", "--bare", repository);

            RunHttpBackend(context, user, "/" + id + ".git/" + parts[4]);

            if (context.Request.HttpMethod == "POST" && parts[4] == "git-receive-pack")
            {
                Git(repository, "update-ref", "refs/heads/Projects.fossil", "refs/heads/master", "");
                string info = PushedProjectInfo(repository);
                if (info != null)
                    lock (sync)
                        FindProject(id, user).SerializedProjectInfo = info;
            }
        }

        /// <summary>
        /// The project's information as the project list gives it (JSON, gzip-compressed, in base64),
        /// read from the project branch's entry of the program's project information type: the file
        /// "&lt;type guid&gt;.&lt;entry key&gt;", whose blob is BSON. Null when the branch holds none.
        /// </summary>
        private static string PushedProjectInfo(string repository)
        {
            const string projectInfoType = "3e90b875-91a3-4281-a3ea-4f87f6d2ec7a";
            string file = Git(repository, "ls-tree", "--name-only", "refs/heads/Projects.fossil").Split('\n').FirstOrDefault(f => f.StartsWith(projectInfoType + "."));
            if (file == null)
                return null;
            JObject info;
            using (var reader = new BsonDataReader(new MemoryStream(GitOutput(repository, "cat-file", "blob", "refs/heads/Projects.fossil:" + file))))
                info = JObject.Load(reader);
            var packed = new MemoryStream();
            using (var gzip = new GZipStream(packed, CompressionMode.Compress))
            {
                byte[] json = Encoding.UTF8.GetBytes(info.ToString(Formatting.None));
                gzip.Write(json, 0, json.Length);
            }
            return Convert.ToBase64String(packed.ToArray());
        }

        /// <summary>
        /// Sets the project's result branch to a new commit whose parent is the project branch's
        /// tip and whose files are that tip's; nothing when the project was never pushed.
        /// </summary>
        private void PushTaskResult(int projectId, Guid taskType)
        {
            string repository = Path.Combine(GitFolder, projectId + ".git");
            string tip = Directory.Exists(repository) ? Git(repository, "rev-parse", "--verify", "--quiet", "refs/heads/Projects.fossil") : "";
            if (tip.Length == 0)
                return;
            string commit = Git(repository, "-c", "user.name=stand-in", "-c", "user.email=stand-in@127.0.0.1",
                "commit-tree", tip + "^{tree}", "-p", tip, "-m", "Document task " + taskType);
            Git(repository, "update-ref", "refs/heads/Projects.result", commit);
        }

        /// <summary>
        /// Hands the request to git http-backend as CGI and sends back what it writes: header lines,
        /// an empty line, then the body.
        /// </summary>
        private void RunHttpBackend(HttpListenerContext context, User user, string pathInfo)
        {
            var request = context.Request;
            var info = new ProcessStartInfo("git", "http-backend")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var env = info.EnvironmentVariables;
            env["GIT_PROJECT_ROOT"] = GitFolder;
            env["GIT_HTTP_EXPORT_ALL"] = "1";
            env["PATH_INFO"] = pathInfo;
            env["REQUEST_METHOD"] = request.HttpMethod;
            env["QUERY_STRING"] = request.Url.Query.TrimStart('?');
            env["CONTENT_TYPE"] = request.ContentType ?? "";
            env["REMOTE_USER"] = user.Login;
            env["REMOTE_ADDR"] = request.RemoteEndPoint.Address.ToString();
            if (request.Headers["Content-Encoding"] != null)
                env["HTTP_CONTENT_ENCODING"] = request.Headers["Content-Encoding"];
            if (request.Headers["Git-Protocol"] != null)
                env["GIT_PROTOCOL"] = request.Headers["Git-Protocol"];

            using (var process = Process.Start(info))
            {
                var errors = process.StandardError.ReadToEndAsync();
                var input = Task.Run(() =>
                {
                    request.InputStream.CopyTo(process.StandardInput.BaseStream);
                    process.StandardInput.Close();
                });
                var output = process.StandardOutput.BaseStream;

                var response = context.Response;
                response.StatusCode = 200;
                string line;
                while ((line = ReadHeaderLine(output)).Length != 0)
                {
                    int colon = line.IndexOf(':');
                    string name = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
                    if (name.Equals("Status", StringComparison.OrdinalIgnoreCase))
                        response.StatusCode = int.Parse(value.Split(' ')[0]);
                    else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        response.ContentType = value;
                    else if (!name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        response.Headers[name] = value;
                }
                response.SendChunked = true;
                output.CopyTo(response.OutputStream);
                input.Wait();
                process.WaitForExit();
                response.Close();
            }
        }

        private static string ReadHeaderLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                if (b != '\r')
                    line.Append((char)b);
            return line.ToString();
        }

        /// <summary>Runs git and gives what it printed; a failure (a ref that already exists, say) is left as it is.</summary>
        private static string Git(string gitDir, params string[] args)
        {
            return Encoding.UTF8.GetString(GitOutput(gitDir, args)).Trim();
        }

        private static byte[] GitOutput(string gitDir, params string[] args)
        {
            var all = gitDir == null ? args : new[] { "--git-dir=" + gitDir }.Concat(args);
            var info = new ProcessStartInfo("git", string.Join(" ", all.Select(a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(info))
            {
                var errors = process.StandardError.ReadToEndAsync();
                var output = new MemoryStream();
                process.StandardOutput.BaseStream.CopyTo(output);
                errors.Wait();
                process.WaitForExit();
                return output.ToArray();
            }
        }
    }
}
