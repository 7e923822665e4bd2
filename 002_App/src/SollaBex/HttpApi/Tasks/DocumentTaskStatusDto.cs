/*
 * Reports one document task's state: its Id, status, progress, error text, typed results, and
 * whether the project has changes. The class constraint restricts T to reference types, so Results
 * may be null.
 */
namespace SollaBex.HttpApi.Tasks
{
    public class DocumentTaskStatusDto<T> where T : class
    {
        public int Id { get; set; }
        public DocumentTaskStatus Status { get; set; }
        public int Progress { get; set; }
        /// <summary>
        /// Holds error text as a plain string rather than an exception object.
        /// </summary>
        public string Exception { get; set; }
        public T Results { get; set; }
        public bool ProjectHasChanges { get; set; }

        public DocumentTaskStatusDto()
        {
        }

        public DocumentTaskStatusDto(int id, DocumentTaskStatus status, int progress, string exception, T results, bool projectHasChanges)
        {
            Id = id;
            Status = status;
            Progress = progress;
            Exception = exception;
            Results = results;
            ProjectHasChanges = projectHasChanges;
        }
}
}
