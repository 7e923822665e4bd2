namespace Async.Loading
{
    public interface DownloaderBase
    {
        System.Threading.Tasks.Task<bool> HasChangesAsync();
        /// <summary>
        /// The status callback is optional and defaults to null, so implementations must accept a
        /// call with no progress reporting. The default is compiled into each call site.
        /// </summary>
        System.Threading.Tasks.Task ProcessAsync(System.Action<int> status = null);
    }
}
