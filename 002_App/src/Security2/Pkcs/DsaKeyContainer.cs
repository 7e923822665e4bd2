using System;
using System.Security.Cryptography;
using Encoding2;

namespace Security2.Pkcs
{
	/// <summary>
	/// A private key in the PKCS#8 form: SEQUENCE { INTEGER version, AlgorithmIdentifier algorithm,
	/// OCTET STRING private key }, with the helpers that turn the inner key bytes into an RSA or
	/// DSA key of the framework and back.
	/// </summary>
	public class DsaKeyContainer
	{
		private string algorithm;

		public DsaKeyContainer()
		{
		}

		public DsaKeyContainer(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			ByteBuffer node = new ByteBuffer(data);
			if (node.GetTag() != 0x30 || node.GetChildCount() < 3)
				throw new CryptographicException("The private key info is not a SEQUENCE of version, algorithm and key.");
			ByteBuffer algorithmNode = node[1];
			if (algorithmNode.GetChildCount() > 0)
				algorithm = ValueConverter.DecodeOid(algorithmNode[0]);
			PrivateKey = node[2].Value;
		}

		/// <summary>The inner key bytes: an RSAPrivateKey SEQUENCE, or a DSA key as an INTEGER.</summary>
		public byte[] PrivateKey { get; set; }

		/// <summary>Sets the key algorithm's object identifier.</summary>
		public void SetAlgorithm(string value)
		{
			algorithm = value;
		}

		/// <summary>The whole private key info encoded.</summary>
		public byte[] GetBytes()
		{
			ByteBuffer algorithmNode = new ByteBuffer((byte)0x30);
			algorithmNode.AddChild(ValueConverter.EncodeOid(algorithm));
			algorithmNode.AddChild(new ByteBuffer((byte)5));
			ByteBuffer node = new ByteBuffer((byte)0x30);
			node.AddChild(new ByteBuffer((byte)2, new byte[] { 0 }));
			node.AddChild(algorithmNode);
			node.AddChild(new ByteBuffer((byte)4, PrivateKey));
			return node.Encode();
		}

		/// <summary>A DSA key from the private value (an encoded INTEGER) and the given domain parameters.</summary>
		public static object DecodeDsa(object privateKey, DSAParameters parameters)
		{
			ByteBuffer node = new ByteBuffer((byte[])privateKey);
			if (node.GetTag() != 2)
				throw new CryptographicException("A DSA private key is an INTEGER.");
			parameters.X = Unsigned(node.Value, 0);
			DSA dsa = DSA.Create();
			dsa.ImportParameters(parameters);
			return dsa;
		}

		/// <summary>An RSA key from an encoded RSAPrivateKey: SEQUENCE { version, n, e, d, p, q, dp, dq, qinv }.</summary>
		public static object DecodeRsa(object privateKey)
		{
			ByteBuffer node = new ByteBuffer((byte[])privateKey);
			if (node.GetTag() != 0x30 || node.GetChildCount() < 9)
				throw new CryptographicException("An RSA private key is a SEQUENCE of nine integers.");
			RSAParameters parameters = new RSAParameters();
			parameters.Modulus = Unsigned(node[1].Value, 0);
			int length = parameters.Modulus.Length;
			int half = (length + 1) / 2;
			parameters.Exponent = Unsigned(node[2].Value, 0);
			// The framework wants D as long as the modulus and the CRT values half as long.
			parameters.D = Unsigned(node[3].Value, length);
			parameters.P = Unsigned(node[4].Value, half);
			parameters.Q = Unsigned(node[5].Value, half);
			parameters.DP = Unsigned(node[6].Value, half);
			parameters.DQ = Unsigned(node[7].Value, half);
			parameters.InverseQ = Unsigned(node[8].Value, half);
			RSA rsa = RSA.Create();
			rsa.ImportParameters(parameters);
			return rsa;
		}

		/// <summary>An RSA key (with its private part) encoded as RSAPrivateKey.</summary>
		public static object EncodeRsa(object rsa)
		{
			RSAParameters p = ((RSA)rsa).ExportParameters(true);
			ByteBuffer node = new ByteBuffer((byte)0x30);
			node.AddChild(new ByteBuffer((byte)2, new byte[] { 0 }));
			foreach (byte[] value in new[] { p.Modulus, p.Exponent, p.D, p.P, p.Q, p.DP, p.DQ, p.InverseQ })
				node.AddChild(new ByteBuffer((byte)2, Signed(value)));
			return node.Encode();
		}

		/// <summary>A DSA key's private value encoded as an INTEGER.</summary>
		public static object EncodeDsa(object dsa)
		{
			DSAParameters p = ((DSA)dsa).ExportParameters(true);
			return new ByteBuffer((byte)2, Signed(p.X)).Encode();
		}

		// An INTEGER's bytes without sign padding, left-filled with zeros to at least size bytes.
		private static byte[] Unsigned(byte[] value, int size)
		{
			int start = 0;
			while (start < value.Length - 1 && value[start] == 0)
				start++;
			int length = value.Length - start;
			byte[] result = new byte[Math.Max(length, size)];
			Buffer.BlockCopy(value, start, result, result.Length - length, length);
			return result;
		}

		// An unsigned number as INTEGER content: a zero byte goes first when the top bit is set.
		private static byte[] Signed(byte[] value)
		{
			byte[] trimmed = Unsigned(value, 0);
			if (trimmed[0] < 0x80)
				return trimmed;
			byte[] result = new byte[trimmed.Length + 1];
			Buffer.BlockCopy(trimmed, 0, result, 1, trimmed.Length);
			return result;
		}
	}
}
