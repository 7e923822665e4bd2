using System.Security.Cryptography;

namespace KeyStorage
{
	/// <summary>
	/// The RSA key RsaKeyContainer rebuilds from a certificate's public key: created with the
	/// certificate's key size, it hands the key itself to the framework's RSA.
	/// </summary>
	internal class KeyBuffer : RSA
	{
		private readonly RSA key = RSA.Create();

		public KeyBuffer(int keySize)
		{
			LegalKeySizesValue = key.LegalKeySizes;
			KeySize = keySize;
		}

		public override RSAParameters ExportParameters(bool includePrivateParameters)
		{
			return key.ExportParameters(includePrivateParameters);
		}

		public override void ImportParameters(RSAParameters parameters)
		{
			key.ImportParameters(parameters);
			KeySizeValue = key.KeySize;
		}
	}
}
