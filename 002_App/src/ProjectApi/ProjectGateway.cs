/*
 * Wraps a back-end client and a progress splash window. Each gateway builds its client from the
 * configured address and creates one splash form. LoginAsync puts the returned session token on
 * that shared client, which the project and task calls then send their requests through.
 * StartTaskAsync starts a document task and polls its status until it completes or fails,
 * reporting progress through an optional callback.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;
using SollaBex.HttpApi.Projects;
using SollaBex.HttpApi;
using System.Net;
using SollaBex.HttpApi.User;
using SollaBex.HttpApi.Infrastructure;
using SollaBex.HttpApi.Tasks;
using AsyncTimers;
using StatusSplash;

namespace ProjectApi
{
    public class ProjectGateway
    {
        /// <summary>
        /// Created once per gateway and reused: the window methods below only show, update or hide
        /// it.
        /// </summary>
        private readonly StatusSplashForm proggressForm;

        private Client _client;
        public Client Client
        {
            get { return _client; }
            private set { _client = value; }
        }
        /// <summary>
        /// IsAdmin, UserId and SessionToken keep their defaults until a login succeeds, but
        /// Credentials is set before the request, so it also holds a rejected login.
        /// </summary>
        public bool IsAdmin { get; private set; }
        public int UserId { get; private set; }
        public NetworkCredential Credentials { get; private set; }
        public string SessionToken { get; private set; }

        public ProjectGateway()
        {
            // The back end's address (hidden string 39200) comes from the program's App.config,
            // read from the file for each gateway.
            Client = new Client(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["BackEndAddress"].Value, null, false);
            proggressForm = new StatusSplashForm();
        }

        public void ShowProjectWindow(string status, int progress)
        {
            UpdateViewModel(progress, status);
            proggressForm.Show();
        }
        public void UpdateViewModel(int progress, string status = "")
        {
            // An empty status keeps the current text, so callers can move the progress bar alone.
            if (status != "")
            {
                proggressForm.SetStatusText(status);
            }
            proggressForm.SetProgress(progress);
        }
        public void HideProjectWindow()
        {
            proggressForm.Hide();
        }

        public async
        Task LoginAsync(NetworkCredential logInfo)
        {
            Credentials = logInfo;

            var loginDto = new LoginDto();
            loginDto.Login = logInfo.UserName;
            loginDto.Password = logInfo.Password;

            var request = await Client.SendAsync<LoginResponseDto>(loginDto);
            // When Success is false, none of the session fields below change.
            if (!request.Success) throw
                    new System.Security.Authentication.InvalidCredentialException();

            // The token goes on the shared client used by every later call here and is also
            // exposed to callers.
            Client.Session = request.SessionToken;
            SessionToken = request.SessionToken;
            UserId = request.UserId;
            IsAdmin = request.IsAdmin;
        }

        public Task<ProjectDto> CreateProjectAsync()
        {
            // Each call asks for a new project under the fixed name shown and returns the task
            // without awaiting it.
            var project = new CreateProjectDto("empty-project");
            var request = Client.SendAsync<ProjectDto>(project);

            return request;
        }
        public Task<ProjectDto> UpdateProjectAsync(ProjectDto dto)
        {
            var request = Client.SendAsync<ProjectDto>(new UpdateProjectDto(dto));
            return request;
        }

        public async
        Task StartTaskAsync(int projectId, DocumentTaskDtoBase taskDto, Action<int, string> updater = null)
        {
            var response = await Client.SendAsync<StartTaskResponseDto>(new StartTaskDto(projectId, taskDto)).ConfigureAwait(false);
            while (true) // Forever
            {
                var statusMaybe = await Client.SendAsync<DocumentTaskStatusDto<object>>(new GetDocumentTaskStatusDto<object>(response.Id));
                var status = statusMaybe.Status;

                switch (status)
                {
                    case DocumentTaskStatus.Pending:
                    case DocumentTaskStatus.Running:
                        // For example, a task reporting 40 calls updater(40, "Processing in
                        // progress...").
                        if (updater != null)
                            updater(statusMaybe.Progress, "Processing in progress...");
                        break;
                    case DocumentTaskStatus.Failed:
                        throw new Exception(statusMaybe.Exception);
                    case DocumentTaskStatus.Completed:
                        return;
                    default:
                        // A status outside the four handled ones ends polling with an error
                        // instead of looping.
                        throw new InvalidOperationException("No handler for document task status: " + status);
                }

                // There is no overall timeout, so only completion or an exception ends the loop.
                await TaskDelay.Delay(100);
            }
        }

        public Task<GetProjectsResponse> GetProjectsAsync()
        {
            var request = Client.SendAsync<GetProjectsResponse>(new GetProjectsDto());
            return request;
        }

    }
}
