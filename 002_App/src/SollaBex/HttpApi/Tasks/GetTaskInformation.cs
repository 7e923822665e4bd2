/*
 * Defines the parameterless tasks/info request, which answers with a list of task descriptions.
 * Each description holds a task GUID, an optional service id and an availability flag.
 */
namespace SollaBex.HttpApi.Tasks
{
    using System;
    using System.Collections.Generic;

    using SollaBex.HttpApi.Infrastructure;

    [Route("tasks/info")]
    public class GetTaskInformation : RequestDtoBase<List<DocumentTaskDescriptionDto>>
    {
        public GetTaskInformation()
        {
        }
    }

    public class DocumentTaskDescriptionDto
    {
        public DocumentTaskDescriptionDto()
        {
        }

        /// <summary>
        /// Sets all three properties at once; the parameterless constructor leaves them at their
        /// default values.
        /// </summary>
        public DocumentTaskDescriptionDto(Guid guid, int? serviceId, bool isAvailable)
        {
            this.Guid = guid;
            this.ServiceId = serviceId;
            this.IsAvailable = isAvailable;
        }

        public Guid Guid { get; set; }

        /// <summary>
        /// Nullable, so a description can carry no service id at all.
        /// </summary>
        public int? ServiceId { get; set; }

        public bool IsAvailable { get; set; }
    }
}
