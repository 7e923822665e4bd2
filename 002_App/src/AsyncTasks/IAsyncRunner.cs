/*
 * Contract that runs an ICommandItem as a Task and can create new command items.
 */
namespace AsyncTasks
{
    using System.Threading.Tasks;
    using Jobs;

    public interface IAsyncRunner
    {
        Task RunAsync(ICommandItem command);

        ICommandItem CreateJob();
    }
}
