using System;
using Encoding2;

namespace CryptoUtilityNamespace.CipherUtilities
{
	/// <summary>
	/// Password-encrypted content (PKCS#7 EncryptedData): SEQUENCE { INTEGER version, SEQUENCE {
	/// OBJECT IDENTIFIER content type, AlgorithmIdentifier algorithm, [0] IMPLICIT encrypted bytes } }.
	/// </summary>
	public class CertificateInfo
	{
		private ByteBuffer algorithm;
		private byte[] encryptedContent;

		public CertificateInfo(ByteBuffer node)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.GetTag() != 0x30 || node.GetChildCount() < 2)
				throw new ArgumentException("Encrypted content is a SEQUENCE of a version and the content.");
			ByteBuffer info = node[1];
			if (info.GetTag() != 0x30 || info.GetChildCount() < 2)
				throw new ArgumentException("The encrypted content info is incomplete.");
			algorithm = info[1];
			// The encrypted bytes are optional; without them nothing was encrypted.
			encryptedContent = info.GetChildCount() > 2 ? info[2].Value : new byte[0];
		}

		/// <summary>The AlgorithmIdentifier node: SEQUENCE { OBJECT IDENTIFIER, parameters }.</summary>
		public ByteBuffer GetAlgorithm()
		{
			return algorithm;
		}

		/// <summary>The encrypted bytes.</summary>
		public byte[] GetEncryptedContent()
		{
			return encryptedContent;
		}
	}
}
