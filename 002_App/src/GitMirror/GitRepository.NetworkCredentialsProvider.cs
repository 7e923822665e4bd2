namespace GitMirror
{
	public sealed partial class GitRepository
	{
		partial class NetworkCredentialsProvider
		{
			/// <summary>
			/// Stores the credentials as given; null is not rejected here.
			/// </summary>
			public NetworkCredentialsProvider(System.Net.NetworkCredential credentials)
			{
				this.credentials = credentials;
			}
		}
	}
}
