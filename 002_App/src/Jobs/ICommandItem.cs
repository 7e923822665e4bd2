/*
 * Command that executes, clones itself, and carries a Description.
 */
namespace Jobs
{
    public interface ICommandItem
    {
        void Execute();

        ICommandItem Clone();

        string Description { get; }
    }
}
