/*
 * Request with no fields for "projects/get", whose reply is a list of ProjectDto objects.
 */
using System.Collections.Generic;
using SollaBex.HttpApi.Infrastructure;

namespace SollaBex.HttpApi.Projects
{
    [Route("projects/get")]
    public class GetProjectsDto : RequestDtoBase<GetProjectsResponse> { }

    /// <summary>
    /// The reply is itself a List, not a wrapper holding one; the constructor taking an enumerable
    /// copies the given projects into it.
    /// </summary>
    public class GetProjectsResponse : List<ProjectDto>
    {
        public GetProjectsResponse(IEnumerable<ProjectDto> projects): base(projects)
        {
        }

        public GetProjectsResponse()
        {
        }
    }
}
