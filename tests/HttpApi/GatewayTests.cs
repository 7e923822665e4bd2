using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Windows.Forms;
using ProgressControls;
using SollaBex.HttpApi.Paid;
using SollaBex.HttpApi.Projects;
using SollaBex.HttpApi.Tasks.DocumentTasks;
using SollaBex.HttpApi.User;
using StatusSplash;
using Xunit;

namespace Tests.HttpApi
{
    /// <summary>The back-end jobs through ProjectGateway and its Client, against the stand-in server.</summary>
    public class GatewayTests
    {
        [Fact]
        public async Task RegisteringANewUserSucceedsOnceForAName()
        {
            var client = StandInBackEnd.NewGateway().Client;
            // The test relies on this login being unused, so that only the second registration is
            // refused.
            string login = StandInBackEnd.NewLogin();

            LoginResponseDto first = await client.SendAsync(new RegisterUserRequestDto(login, "secret"));
            LoginResponseDto second = await client.SendAsync(new RegisterUserRequestDto(login, "other"));

            Assert.True(first.Success);
            Assert.False(string.IsNullOrEmpty(first.SessionToken));
            // A duplicate name comes back as Success false rather than as an exception.
            Assert.False(second.Success);
        }

        [Fact]
        public async Task SignInKeepsTheSessionAndAWrongPasswordIsRefused()
        {
            string login = StandInBackEnd.NewLogin();
            var gateway = await StandInBackEnd.SignedInAsync(login, "secret");

            Assert.False(string.IsNullOrEmpty(gateway.SessionToken));
            // The client carries the same token that the gateway holds.
            Assert.Equal(gateway.SessionToken, gateway.Client.Session);
            Assert.True(gateway.UserId > 0);
            // A refused password surfaces from LoginAsync as InvalidCredentialException, not as a
            // return value.
            await Assert.ThrowsAsync<InvalidCredentialException>(() => StandInBackEnd.NewGateway().LoginAsync(new NetworkCredential(login, "wrong")));
        }

        [Fact]
        public async Task ChangedPasswordSignsInAndTheOldOneNoLonger()
        {
            string login = StandInBackEnd.NewLogin();
            var gateway = await StandInBackEnd.SignedInAsync(login, "old-secret");

            // A wrong current password returns false and leaves the old password in place, so the
            // next change still starts from "old-secret".
            Assert.False(await gateway.Client.SendAsync(new ChangePasswordRequestDto("not-it", "new-secret")));
            Assert.True(await gateway.Client.SendAsync(new ChangePasswordRequestDto("old-secret", "new-secret")));

            // A fresh gateway for each sign-in means no session is carried over from the earlier
            // one.
            await StandInBackEnd.NewGateway().LoginAsync(new NetworkCredential(login, "new-secret"));
            await Assert.ThrowsAsync<InvalidCredentialException>(() => StandInBackEnd.NewGateway().LoginAsync(new NetworkCredential(login, "old-secret")));
        }

        [Fact]
        public async Task ProjectsAreCreatedListedUpdatedAndDeleted()
        {
            var gateway = await StandInBackEnd.SignedInAsync();

            ProjectDto created = await gateway.CreateProjectAsync();
            // A new project's info starts as "empty-project".
            Assert.Equal("empty-project", created.SerializedProjectInfo);
            Assert.Equal(new[] { created.Id }, (await gateway.GetProjectsAsync()).Select(p => p.Id));

            created.SerializedProjectInfo = "changed";
            ProjectDto updated = await gateway.UpdateProjectAsync(created);
            Assert.Equal("changed", updated.SerializedProjectInfo);
            // Re-reading the list shows the update was stored, not just echoed back.
            Assert.Equal("changed", (await gateway.GetProjectsAsync()).Single().SerializedProjectInfo);

            await gateway.Client.SendAsync(new DeleteProjectDto(created.Id));
            Assert.Empty(await gateway.GetProjectsAsync());
        }

        [Fact]
        public async Task ProjectsOfAnotherUserAreNeitherListedNorChanged()
        {
            var owner = await StandInBackEnd.SignedInAsync();
            var other = await StandInBackEnd.SignedInAsync();
            ProjectDto project = await owner.CreateProjectAsync();

            // Another user's projects are simply absent from the list, while changing one is
            // refused with a WebException.
            Assert.Empty(await other.GetProjectsAsync());
            await Assert.ThrowsAsync<WebException>(() => other.UpdateProjectAsync(project));
        }

        [Fact]
        public async Task RequestsWithoutASessionAreRefused()
        {
            var gateway = StandInBackEnd.NewGateway();

            var error = await Assert.ThrowsAsync<WebException>(() => gateway.GetProjectsAsync());
            // The refusal carries status 401 in the response.
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);
        }

        [Fact]
        public async Task DocumentTaskIsPolledToItsEnd()
        {
            var gateway = await StandInBackEnd.SignedInAsync();
            ProjectDto project = await gateway.CreateProjectAsync();
            var progress = new List<int>();

            // The callback receives a progress value and a text on each poll. The values must
            // never decrease.
            await gateway.StartTaskAsync(project.Id, new EcuDetectionTaskDto(), (value, text) => progress.Add(value));

            Assert.NotEmpty(progress);
            Assert.True(progress.Count > 1, "polled more than once");
            Assert.Equal(progress.OrderBy(p => p), progress);
        }

        [Fact]
        public async Task UserHasNoSubscriptionAndGetsAPaymentAddressOnThisMachine()
        {
            var gateway = await StandInBackEnd.SignedInAsync();

            List<PackageDto> packages = await gateway.Client.SendAsync(new GetAllPackagesRequestDto());
            Assert.NotEmpty(packages);
            Assert.DoesNotContain(packages, p => p.IsSubscribed);

            SubscribeToPackageResponseDto payment = await gateway.Client.SendAsync(new SubscribeToPackageRequestDto { PackageId = packages[0].Id, Period = SubscriptionPeriod.Year });
            // The payment address points at the local loopback address.
            Assert.StartsWith("http://127.0.0.1:", payment.PaymentUrl);
        }

        [Fact]
        public void ProgressWindowShowsStatusAndKeepsItWhenOnlyTheProgressMoves()
        {
            var gateway = StandInBackEnd.NewGateway();

            // The window opens with the caption and progress 30. UpdateViewModel(60) moves only
            // the bar, and the caption must stay.
            gateway.ShowProjectWindow("Uploading", 30);
            gateway.UpdateViewModel(60);
            // Other tests' gateways may have left their own progress windows open.
            var form = Application.OpenForms.OfType<StatusSplashForm>()
                .Single(f => f.Visible && f.Controls[0].Controls.OfType<GradientProgressBar>().Single().GetCaption() == "Uploading");
            var bar = form.Controls[0].Controls.OfType<GradientProgressBar>().Single();

            Assert.Equal("Uploading", bar.GetCaption());
            Assert.Equal(60, bar.Value);
            gateway.HideProjectWindow();
            // Hiding keeps the form instance but makes it invisible.
            Assert.False(form.Visible);
        }
    }
}
