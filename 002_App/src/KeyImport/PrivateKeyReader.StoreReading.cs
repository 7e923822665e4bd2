using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Attributes3;
using ByteSegmentNamespace;
using CryptoUtilityNamespace.CipherUtilities;
using Encoding2;
using Security2.Pkcs;

namespace KeyImport
{
	/// <summary>
	/// Reading a PKCS#12 store (PFX) and the pieces the other parts call. A store is read from its
	/// bytes and password: its integrity code is checked, its encrypted parts are decrypted and
	/// every bag is sorted into keys, certificates and secrets, so the lists the other parts
	/// return hold them with their change flags still false. Bag types are told apart by the
	/// object identifiers the class declares.
	/// </summary>
	public partial class PrivateKeyReader
	{
		private const string DataContentOid = "1.2.840.113549.1.7.1";
		private const string EncryptedDataContentOid = "1.2.840.113549.1.7.6";
		private const string Sha1Oid = "1.3.14.3.2.26";

		static PrivateKeyReader()
		{
			_saltLength = int.MaxValue;
		}

		/// <summary>
		/// Reads a store. When it carries an integrity code that the password does not reproduce,
		/// it is refused with CryptographicException before anything is decrypted.
		/// </summary>
		public PrivateKeyReader(byte[] data, string password) : this()
		{
			if (data == null)
				throw new ArgumentNullException("data");
			DeriveKey(password);
			// PFX: SEQUENCE { INTEGER 3, ContentInfo authSafe, MacData (optional) }
			ByteBuffer pfx = new ByteBuffer(data);
			if (GetTag(pfx) != 0x30 || GetChildCount(pfx) < 2)
				throw new ArgumentException("The data is not a PKCS#12 store.");
			if (DecodeInteger(GetElement(pfx, 0)) != 3)
				throw new ArgumentException("Only version 3 of PKCS#12 is read.");
			AttributeSet authSafe = new AttributeSet((ByteBuffer)GetElement(pfx, 1));
			if (!StringEquals(GetContentType(authSafe), DataContentOid))
				throw new NotSupportedException("Only stores protected by a password are read.");
			byte[] authSafeBytes = (byte[])GetBinaryValue(GetElement(GetContent(authSafe), 0));
			if (GetChildCount(pfx) > 2)
				VerifyMac((ByteBuffer)GetElement(pfx, 2), authSafeBytes);

			// The authenticated safe is a SEQUENCE of content infos, plain or password-encrypted.
			ByteBuffer contents = new ByteBuffer(authSafeBytes);
			for (int i = 0; i < GetChildCount(contents); i++)
			{
				AttributeSet content = new AttributeSet((ByteBuffer)GetElement(contents, i));
				ByteBuffer inner = (ByteBuffer)GetElement(GetContent(content), 0);
				string type = (string)GetContentType(content);
				if (StringEquals(type, DataContentOid))
				{
					ReadSafeContents((byte[])GetBinaryValue(inner));
				}
				else if (StringEquals(type, EncryptedDataContentOid))
				{
					CertificateInfo encrypted = new CertificateInfo(inner);
					ByteBuffer algorithm = (ByteBuffer)GetContentAlgorithm(encrypted);
					ByteBuffer parameters = (ByteBuffer)GetElement(algorithm, 1);
					byte[] decrypted = DecryptBytes((string)DecodeOid(GetElement(algorithm, 0)), (byte[])GetEncryptedContent(encrypted), DecodeInteger(GetElement(parameters, 1)), (byte[])GetBinaryValue(GetElement(parameters, 0)));
					ReadSafeContents(decrypted);
					ClearArray(decrypted, 0, decrypted.Length);
				}
				else
				{
					throw new NotSupportedException("Content of type " + type + " is not read.");
				}
			}
		}

		/// <summary>Reads a store from a file.</summary>
		public static PrivateKeyReader LoadFromFile(string path, string password)
		{
			return new PrivateKeyReader((byte[])ToObject(path), password);
		}

		/// <summary>A new reader over this store's bytes, with the same password and iteration count.</summary>
		public object Clone()
		{
			string password = _password == null ? null : (string)DecodeBytes(Encoding.BigEndianUnicode, _password);
			PrivateKeyReader copy = new PrivateKeyReader(ToDerBytes(), password);
			SetIterations(copy, IterationCount);
			return copy;
		}

		// Other parts name the bag list, the password bytes and the iteration count so.
		private ArrayList entries
		{
			get { return _safeBags; }
		}

		private byte[] key
		{
			get { return _password; }
		}

		private int keyOffset
		{
			get { return _iterationCount; }
		}

		private static int GetMaxPasswordLength()
		{
			return GetSaltLength();
		}

		private App.Sequences.ItemCollection GetItemCollection()
		{
			return ParseCertificateChain();
		}

		internal RandomNumberGenerator GetRandomGenerator()
		{
			return GetRandomSource();
		}

		/// <summary>
		/// MacData: SEQUENCE { DigestInfo { algorithm, OCTET STRING digest }, OCTET STRING salt,
		/// INTEGER iterations (1 when left out) }. The code is an HMAC-SHA1.
		/// </summary>
		private void VerifyMac(ByteBuffer macData, byte[] authSafeBytes)
		{
			ByteBuffer digestInfo = (ByteBuffer)GetElement(macData, 0);
			string algorithm = (string)DecodeOid(GetElement(GetElement(digestInfo, 0), 0));
			if (!StringEquals(algorithm, Sha1Oid))
				throw new NotSupportedException("The integrity code algorithm " + algorithm + " is not supported.");
			byte[] expected = (byte[])GetBinaryValue(GetElement(digestInfo, 1));
			byte[] salt = (byte[])GetBinaryValue(GetElement(macData, 1));
			int iterations = GetChildCount(macData) > 2 ? DecodeInteger(GetElement(macData, 2)) : 1;
			byte[] actual = ComputeHmacSha1Block(salt, _password, iterations, authSafeBytes);
			if (!BytesEqual(expected, actual))
				throw new CryptographicException("The store's integrity code does not match: the password is wrong or the data was changed.");
		}

		/// <summary>
		/// SafeContents: a SEQUENCE of bags, each SEQUENCE { OBJECT IDENTIFIER type, [0] value,
		/// SET of attributes (optional) }. Every bag is kept in the bag list as well.
		/// </summary>
		private void ReadSafeContents(byte[] data)
		{
			ByteBuffer bags = new ByteBuffer(data);
			for (int i = 0; i < GetChildCount(bags); i++)
			{
				ByteBuffer bag = (ByteBuffer)GetElement(bags, i);
				string type = (string)DecodeOid(GetElement(bag, 0));
				byte[] value = (byte[])GetBinaryValue(GetElement(bag, 1));
				if (StringEquals(type, KeyBagOid))
				{
					AddKey(new DsaKeyContainer(value));
				}
				else if (StringEquals(type, ShroudedKeyBagOid))
				{
					EncryptedPrivateKeyInfo info = new EncryptedPrivateKeyInfo(value);
					byte[] decrypted = DecryptBytes((string)GetEncryptionAlgorithm(info), (byte[])GetEncryptedData(info), GetIterationCount(info), (byte[])GetSalt(info));
					AddKey(new DsaKeyContainer(decrypted));
					ClearArray(decrypted, 0, decrypted.Length);
				}
				else if (StringEquals(type, CertBagOid))
				{
					// Only X.509 certificates are taken; other certificate kinds stay in the bag list.
					AttributeSet certificate = new AttributeSet(value);
					if (StringEquals(GetContentType(certificate), X509CertificateOid))
						AddKeyData(_certificates, new AsnKeyData((byte[])GetBinaryValue(GetElement(GetContent(certificate), 0))));
				}
				else if (StringEquals(type, SecretBagOid))
				{
					ListAdd(_secrets, value);
				}
				else if (StringEquals(type, SafeContentsBagOid))
				{
					ReadSafeContents(value);
				}
				ListAdd(_safeBags, new DerEntry(type, bag));
			}
		}

		/// <summary>Imports a private key the way DecryptSafeBags does and wipes its bytes.</summary>
		private void AddKey(DsaKeyContainer container)
		{
			byte[] privateKey = (byte[])GetPrivateKey(container);
			switch (privateKey[0])
			{
				case 0x02:
					ListAdd(_keys, ImportDsaParameters(privateKey, new DSAParameters()));
					break;
				case 0x30:
					ListAdd(_keys, DecodeRsa(privateKey));
					break;
			}
			ClearArray(privateKey, 0, privateKey.Length);
		}

		private byte[] DecryptBytes(string algorithmOid, byte[] data, int iterations, byte[] salt)
		{
			return TransformBytes(false, algorithmOid, data, iterations, salt);
		}

		/// <summary>
		/// Encrypts or decrypts with one of the password-based ciphers the class declares, its key
		/// and IV derived from the password, salt and iteration count.
		/// </summary>
		private byte[] TransformBytes(bool encrypt, string algorithmOid, byte[] data, int iterations, byte[] salt)
		{
			string name;
			int keyLength;
			int ivLength = 8;
			switch (algorithmOid)
			{
				case PbeWithSha1And128BitRc4Oid:
					name = null;
					keyLength = 16;
					ivLength = 0;
					break;
				case PbeWithSha1And40BitRc4Oid:
					name = null;
					keyLength = 5;
					ivLength = 0;
					break;
				case PbeWithSha1And3KeyTripleDesOid:
					name = "TripleDES";
					keyLength = 24;
					break;
				case PbeWithSha1And2KeyTripleDesOid:
					name = "TripleDES";
					keyLength = 16;
					break;
				case PbeWithSha1And128BitRc2Oid:
					name = "RC2";
					keyLength = 16;
					break;
				case PbeWithSha1And40BitRc2Oid:
					name = "RC2";
					keyLength = 5;
					break;
				default:
					throw new NotSupportedException("The encryption algorithm " + algorithmOid + " is not supported.");
			}

			DerivationState state = new DerivationState();
			SetSaltBytes(state, salt);
			SetPasswordBytes(state, _password);
			SetIterationCount(state, iterations);
			SymmetricAlgorithm cipher = name == null
				? new App.Cryptography.Rc4.Rc4CryptoTransform()
				: (SymmetricAlgorithm)CreateSymmetricAlgorithm(name);
			try
			{
				SetSymmetricKey(cipher, GetKeyBytes(state, keyLength));
				if (ivLength > 0)
				{
					SetIV(cipher, GetIvBytes(state, ivLength));
					SetCipherMode(cipher, CipherMode.CBC);
				}
				object transform = encrypt ? GetEncryptor(cipher) : GetDecryptor(cipher);
				return (byte[])FinishTransform(transform, data, 0, data.Length);
			}
			finally
			{
				ClearAlgorithm(cipher);
			}
		}

		/// <summary>
		/// A content info holding the bags encrypted: EncryptedData { INTEGER 0, { data type,
		/// algorithm with a fresh salt and the iteration count, [0] encrypted bytes } }.
		/// </summary>
		private AttributeSet CreateContentInfo(ByteBuffer bags, string algorithmOid)
		{
			byte[] salt = new byte[8];
			FillRandomBytes(GetRandomSource(), salt);
			byte[] encrypted = TransformBytes(true, algorithmOid, (byte[])EncodeBuffer(bags), _iterationCount, salt);
			ByteBuffer parameters = new ByteBuffer((byte)0x30);
			AddChild(parameters, new ByteBuffer((byte)4, salt));
			AddChild(parameters, EncodeInteger(_iterationCount));
			ByteBuffer algorithm = new ByteBuffer((byte)0x30);
			AddChild(algorithm, EncodeOid(algorithmOid));
			AddChild(algorithm, parameters);
			ByteBuffer info = new ByteBuffer((byte)0x30);
			AddChild(info, EncodeOid(DataContentOid));
			AddChild(info, algorithm);
			AddChild(info, new ByteBuffer((byte)0x80, encrypted));
			ByteBuffer encryptedData = new ByteBuffer((byte)0x30);
			AddChild(encryptedData, EncodeInteger(0));
			AddChild(encryptedData, info);
			AttributeSet content = new AttributeSet(EncryptedDataContentOid);
			AddChild(GetContent(content), encryptedData);
			return content;
		}

		/// <summary>A certificate of the collection that no bag holds yet gets a certificate bag.</summary>
		private void ProcessNewItem(AsnKeyData certificate)
		{
			ListAdd(_safeBags, new DerEntry(CertBagOid, EncodeNamedAttributes(certificate, null)));
		}

		/// <summary>A certificate bag whose certificate left the collection is dropped.</summary>
		private void ProcessOrphanItem(AsnKeyData certificate)
		{
			for (int i = GetListCount(_safeBags) - 1; i >= 0; i--)
			{
				DerEntry entry = (DerEntry)GetListItem(_safeBags, i);
				if (!StringEquals(GetBagOid(entry), CertBagOid))
					continue;
				AttributeSet bag = new AttributeSet((byte[])GetBinaryValue(GetElement(GetBagValue(entry), 1)));
				if (BytesEqual((byte[])GetBinaryValue(GetElement(GetContent(bag), 0)), (byte[])GetRawData(certificate)))
					RemoveListItem(_safeBags, i);
			}
		}

		/// <summary>The whole content of a file.</summary>
		internal static object ReadAllBytes(object path)
		{
			object stream = OpenFileForRead(path);
			try
			{
				byte[] data = new byte[GetStreamLength(stream)];
				int read = 0;
				while (read < data.Length)
				{
					int count = ReadBytes(stream, data, read, data.Length - read);
					if (count <= 0)
						throw new EndOfStreamException();
					read += count;
				}
				return data;
			}
			finally
			{
				CloseStream(stream);
			}
		}

		internal static object GetElement(object buffer, int index)
		{
			return ((ByteBuffer)buffer)[index];
		}

		internal static object GetElementAt(object buffer, int index)
		{
			return ((ByteBuffer)buffer)[index];
		}

		internal static object GetChild(object buffer, int index)
		{
			return ((ByteBuffer)buffer)[index];
		}

		internal static string GetBagOid(object entry)
		{
			return ((DerEntry)entry).BagOid;
		}

		internal static string GetEntryType(object entry)
		{
			return ((DerEntry)entry).BagOid;
		}

		internal static string GetEntryName(object entry)
		{
			return ((DerEntry)entry).BagOid;
		}

		internal static object GetBagValue(object entry)
		{
			return ((DerEntry)entry).Bag;
		}

		/// <summary>The bag node of an entry; dictionary entries take the object overload.</summary>
		internal static object GetEntryValue(DerEntry entry)
		{
			return entry.Bag;
		}

		internal static object GetCurrent(object enumerator)
		{
			return ((IEnumerator)enumerator).Current;
		}

		internal static object GetCurrentItem(object enumerator)
		{
			return ((IEnumerator)enumerator).Current;
		}

		internal static object CreateEnumerator(object list)
		{
			return ((ArrayList)list).GetEnumerator();
		}

		internal static object GetEnumeratorOf(object list)
		{
			return ((ArrayList)list).GetEnumerator();
		}

		internal static object GetListEnumerator(object list)
		{
			return ((ArrayList)list).GetEnumerator();
		}

		internal static bool StringEquals(object left, object right)
		{
			return (string)left == (string)right;
		}

		internal static bool StringsEqual(object left, object right)
		{
			return (string)left == (string)right;
		}

		internal static bool BytesEqual(byte[] left, byte[] right)
		{
			if (left == null || right == null)
				return left == right;
			if (left.Length != right.Length)
				return false;
			for (int i = 0; i < left.Length; i++)
			{
				if (left[i] != right[i])
					return false;
			}
			return true;
		}

		public partial class DerivationState
		{
			internal static void Initialize()
			{
			}

			/// <summary>A copy of an array, or null.</summary>
			internal static object CloneArray(object value)
			{
				return value == null ? null : ((Array)value).Clone();
			}

			/// <summary>Sets the salt.</summary>
			public void SetSalt(byte[] value)
			{
				salt = CloneArray(value);
			}

			/// <summary>Sets the password bytes (big-endian UTF-16 with its terminator).</summary>
			public void SetPasswordBytes(byte[] value)
			{
				extraState = CloneArray(value);
			}

			/// <summary>Cipher key bytes.</summary>
			public byte[] DeriveCipherKey(int length)
			{
				return Derive(1, length);
			}

			/// <summary>Cipher IV bytes.</summary>
			public byte[] DeriveIv(int length)
			{
				return Derive(2, length);
			}

			/// <summary>Integrity-code key bytes.</summary>
			public byte[] DeriveMacKey(int length)
			{
				return Derive(3, length);
			}

			/// <summary>
			/// PKCS#12 key derivation (RFC 7292, appendix B.2) for one purpose: 1 key, 2 IV, 3
			/// integrity code. Every cipher and the integrity code this reader handles derive with
			/// SHA-1, so the hash is SHA-1; the name string a caller stores (SetPassword) is kept
			/// but not consulted.
			/// </summary>
			private byte[] Derive(byte purpose, int length)
			{
				const int hashLength = 20;
				const int blockLength = 64;
				byte[] saltBytes = (byte[])salt ?? new byte[0];
				byte[] passwordBytes = (byte[])extraState ?? new byte[0];
				byte[] diversifier = Repeat(new byte[] { purpose }, blockLength);
				byte[] saltBlock = Repeat(saltBytes, blockLength * ((saltBytes.Length + blockLength - 1) / blockLength));
				byte[] passwordBlock = Repeat(passwordBytes, blockLength * ((passwordBytes.Length + blockLength - 1) / blockLength));
				byte[] input = new byte[saltBlock.Length + passwordBlock.Length];
				Buffer.BlockCopy(saltBlock, 0, input, 0, saltBlock.Length);
				Buffer.BlockCopy(passwordBlock, 0, input, saltBlock.Length, passwordBlock.Length);

				byte[] result = new byte[length];
				using (SHA1 sha1 = SHA1.Create())
				{
					for (int done = 0; done < length; done += hashLength)
					{
						sha1.TransformBlock(diversifier, 0, diversifier.Length, null, 0);
						sha1.TransformFinalBlock(input, 0, input.Length);
						byte[] hash = sha1.Hash;
						for (int round = 1; round < iterationCount; round++)
							hash = sha1.ComputeHash(hash);
						Buffer.BlockCopy(hash, 0, result, done, Math.Min(hashLength, length - done));
						if (done + hashLength >= length)
							break;
						// Each 64-byte block of the input becomes (block + hash repeated + 1) mod 2^512.
						byte[] addend = Repeat(hash, blockLength);
						for (int block = 0; block < input.Length; block += blockLength)
						{
							int carry = 1;
							for (int k = blockLength - 1; k >= 0; k--)
							{
								carry += input[block + k] + addend[k];
								input[block + k] = (byte)carry;
								carry >>= 8;
							}
						}
					}
				}
				return result;
			}

			private static byte[] Repeat(byte[] source, int length)
			{
				byte[] result = new byte[length];
				for (int i = 0; i < length; i++)
					result[i] = source[i % source.Length];
				return result;
			}
		}
	}
}
