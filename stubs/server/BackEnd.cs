// The stand-in back end (not the product's server): an HttpListener on 127.0.0.1 that answers the
// POST routes "api/<route>" named by the [Route] attributes of SollaBex.HttpApi's request types,
// from state kept in memory (Routes.cs). Tests start it in-process; Program.cs wraps it as an exe.
namespace StandInServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Bson;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;

    public partial class BackEnd : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Route> routes = new Dictionary<string, Route>();
        private readonly List<KeyValuePair<string, Action<HttpListenerContext>>> prefixes = new List<KeyValuePair<string, Action<HttpListenerContext>>>();
        private readonly JsonSerializerSettings settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

        /// <summary>"http://127.0.0.1:port/".</summary>
        public string Address { get; }

        public BackEnd(int port)
        {
            Address = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Address);
            MapRoutes();
            MapPrefix("git/", ServeGitRemote);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Hands every request whose path (without its leading slash) starts with the prefix to the
        /// handler, ahead of the API routes; for routes outside "api/" (the projects' git remotes).
        /// </summary>
        public void MapPrefix(string prefix, Action<HttpListenerContext> handler)
        {
            lock (prefixes)
                prefixes.Add(new KeyValuePair<string, Action<HttpListenerContext>>(prefix, handler));
        }

        private void Map(string route, bool needsSession, Func<JObject, User, object> handler)
        {
            routes.Add(route, new Route { NeedsSession = needsSession, Handler = handler });
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                Action<HttpListenerContext> prefixHandler;
                lock (prefixes)
                    prefixHandler = prefixes.Where(p => path.StartsWith(p.Key, StringComparison.Ordinal)).Select(p => p.Value).FirstOrDefault();
                if (prefixHandler != null)
                {
                    prefixHandler(context);
                    return;
                }
                if (path.StartsWith("update/", StringComparison.Ordinal) && context.Request.HttpMethod == "GET")
                {
                    ServeUpdate(context, path);
                    return;
                }
                if (path.StartsWith("pay/", StringComparison.Ordinal) && context.Request.HttpMethod == "GET")
                {
                    Reply(context, 200, "text/plain; charset=utf-8", "Stand-in payment page: this server takes no payment, and every user stays unpaid.");
                    return;
                }
                Route route;
                if (!path.StartsWith("api/", StringComparison.Ordinal) || !routes.TryGetValue(path.Substring(4), out route))
                    throw new HttpError(404, "No such route: " + path);
                if (context.Request.HttpMethod != "POST")
                    throw new HttpError(405, "POST only");

                User user = null;
                if (route.NeedsSession)
                {
                    user = SessionUser(context.Request.Headers["X-ST-SESSION"]);
                    if (user == null)
                        throw new HttpError(401, "No valid session in X-ST-SESSION");
                }
                object result = route.Handler(ReadBody(context.Request), user);
                Reply(context, 200, "application/json; charset=utf-8", JsonConvert.SerializeObject(result, settings));
            }
            catch (HttpError e)
            {
                Reply(context, e.Status, "text/plain; charset=utf-8", e.Message);
            }
            catch (Exception e)
            {
                Reply(context, 500, "text/plain; charset=utf-8", e.ToString());
            }
        }

        /// <summary>JSON, or gzip-compressed BSON when the body says "Content-Encoding: gzip".</summary>
        private static JObject ReadBody(HttpListenerRequest request)
        {
            try
            {
                if (string.Equals(request.Headers["Content-Encoding"], "gzip", StringComparison.OrdinalIgnoreCase))
                {
                    using (var reader = new BsonDataReader(new GZipStream(request.InputStream, CompressionMode.Decompress)))
                        return JObject.Load(reader);
                }
                string text;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    text = reader.ReadToEnd();
                return text.Trim().Length == 0 ? new JObject() : JObject.Parse(text);
            }
            catch (JsonException e)
            {
                throw new HttpError(400, "Bad request body: " + e.Message);
            }
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (HttpListenerException)
            {
                // The client went away.
            }
        }

        private class Route
        {
            public bool NeedsSession;
            public Func<JObject, User, object> Handler;
        }

        private class HttpError : Exception
        {
            public readonly int Status;

            public HttpError(int status, string message) : base(message)
            {
                Status = status;
            }
        }
    }
}
