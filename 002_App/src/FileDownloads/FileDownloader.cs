namespace FileDownloads
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net;
    using System.Threading.Tasks;
    using Async.Loading;

    /// <summary>
    /// The update check of the start: asks the back end
    /// (BackEndAddress in the program's App.config) for the newest version, compares it with the
    /// running one, and on request fetches that version's package into the temp folder, reporting
    /// the percentage as it goes.
    /// </summary>
    internal class FileDownloader : DownloaderBase
    {
        private readonly string address = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["BackEndAddress"].Value;

        private Version latest;

        public async Task<bool> HasChangesAsync()
        {
            using (var client = new WebClient())
                latest = Version.Parse((await client.DownloadStringTaskAsync(address + "/update/version")).Trim());
            return latest > typeof(FileDownloader).Assembly.GetName().Version;
        }

        public async Task ProcessAsync(Action<int> status = null)
        {
            using (var client = new WebClient())
            {
                if (status != null)
                    client.DownloadProgressChanged += (sender, e) => status(e.ProgressPercentage);
                await client.DownloadFileTaskAsync(address + "/update/package", Path.Combine(Path.GetTempPath(), "update-" + latest + ".bin"));
            }
        }
    }
}
