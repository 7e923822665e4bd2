/*
 * Document task payload with no fields of its own; only the GUID in its attribute sets this task
 * type apart.
 */
namespace SollaBex.HttpApi.Tasks.DocumentTasks
{
    using SollaBex.HttpApi.Infrastructure;

    [DocumentTaskTypeGuid("B186222C-3D04-4FC6-988D-8AA9187329FC")]
    public class EcuDetectionTaskDto : DocumentTaskDtoBase<EcuDetectionTaskDto>
    {
        public EcuDetectionTaskDto()
        {
        }
    }
}
