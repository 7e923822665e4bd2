/*
 * Request that creates a project from a serialized description; the Route binds it to
 * "projects/create", and the base type gives ProjectDto as its reply.
 */
using SollaBex.HttpApi.Infrastructure;

namespace SollaBex.HttpApi.Projects
{
    [Route("projects/create")]
    public class CreateProjectDto : RequestDtoBase<ProjectDto>
    {
        public string SerializedProjectInfo { get; set; }

        public CreateProjectDto(string serializedProjectInfo)
        {
            SerializedProjectInfo = serializedProjectInfo;
        }

        public CreateProjectDto()
        {
        }
    }
}
