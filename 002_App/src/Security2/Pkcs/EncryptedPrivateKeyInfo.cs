using System;
using System.Security.Cryptography;
using Encoding2;

namespace Security2.Pkcs
{
	/// <summary>
	/// A password-encrypted private key (PKCS#8 EncryptedPrivateKeyInfo): SEQUENCE {
	/// SEQUENCE { OBJECT IDENTIFIER algorithm, SEQUENCE { OCTET STRING salt, INTEGER iterations } },
	/// OCTET STRING encrypted key info }.
	/// </summary>
	public class EncryptedPrivateKeyInfo
	{
		private string algorithm;
		private byte[] salt;
		private byte[] encryptedData;

		public EncryptedPrivateKeyInfo()
		{
		}

		public EncryptedPrivateKeyInfo(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			ByteBuffer node = new ByteBuffer(data);
			if (node.GetTag() != 0x30 || node.GetChildCount() < 2)
				throw new CryptographicException("The encrypted key is not a SEQUENCE of algorithm and data.");
			ByteBuffer algorithmNode = node[0];
			if (algorithmNode.GetChildCount() < 2 || algorithmNode[1].GetChildCount() < 2)
				throw new CryptographicException("The encrypted key has no salt or iteration count.");
			algorithm = ValueConverter.DecodeOid(algorithmNode[0]);
			salt = algorithmNode[1][0].Value;
			IterationCount = ValueConverter.DecodeInteger(algorithmNode[1][1]);
			encryptedData = node[1].Value;
		}

		public int IterationCount { get; set; }

		/// <summary>The encryption algorithm's object identifier.</summary>
		public string GetAlgorithm()
		{
			return algorithm;
		}

		public void SetAlgorithm(string value)
		{
			algorithm = value;
		}

		/// <summary>The encrypted bytes.</summary>
		public byte[] GetEncryptedData()
		{
			return encryptedData;
		}

		public void SetEncryptedData(byte[] value)
		{
			encryptedData = value;
		}

		/// <summary>The salt the key was derived with.</summary>
		public byte[] GetSalt()
		{
			return salt;
		}

		/// <summary>The whole structure encoded.</summary>
		public byte[] GetBytes()
		{
			ByteBuffer parameters = new ByteBuffer((byte)0x30);
			parameters.AddChild(new ByteBuffer((byte)4, salt ?? new byte[0]));
			parameters.AddChild(ValueConverter.EncodeInteger(IterationCount));
			ByteBuffer algorithmNode = new ByteBuffer((byte)0x30);
			algorithmNode.AddChild(ValueConverter.EncodeOid(algorithm));
			algorithmNode.AddChild(parameters);
			ByteBuffer node = new ByteBuffer((byte)0x30);
			node.AddChild(algorithmNode);
			node.AddChild(new ByteBuffer((byte)4, encryptedData));
			return node.Encode();
		}
	}
}
