/*
 * Decompresses each project's serialized ProjectInfo at construction, then returns one named
 * property's value as text for every project.
 */
using SollaBex.Core;
using SollaBex.HttpApi.Projects;
using System.Collections.Generic;
using System.Linq;

namespace ProjectInfoMapping
{
    class ProjectInfoList : DocumentHost
    {
        readonly List<ProjectInfo> projectInfos;
    
        public ProjectInfoList(IEnumerable<ProjectDto> dtos)
        {
            projectInfos = dtos.
                Select(e => e.SerializedProjectInfo.DeserializeGzip<ProjectInfo>()).ToList();
        }
        
        public IEnumerable<string> GetPropertyValues(string param)
        { 
            // First throws on an unknown property name, and the string concatenation turns a null
            // value into empty text.
            return projectInfos.
                Select(el => typeof(ProjectInfo).GetProperties()
                    .First(p=>p.Name==param)
                    .GetValue(el, null) + "");
        }
    }
}
