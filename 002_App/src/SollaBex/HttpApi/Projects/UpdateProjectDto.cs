/*
 * Request to "projects/update" that sends a whole ProjectDto, Id and serialized info together, and
 * has a ProjectDto as its declared reply.
 */
using SollaBex.HttpApi.Infrastructure;

namespace SollaBex.HttpApi.Projects
{
    [Route("projects/update")]
    public class UpdateProjectDto : RequestDtoBase<ProjectDto>
    {
        public ProjectDto Project { get; set; }

        public UpdateProjectDto(ProjectDto project)
        {
            Project = project;
        }

        public UpdateProjectDto()
        {
        }
    }
}
