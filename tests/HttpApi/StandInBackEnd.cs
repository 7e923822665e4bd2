using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ProjectApi;
using SollaBex.HttpApi.User;
using StandInServer;

namespace Tests.HttpApi
{
    /// <summary>
    /// One stand-in back end (stubs/server) for the whole test run, started in-process on a free
    /// port. The program's setting BackEndAddress, which ProjectGateway reads from the running
    /// program's .config (here Tests.dll.config), is pointed at it.
    /// </summary>
    internal static class StandInBackEnd
    {
        private static readonly Lazy<BackEnd> server = new Lazy<BackEnd>(Start);

        public static BackEnd Server => server.Value;

        private static BackEnd Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var backEnd = new BackEnd(port);
            backEnd.Start();

            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("BackEndAddress");
            config.AppSettings.Settings.Add("BackEndAddress", backEnd.Address.TrimEnd('/'));
            // The projects' git remotes, on the same server (stubs/server/GitRemotes.cs).
            foreach (var key in new[] { "ProjectRemoteAddress", "NamedRemoteAddress" })
            {
                config.AppSettings.Settings.Remove(key);
                config.AppSettings.Settings.Add(key, backEnd.Address + "git/{0}/{1}/{2}");
            }
            config.Save(ConfigurationSaveMode.Modified);
            return backEnd;
        }

        /// <summary>
        /// A gateway to the started server, as the program builds it. Its progress form installs
        /// the Windows Forms context on this thread, where no message loop runs in a test, so the
        /// test's own context is put back for its awaits.
        /// </summary>
        public static ProjectGateway NewGateway()
        {
            _ = Server;
            var context = SynchronizationContext.Current;
            var gateway = new ProjectGateway();
            SynchronizationContext.SetSynchronizationContext(context);
            return gateway;
        }

        public static string NewLogin() => "user-" + Guid.NewGuid().ToString("N") + "@example.org";

        /// <summary>Registers a new user and signs in as that user.</summary>
        public static async Task<ProjectGateway> SignedInAsync(string login = null, string password = "secret")
        {
            login = login ?? NewLogin();
            var gateway = NewGateway();
            await gateway.Client.SendAsync(new RegisterUserRequestDto(login, password));
            await gateway.LoginAsync(new NetworkCredential(login, password));
            return gateway;
        }
    }
}
