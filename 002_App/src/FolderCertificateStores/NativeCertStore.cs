namespace FolderCertificateStores
{
	/// <summary>
	/// A certificate store kept as a folder of files. CertificateStores.CertificateStoreSet opens
	/// one per store name and closes them; it reads nothing from them, so the store holds its
	/// folder and whether revocation lists belong to it, and has nothing cached to release.
	/// </summary>
	public class NativeCertStore
	{
		private readonly string path;
		private readonly bool withRevocationLists;

		public NativeCertStore(string path, bool withRevocationLists)
		{
			this.path = path;
			this.withRevocationLists = withRevocationLists;
		}

		public void Close()
		{
		}
	}
}
