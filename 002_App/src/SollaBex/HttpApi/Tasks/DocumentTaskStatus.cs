/*
 * Task states: Pending is 0 and the default, followed by Running, Completed, and Failed at 3.
 */
namespace SollaBex.HttpApi.Tasks
{
    public enum DocumentTaskStatus
    {
        Pending,
        Running,
        Completed,
        Failed
    }
}
