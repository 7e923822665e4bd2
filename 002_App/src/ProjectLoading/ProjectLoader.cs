/*
 * Fetches project records from a ProjectService and caches them, then wraps the cached records in
 * a ProjectInfoList, fetching first if nothing is cached yet.
 */
using SollaBex.Core;
using SollaBex.HttpApi;
using SollaBex.HttpApi.Projects;
using ProjectInfoMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selralin;

namespace ProjectLoading
{
    public class ProjectLoader
    {
        readonly object listManager;
        
        /// <summary>
        /// Filled by GetProjectsAsync; each call to it refetches and replaces this list.
        /// </summary>
        List<ProjectDto> projects;
        
        public ProjectLoader(Docking.Native.ProjectService listManager)
        {
            if (listManager == null)
                throw new ArgumentNullException("listManager");
        
            this.listManager = listManager;
        }

        public async Task<IEnumerable<ProjectDto>> GetProjectsAsync()
        {
            var listManager = (Docking.Native.ProjectService) this.listManager;
            projects = (await listManager.GetProjectsAsync(false)).ToList();
            
            return projects;
        }

        public async Task<DocumentHost> GetProjectInfosAsync()
        {
            // Loads only on first use, so later calls reuse the cached records until
            // GetProjectsAsync runs again.
            if (projects == null)
                await GetProjectsAsync();
        
            return new ProjectInfoList(projects);
        }
    }
}
