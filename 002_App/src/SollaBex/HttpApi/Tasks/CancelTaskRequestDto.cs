/*
 * Request to "tasks/cancel" that names the task only by its Id; its declared reply type is plain
 * object.
 */
using SollaBex.HttpApi.Infrastructure;

namespace SollaBex.HttpApi.Tasks
{
    [Route("tasks/cancel")]
    public class CancelTaskRequestDto : RequestDtoBase<object>
    {
        public CancelTaskRequestDto(int id)
        {
            Id = id;
        }

        public CancelTaskRequestDto()
        {
        }

        public int Id { get; set; }
    }
}
