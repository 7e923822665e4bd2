/*
 * Request payload for a diff-merge document task, carrying two diff identifiers and a flag
 * choosing which diff is prioritized.
 */
namespace SollaBex.HttpApi.Tasks.DocumentTasks
{
    using System;

    using SollaBex.HttpApi.Infrastructure;

    [DocumentTaskTypeGuid("957DFC66-BF62-4DC0-9E80-AA0FC3718105")]
    public class DiffMergeTaskDto : DocumentTaskDtoBase<DiffMergeTaskDto>
    {
        public DiffMergeTaskDto()
        {
        }

        public Guid MyDiff { get; set; }

        public Guid OtherDiff { get; set; }

        /// <summary>
        /// Left unset, this is false, so MyDiff is not the prioritized diff.
        /// </summary>
        public bool IsMyDiffPrioritized { get; set; }
    }
}
