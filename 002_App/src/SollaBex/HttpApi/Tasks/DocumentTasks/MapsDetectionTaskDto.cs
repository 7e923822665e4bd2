/*
 * Document task payload with no fields of its own; only the GUID in its attribute sets this task
 * type apart.
 */
namespace SollaBex.HttpApi.Tasks.DocumentTasks
{
    using SollaBex.HttpApi.Infrastructure;

    [DocumentTaskTypeGuid("CA0107A4-7FD0-4D49-B4F9-D705C2E88B6F")]
    public class MapsDetectionTaskDto : DocumentTaskDtoBase<MapsDetectionTaskDto>
    {
        public MapsDetectionTaskDto()
        {
        }
    }
}
