/*
 * Parameters for a document task that applies a solution, given as a SolutionId and a VersionGuid;
 * the attribute's GUID tags this task type.
 */
using System;
using SollaBex.HttpApi.Infrastructure;

namespace SollaBex.HttpApi.Tasks.DocumentTasks
{
    [DocumentTaskTypeGuid("105C7279-F300-422A-AEE5-1947E9A08B32")]
    public class ApplySolutionTaskDto : DocumentTaskDtoBase<ApplySolutionTaskDto>
    {
        public int SolutionId { get; set; }
        public Guid VersionGuid { get; set; }
    }
}
