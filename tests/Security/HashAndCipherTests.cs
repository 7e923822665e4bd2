using System;
using System.Linq;
using System.Text;
using App.Cryptography.Rc4;
using Hashing.Sha256;
using Xunit;

namespace Tests.Security
{
	public class HashAndCipherTests
	{
		/// <summary>
		/// Lower-case hex with two digits per byte, the form of the expected digests.
		/// </summary>
		static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));

		// The hasher starts from the SHA-224 initial values and gives 28 bytes, so its standard
		// vectors are SHA-224's (FIPS 180-4 examples).
		[Theory]
		[InlineData("abc", "23097d223405d8228642a477bda255b32aadbce4bda0b3f7e36c9da7")]
		[InlineData("abcdbcdecdefdefgefghfghighijhijkijkljklmklmnlmnomnopnopq", "75388b16512776cc5dba5da1fd890150b0c6455cb4f58b1952522525")]
		public void HasherGivesTheStandardDigest(string message, string digest)
		{
			Assert.Equal(digest, Hex(new Sha256Hasher().ComputeHash(Encoding.ASCII.GetBytes(message))));
		}

		[Fact]
		public void HasherCarriesPartialBlocksAcrossCalls()
		{
			var hasher = new Sha256Hasher();
			var data = Encoding.ASCII.GetBytes(new string('a', 1000));
			// The pieces do not follow 64-byte blocks: 10 leaves a partial block, and 510 = 7 × 64
			// + 62 carries one into the final call; a null output buffer is allowed.
			hasher.TransformBlock(data, 0, 10, null, 0);
			hasher.TransformBlock(data, 10, 500, null, 0);
			hasher.TransformFinalBlock(data, 510, 490);
			Assert.Equal(Hex(new Sha256Hasher().ComputeHash(data)), Hex(hasher.Hash));
		}

		[Theory]
		[InlineData("Key", "Plaintext", "bbf316e8d940af0ad3")]
		[InlineData("Wiki", "pedia", "1021bf0420")]
		public void Rc4GivesTheStandardKeyStream(string key, string plain, string cipher)
		{
			var rc4 = new Rc4CryptoTransform();
			// With a null IV the key alone sets the stream, as RC4 uses none.
			var encrypted = rc4.CreateEncryptor(Encoding.ASCII.GetBytes(key), null).TransformFinalBlock(Encoding.ASCII.GetBytes(plain), 0, plain.Length);
			Assert.Equal(cipher, Hex(encrypted));
			// A new instance, so the key stream restarts from the key instead of continuing after
			// the encryption.
			var decrypted = new Rc4CryptoTransform().CreateDecryptor(Encoding.ASCII.GetBytes(key), null).TransformFinalBlock(encrypted, 0, encrypted.Length);
			Assert.Equal(plain, Encoding.ASCII.GetString(decrypted));
		}
	}
}
