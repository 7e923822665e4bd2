namespace CertificateKeyUsage
{
	/// <summary>
	/// The bits of a certificate's key-usage section. BinaryCodec.TagValueCodec reads and tests
	/// them by value, so no bit is named here.
	/// </summary>
	[System.Flags]
	public enum TagFlags
	{
		None = 0
	}
}
