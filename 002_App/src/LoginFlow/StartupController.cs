/*
 * Runs application startup in a fixed order: an optional update check, a login or registration
 * dialog, a session load from the chosen credential, a subscription check and a first project
 * fetch. StartAsync drives these steps in sequence. ShowLoginAsync stores the credential in a
 * shared field, so StartAsync reads it only after login has run. The session and loader are set
 * during StartAsync and read later through their getters. When no subscription is active,
 * StartAsync returns null instead of a host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.DynamicBinding;
using App.Injection2;
using CredentialLoading;
using Docking.Native;
using ProjectApi;
using Async.Loading;
using Localization3;
using MessageDialogs;
using PackageSubscriptions;
using SollaBex.HttpApi.Projects;
using SollaBex.HttpApi.User;
using ProjectLoading;

namespace LoginFlow
{
    internal class StartupController
    {
        /// <summary>
        /// Stored as object and cast back to SollaBex.AppConfiguration wherever it is read; the
        /// constructor is its only writer.
        /// </summary>
        private readonly object configuration;
        /// <summary>
        /// Written by ShowLoginAsync and read by StartAsync; cleared at the start of each login so
        /// an earlier value is not carried over.
        /// </summary>
        private object credential;
        public static readonly bool skipUpdateCheck = false;
        private ProjectService session;
        private ProjectLoader profile;

        public ProjectService GetSession() => session;
        private void SetSession(ProjectService value) => session = value;
        public ProjectLoader GetProfile() => profile;
        private void SetProfile(ProjectLoader value) => profile = value;

        public StartupController(SollaBex.AppConfiguration appConfiguration)
        {
            configuration = appConfiguration;
        }

        /// <summary>
        /// Prefills the form with the last saved user name. OK takes the credential from the form,
        /// Retry opens a registration form, and Cancel calls ErrorReporter.UHYLJksFBb. The user
        /// name of the resulting credential is then saved back into the configuration.
        /// </summary>
        public async Task ShowLoginAsync(IWin32Window owner)
        {
            credential = null;
            using (var loginForm = new LoginForms.LoginForm())
            {
                string userName = ((SollaBex.AppConfiguration)configuration).Login.Login;
                if (!string.IsNullOrEmpty(userName))
                    loginForm.SetUserName(userName);

                DialogResult dialogResult = loginForm.ShowDialog(owner);
                if (dialogResult == DialogResult.Cancel)
                {
                    ErrorReporter.UHYLJksFBb();
                }
                else if (dialogResult == DialogResult.Retry)
                {
                    using (var registerForm = new LoginDialogApp.LoginForm())
                    {
                        registerForm.StartPosition = FormStartPosition.CenterScreen;
                        if (registerForm.ShowDialog(owner) == DialogResult.Cancel)
                        {
                            ErrorReporter.UHYLJksFBb();
                        }
                        else
                        {
                            credential = registerForm.GetCredential();
                            var apiClient = new ProjectGateway();
                            var networkCredential = (NetworkCredential)credential;
                            // The registration form's user name and password are sent through
                            // ProjectGateway's client; a failed response shows an error box before
                            // ErrorReporter.UHYLJksFBb is called.
                            LoginResponseDto loginResponse = await apiClient.Client.SendAsync<LoginResponseDto>(new RegisterUserRequestDto(networkCredential.UserName, networkCredential.Password));
                            if (!loginResponse.Success)
                            {
                                MessageBox.Show(StringTable.GetFormatName(7582), StringTable.GetFormatName(7696), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                ErrorReporter.UHYLJksFBb();
                            }
                        }
                    }
                }
                else
                {
                    credential = loginForm.GetCredential();
                }

                ((SollaBex.AppConfiguration)configuration).Login.Login = ((NetworkCredential)credential).UserName;
            }
        }

        private async Task CheckForUpdatesAsync(DownloaderBase updater, SplashForm splash)
        {
            // The status is set before the skip checks, so the splash updates even when no check
            // happens.
            splash.SetStatus(StringTable.GetFormatName(7770));

            // The check is skipped when the static flag is set or when the ServiceLocator type
            // name equals a string-table entry.
            if (skipUpdateCheck || typeof(ServiceLocator).Name == StringTable.GetFormatName(7820))
                return;

            if (!await updater.HasChangesAsync())
                return;

            if (MessageBox.Show(StringTable.GetFormatName(7840), StringTable.GetFormatName(8032), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes)
            {
                ErrorReporter.UHYLJksFBb();
                return;
            }

            // Each progress value is placed between two string-table fragments to build the splash
            // status.
            await updater.ProcessAsync(progress => splash.SetStatus(StringTable.GetFormatName(7720) + progress + StringTable.GetFormatName(7764)));
        }

        public async Task<AsyncSnapshotHost> StartAsync(DownloaderBase updater, SplashForm splash)
        {
            // Login waits for the update step, and the credential loader needs the credential that
            // login sets.
            await CheckForUpdatesAsync(updater, splash);
            await ShowLoginAsync(splash);

            var credentialLoader = new CredentialLoader((NetworkCredential)credential);
            splash.SetStatus(StringTable.GetFormatName(8056));
            // Load errors are reported through AwaitResultWithErrorDialog, with the splash as the
            // dialog owner.
            SetSession(await TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<ProjectService>(credentialLoader.LoadCredentialAsync(), splash));

            var packageService = (PackageService)GetSession().Packages;
            if (!await packageService.HasActiveSubscriptionAsync())
            {
                // The payment URL is fetched before the dialog, and Process.Start opens it only
                // when the user confirms with OK.
                string paymentUrl = await packageService.GetPaymentUrlAsync();
                using (var dialog = new MessageDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        Process.Start(paymentUrl);

                    ErrorReporter.UHYLJksFBb();
                    return null;
                }
            }

            splash.SetStatus(StringTable.GetFormatName(8106));
            SetProfile(new ProjectLoader(GetSession()));
            // The returned project list is not stored here, and null is passed as the dialog
            // owner.
            await TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<IEnumerable<ProjectDto>>(GetProfile().GetProjectsAsync(), null);

            return new AsyncSnapshotHost(GetSession(), GetProfile());
        }
    }
}
