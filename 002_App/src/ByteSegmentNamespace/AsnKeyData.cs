using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ByteSegmentNamespace
{
	/// <summary>
	/// One X.509 certificate as its DER bytes; the framework's certificate class reads it.
	/// </summary>
	public class AsnKeyData
	{
		private readonly byte[] rawData;
		private readonly X509Certificate2 certificate;

		public AsnKeyData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			rawData = (byte[])data.Clone();
			certificate = new X509Certificate2(rawData);
		}

		/// <summary>A copy of the certificate's DER bytes.</summary>
		public byte[] RawData
		{
			get { return (byte[])rawData.Clone(); }
		}

		/// <summary>The SHA-1 hash of the DER bytes; collections match certificates by it.</summary>
		public byte[] Hash
		{
			get { return certificate.GetCertHash(); }
		}

		/// <summary>The certificate's public key, or null when it is not an RSA key.</summary>
		public RSA RSA
		{
			get { return certificate.PublicKey.Key as RSA; }
		}

		/// <summary>The encoded parameters of the public key's algorithm.</summary>
		public byte[] KeyAlgorithmParameters
		{
			get { return certificate.GetKeyAlgorithmParameters(); }
		}

		/// <summary>The encoded public key.</summary>
		public byte[] GetPublicKey()
		{
			return certificate.GetPublicKey();
		}
	}
}
