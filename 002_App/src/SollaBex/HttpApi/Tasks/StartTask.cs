/*
 * Request and response types for starting a document task and asking for a task's status.
 * StartTaskDto is sent to tasks/new with a project id and a task payload and is answered by
 * StartTaskResponseDto holding an int id. GetDocumentTaskStatusDto, keyed by an int id, goes to
 * tasks/status.
 */
namespace SollaBex.HttpApi.Tasks
{
    using SollaBex.HttpApi.Infrastructure;

    [Route("tasks/new")]
    public class StartTaskDto : RequestDtoBase<StartTaskResponseDto>
    {
        public StartTaskDto(int projectId, DocumentTaskDtoBase task)
        {
            this.ProjectId = projectId;
            this.Task = task;
        }

        public StartTaskDto()
        {
        }

        public int ProjectId { get; set; }

        /// <summary>
        /// Typed as the non-generic base, so this request type does not fix which kind of task it
        /// carries.
        /// </summary>
        public DocumentTaskDtoBase Task { get; set; }
    }

    /// <summary>
    /// T must be a reference type and only shapes the response DocumentTaskStatusDto&lt;T&gt;; the
    /// request itself carries just the id.
    /// </summary>
    [Route("tasks/status")]
    public class GetDocumentTaskStatusDto<T> : RequestDtoBase<DocumentTaskStatusDto<T>>
        where T : class
    {
        public GetDocumentTaskStatusDto()
        {
        }

        public GetDocumentTaskStatusDto(int id)
        {
            this.Id = id;
        }

        public int Id { get; set; }
    }

    public class StartTaskResponseDto
    {
        public StartTaskResponseDto(int id)
        {
            this.Id = id;
        }

        public StartTaskResponseDto()
        {
        }

        public int Id { get; set; }
    }
}
