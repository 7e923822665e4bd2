/*
 * Logs in through a ProjectGateway with the network credential given at construction, then wraps
 * that gateway in a ProjectService and shows a message box if the login is rejected.
 */
namespace CredentialLoading
{
    using System.Net;
    using System.Security.Authentication;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Docking.Native;
    using ProjectApi;

    public partial class CredentialLoader
    {
        private readonly object credential;

        public CredentialLoader(NetworkCredential credential)
        {
            Diagnostics2.Bootstrapper.Initialize();
            Register(this);
            this.credential = credential;
        }

        public async Task<ProjectService> LoadCredentialAsync()
        {
            ProjectGateway authenticator = new ProjectGateway();
            try
            {
                // The cast holds because the constructor only ever stores a NetworkCredential.
                await authenticator.LoginAsync((NetworkCredential)credential);
            }
            catch (InvalidCredentialException)
            {
                MessageBox.Show((string)Localization3.StringTable.GetFormatName(7462), (string)Localization3.StringTable.GetFormatName(7558), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ErrorReporter.UHYLJksFBb();
            }
            // Reached after a successful or a rejected login alike, so a service is returned
            // either way; other exceptions from LoginAsync propagate.
            return new ProjectService(authenticator, "", "");
        }
        internal static void Register(object a) { }
    }
}
