/*
 * Pairs a project's numeric Id with its serialized info string; it serves as the reply to create
 * and update and as each element of the project list.
 */
namespace SollaBex.HttpApi.Projects
{
    public class ProjectDto
    {
        public int Id { get; set; }
        public string SerializedProjectInfo { get; set; }

        public ProjectDto(int id, string serializedProjectInfo)
        {
            Id = id;
            SerializedProjectInfo = serializedProjectInfo;
        }

        public ProjectDto()
        {
        }
    }
}
