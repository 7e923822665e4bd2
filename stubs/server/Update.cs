// The stand-in back end (not the product's server): the update routes the program's update check
// (FileDownloads.FileDownloader) asks. GET update/version answers Version, by default this
// server's own version number, so no newer version than the program's is offered; GET
// update/package answers the package bytes.
namespace StandInServer
{
    using System;
    using System.Net;

    public partial class BackEnd
    {
        /// <summary>The newest version offered; a test may set a higher one.</summary>
        public Version Version { get; set; } = typeof(BackEnd).Assembly.GetName().Version;

        /// <summary>The package update/package serves: blank bytes, enough to report progress.</summary>
        public byte[] UpdatePackage { get; set; } = new byte[256 * 1024];

        private void ServeUpdate(HttpListenerContext context, string path)
        {
            if (path == "update/version")
            {
                Reply(context, 200, "text/plain; charset=utf-8", Version.ToString());
                return;
            }
            if (path != "update/package")
                throw new HttpError(404, "No such route: " + path);
            context.Response.StatusCode = 200;
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = UpdatePackage.Length;
            // In pieces, so the client sees the download progress.
            for (int offset = 0; offset < UpdatePackage.Length; offset += 16 * 1024)
            {
                context.Response.OutputStream.Write(UpdatePackage, offset, Math.Min(16 * 1024, UpdatePackage.Length - offset));
                context.Response.OutputStream.Flush();
            }
            context.Response.Close();
        }
    }
}
