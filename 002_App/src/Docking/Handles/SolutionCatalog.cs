/*
 * Finds server-side solutions that fit the open project and applies the one the user picks.
 * LoadOrUpdateSolutionsBaseAsync runs LoadJobsAsync under a progress display, which caches
 * solutions matched by the project hash in _solutions and every service in Services.
 * ApplySolutionAsync shows that cache in SolutionPickerForm. When the cache is empty or not yet
 * loaded, it shows the server's whole solution list filtered by Applicable instead. A pick must
 * pass CheckSolutionAvailable, which reads Services and the subscribed packages, before an
 * ApplySolutionTaskDto is executed against the current target's DiffRom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Docking.Native;
using DumpDiffBytes;
using Localization3;
using SollaBex.Core;
using SollaBex.HttpApi.Paid;
using SollaBex.HttpApi.Tasks.DocumentTasks;
using SolutionPicker;

namespace Docking.Handles
{
    public class SolutionCatalog
    {
        private readonly ProjectService _client;

        /// <summary>
        /// Solutions matched by project hash. This stays null until LoadJobsAsync runs, and
        /// ApplySolutionAsync picks its branch by whether it is null or empty.
        /// </summary>
        private List<SolutionDto> _solutions;

        /// <summary>
        /// Every service from the server, filled by LoadJobsAsync. CheckSolutionAvailable and
        /// IsServiceLicensed look services up here by id.
        /// </summary>
        private List<ServiceDto> services;

        public List<ServiceDto> Services
        {
            get { return services; }
            private set { services = value; }
        }

        public SolutionCatalog(ProjectService a)
        {
            _client = a;
        }

        /// <summary>
        /// Returns true only when the hash lookup found at least one solution. Services is
        /// refreshed by the same call.
        /// </summary>
        public async Task<bool> LoadOrUpdateSolutionsBaseAsync()
        {
            await _client.RunWithProgressAsync(
                StringTable.GetFormatName(48362),
                LoadJobsAsync);

            return _solutions.Count > 0;
        }

        /// <summary>
        /// Unlike LoadJobsAsync, this asks for every solution and keeps those whose project info
        /// matches the open project. The result is returned, not cached in _solutions.
        /// </summary>
        public async Task<List<SolutionDto>> GetSolutionsAsync()
        {
            List<SolutionDto> list = null;

            await _client.RunWithProgressAsync(
                StringTable.GetFormatName(48476),
                async updater =>
                {
                    var resultAll =
                        await _client.Connection.Client.SendAsync<List<SolutionDto>>(
                            new GetSolutionsRequestDto());

                    updater(
                        70,
                        StringTable.GetFormatName(48428));

                    // list is assigned only inside this callback, and that value is what the
                    // method returns.
                    list =
                        resultAll
                            .Where(Applicable)
                            .ToList();
                });

            return list;
        }

        /// <summary>
        /// Car brand, ECU brand and ECU type compare case-insensitively through ToLower, while the
        /// software number is compared with Equals as is. For example, a car brand "ABC" against
        /// "abc" still matches.
        /// </summary>
        private bool Applicable(SolutionDto a)
        {
            var info =
                _client.Progress
                       .GetPresenter()
                       .Project
                       .GetProjectView()
                       .GetProject();

            var sol = a.SerializedProjectInfo.Deserialize<ProjectInfo>();

            // A null deserialized info or a null brand or type field makes member access or
            // ToLower throw, and the catch turns that into no match.
            try
            {
                return
                    Equals(
                        sol.CarBrand
                           .ToLower(),
                        info.CarBrand
                            .ToLower())
                    && Equals(
                           sol.EcuBrand
                              .ToLower(),
                           info.EcuBrand
                               .ToLower())
                    && Equals(
                           sol.EcuType
                              .ToLower(),
                           info.EcuType
                               .ToLower())
                    && Equals(
                        sol.EcuSoftwareNumber,
                        info.EcuSoftwareNumber);
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        public async Task ApplySolutionAsync()
        {
            // With no hash-matched cache, the code falls back to the filtered full list and warns
            // the user when even that is empty.
            if (_solutions == null || _solutions.Count == 0)
            {
                var list = await GetSolutionsAsync();

                if (list.Count == 0)
                {
                    MessageBox.Show(
                        StringTable.GetFormatName(48530),
                        StringTable.GetFormatName(48702),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }

                using (var wf = new SolutionPickerForm())
                {
                    // The third argument is false for this fallback list and true for the
                    // hash-matched cache passed in the other branch.
                    wf.LoadSolutions(this, list, false);

                    if (wf.ShowDialog() != DialogResult.OK)
                        return;

                    // A selected id of 0 is treated as no selection.
                    if (wf.GetSelectedId() == 0)
                        return;

                    if (!CheckSolutionAvailable(
                            wf.GetSelectedId(), list))
                        return;

                    var session = _client.Progress;

                    // VersionGuid is read from the current target's data cast to DiffRom, so the
                    // task applies to that target's entity.
                    var dto =
                        new ApplySolutionTaskDto()
                        {
                            SolutionId =
                                wf.GetSelectedId(),
                            VersionGuid =
                                (_client.Progress
                                        .GetPresenter()
                                        .Project
                                        .GetActions()
                                        .GetTarget()
                                        .GetData() as DiffRom).EntityGuid
                        };

                    await session.ExecuteDocumentTaskAsync(dto);
                }
            }
            else
            {
                // Cached hash matches are shown with the flag set to true. The steps after the
                // dialog mirror the fallback branch.
                using (var wf = new SolutionPickerForm())
                {
                    wf.LoadSolutions(this, _solutions, true);

                    if (wf.ShowDialog() != DialogResult.OK)
                        return;

                    if (wf.GetSelectedId() == 0)
                        return;

                    if (!CheckSolutionAvailable(
                            wf.GetSelectedId(), _solutions))
                        return;

                    var session = _client.Progress;

                    var dto =
                        new ApplySolutionTaskDto()
                        {
                            SolutionId =
                                wf.GetSelectedId(),
                            VersionGuid =
                                (_client.Progress
                                        .GetPresenter()
                                        .Project
                                        .GetActions()
                                        .GetTarget()
                                        .GetData() as DiffRom).EntityGuid
                        };

                    await session.ExecuteDocumentTaskAsync(dto);
                }
            }
        }

        /// <summary>
        /// Looks up solution a in list, then finds its service in Services. Shows a warning and
        /// returns false when that service is unknown or not licensed. The service title is
        /// appended to the message only when the service was found.
        /// </summary>
        public bool CheckSolutionAvailable(
            int a, List<SolutionDto> list)
        {
            var solution =
                Services.FirstOrDefault(
                    el => el.Id == list.First(s => s.Id == a).ServiceId);

            if (solution == null
                || !IsServiceLicensed(solution.Id))
            {
                var message =
                    StringTable.GetFormatName(47946);

                if (solution != null)
                {
                    message +=
                        StringTable.GetFormatName(48046) + solution.Title +
                        StringTable.GetFormatName(48150);
                }

                MessageBox.Show(
                    message,
                    StringTable.GetFormatName(48172),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }

        /// <summary>
        /// A null id is never licensed. Otherwise the result is true when any subscribed package's
        /// Id appears in the service's AvailableInPackages, so having no subscribed packages gives
        /// false.
        /// </summary>
        public bool IsServiceLicensed(int? serviceId)
        {
            if (!serviceId.HasValue)
                return false;

            // The user's packages: those the package service's last load marked subscribed.
            var packages = _client.Packages.GetSubscribedPackages();
            return
                packages.Any(
                    s =>
                        Services
                            .First(el => el.Id == serviceId.Value)
                            .AvailableInPackages.Contains(s.Id));
        }

        /// <summary>
        /// Reports progress at 20, 30, 70 and 100. The hash is computed first because the solution
        /// request is keyed by it, and _solutions is assigned before Services.
        /// </summary>
        private async Task LoadJobsAsync(Action<int, string> updater)
        {
            updater(
                20,
                StringTable.GetFormatName(48196));

            var hash = _client.Progress.ComputeProjectHash();

            updater(
                30,
                StringTable.GetFormatName(48232));

            _solutions =
                await _client.Connection.Client.SendAsync<List<SolutionDto>>(
                    new GetSolutionsByHashRequestDto(hash));

            updater(
                70,
                StringTable.GetFormatName(48298));

            Services =
                await _client.Connection.Client.SendAsync<List<ServiceDto>>(
                    new GetAllServicesDto());

            updater(
                100,
                StringTable.GetFormatName(48348));
        }

        /// <summary>The names the main window calls (AsyncSnapshotHost.LoadCatalogAsync).</summary>
        public Task<bool> LoadAsync() => LoadOrUpdateSolutionsBaseAsync();

        /// <summary>
        /// Runs the same picker and apply flow as ApplySolutionAsync.
        /// </summary>
        public Task RequestData() => ApplySolutionAsync();
    }
}
