/*
 * Sends typed request objects to an HTTP API and hands back the typed response as a task.
 * SendAsync moves the work onto the thread pool. There, SendAsyncInternal reads the route from the
 * request's RouteAttribute, serializes the body as gzip-compressed BSON or UTF-8 JSON, and posts
 * it through a WebClient. The upload callback then completes a TaskCompletionSource. Session, when
 * set, is sent as a header on every call.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using SollaBex.HttpApi.Infrastructure;
using JsonSerialization;

namespace SollaBex.HttpApi
{
    public class Client
    {
        /// <summary>
        /// The route is appended after "/api/", so endpoint E and route packages/all post to
        /// E/api/packages/all.
        /// </summary>
        private readonly object _endpoint;
        private readonly bool _enableBson;
        /// <summary>
        /// Called once per request, so each call gets its own WebClient and header set.
        /// </summary>
        private readonly Func<WebClient> _webClientFactory;
        private readonly object _serializer;

        public string Session { get; set; }

        public Client(string endpoint, Func<WebClient> webClientFactory = null, bool enableBson = false)
        {
            _endpoint = endpoint;
            _enableBson = enableBson;
            _webClientFactory = webClientFactory ?? (() => new WebClient());


            var serializer = new ConfigurationSerializer();
            serializer.GetConverters().Add(new IdConverter());
            serializer.GetConverters().Add(new EnumConverter());
            serializer.GetConverters().Add(new CamelCaseConverter());
            _serializer = serializer;
        }

        /// <summary>
        /// Unwrap yields the inner task, so errors during serialization, such as a missing route,
        /// fault the returned task instead of throwing to the caller.
        /// </summary>
        public Task<TResp> SendAsync<TResp>(RequestDtoBase<TResp> req)
        {
            return Task.Factory
                   .StartNew(() => SendAsyncInternal(req)).Unwrap();
        }

        private Task<TResp> SendAsyncInternal<TResp>(RequestDtoBase<TResp> req)
        {
            // First throws when the request type has no RouteAttribute of its own, because inherit
            // is false.
            var route = req.GetType().GetCustomAttributes(typeof(RouteAttribute), false).OfType<RouteAttribute>().First().Route;

            var bytes = new MemoryStream();
            if (_enableBson)
            {
                // Disposing the gzip stream writes its footer before bytes.ToArray runs, and
                // MemoryStream.ToArray still works after the stream is closed.
                using (var zipStream = new GZipStream(bytes, CompressionMode.Compress))
                {
                    var bsonWriter = new BsonWriter(zipStream);
                    ((ConfigurationSerializer)_serializer).Serialize(bsonWriter, req);
                    bsonWriter.Flush();
                }
            }
            else
            {
                using (var jsonStream = new StreamWriter(bytes, Encoding.UTF8))
                {
                    var writer = new TextJsonWriter(jsonStream);
                    ((ConfigurationSerializer)_serializer).Serialize(writer, req);
                    writer.Flush();
                }
            }

            WebClient client = _webClientFactory();
            if (Session != null) client.Headers["X-ST-SESSION"] = Session;

            client.Headers["Accept"] = _enableBson ? "application/bson-gzip" : "application/json";
            if (_enableBson) client.Headers["Content-Encoding"] = "gzip";


            var tcs = new TaskCompletionSource<TResp>();
            // The handler checks for an error first, then for cancellation, and only then parses
            // the reply; it completes the task on exactly one of these paths.
            client.UploadDataCompleted += new UploadDataCompletedEventHandler(
                (sender, data) =>
                    {
                        if (data.Error != null)
                        {
                            tcs.TrySetException(data.Error);
                            return;
                        }

                        if (data.Cancelled)
                        {
                            tcs.TrySetCanceled();
                            return;
                        }


                        try
                        {
                            InputReader reader;
                            // The reply format follows the response Content-Type, not _enableBson:
                            // a value starting with application/bson is read as gzip-compressed
                            // BSON, and any other as UTF-8 JSON text.
                            if ((client.ResponseHeaders[HttpResponseHeader.ContentType]).StartsWith("application/bson"))
                            {
                                reader = new BsonReader(new GZipStream(new MemoryStream(data.Result), CompressionMode.Decompress));
                            }
                            else
                            {
                                reader = new StringJsonReader(new StringReader(Encoding.UTF8.GetString(data.Result)));
                            }

                            TResp response = ((ConfigurationSerializer)_serializer).Deserialize<TResp>(reader);
                            tcs.TrySetResult(response);
                        }
                        catch (Exception ex)
                        {
                            // A parse failure faults the task instead of escaping the event
                            // handler.
                            tcs.TrySetException(ex);
                        }
                    });
            // Returns at once; the task completes when the handler above runs.
            client.UploadDataAsync(new Uri(_endpoint + "/api/" + route), bytes.ToArray());
            return tcs.Task;
        }
    }
}
