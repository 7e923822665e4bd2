/*
 * Request to "projects/delete" naming the project only by its numeric Id; its declared reply type
 * is plain object.
 */
using SollaBex.HttpApi.Infrastructure;

namespace SollaBex.HttpApi.Projects
{
    [Route("projects/delete")]
    public class DeleteProjectDto : RequestDtoBase<object>
    {
        public int Id { get; set; }

        public DeleteProjectDto(int id)
        {
            Id = id;
        }

        public DeleteProjectDto()
        {
        }
    }
}
