/*
 * Wraps .NET cryptography calls in three groups of static helpers. DesCodec turns text into Base64
 * DES ciphertext and back. HashHelper returns a Base64 SHA-1 digest of UTF-8 text.
 * XmlSignatureHelper makes RSA key pairs as XML, signs whole XML documents with an enveloped
 * signature, verifies them and strips the signature again. Each public method routes its library
 * calls through small internal methods typed as object that cast back to the real type, so a wrong
 * argument type shows up as an InvalidCastException inside those helpers; each algorithm object is
 * created per call.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
namespace SecureDataToolkit
{
	public partial class Bootstrap3
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Bootstrap3()
		{
			// Initialize runs before the instance hook; neither of them stores anything on this
			// object.
			Initialize();
			InitializeInstance(this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize() => Diagnostics2.Bootstrapper.Initialize();
		/// <summary>
		/// Empty body: the instance hook called from each constructor in this file does nothing.
		/// </summary>
		internal static void InitializeInstance(object a) { }
		public partial class DesCodec
		{

			/// <summary>
			/// Encrypts string a with key string b and returns Base64. The text goes through a
			/// StreamWriter (UTF-8 by default), then through EncryptStream into a second memory
			/// stream whose whole content is encoded. Example: "hello" is 5 bytes, and DES with its
			/// default PKCS7 padding rounds that up to one 8-byte block, giving 12 Base64
			/// characters. An 8-character text gets a whole extra padding block, so it becomes 16
			/// bytes and 24 characters.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static string EncryptText(object a, object b)
			{
				string result;
				using (MemoryStream msEncrypt = new MemoryStream())
				{
					StreamWriter swEncrypt = new StreamWriter(msEncrypt);
					WriteText(swEncrypt, a);
					// Without this flush the writer keeps the text in its buffer, and the memory
					// stream would still be empty when it is encrypted.
					FlushWriter(swEncrypt);
					// EncryptStream reads from the current position, which writing left at the
					// end, so without rewinding none of the text would be read.
					SeekStream(msEncrypt, 0L, SeekOrigin.Begin);
					using (MemoryStream memoryStream = new MemoryStream())
					{
						EncryptToStream(msEncrypt, memoryStream, b);
						FlushStream(memoryStream);
						SeekStream(memoryStream, 0L, SeekOrigin.Begin);
						// ToArray copies the whole buffer regardless of position, so the seek just
						// before it does not change the result.
						result = (string)ToBase64String(ToByteArray(memoryStream));
						CloseStream(memoryStream);
					}
					CloseWriter(swEncrypt);
				}
				return result;
			}

			/// <summary>
			/// Reverses EncryptText: a must be Base64 produced with the same key string b.
			/// FromBase64String throws FormatException on malformed input. A wrong key or altered
			/// ciphertext usually fails with CryptographicException when the padding is checked.
			/// The plaintext bytes are read back as text by a StreamReader.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static string DecryptText(object a, object b)
			{
				string result;
				using (MemoryStream msEncrypt = new MemoryStream())
				{
					byte[] buffer = (byte[])FromBase64String(a);
					WriteBytes(msEncrypt, buffer, 0, buffer.Length);
					FlushStream(msEncrypt);
					// DecryptStream reads from the current position, which WriteBytes left at the
					// end of the ciphertext.
					SeekStream(msEncrypt, 0L, SeekOrigin.Begin);
					using (MemoryStream memoryStream = new MemoryStream())
					{
						DecryptToStream(msEncrypt, memoryStream, b);
						// DecryptStream has already rewound memoryStream, so the reader starts at
						// the first plaintext byte.
						StreamReader srDecrypt = new StreamReader(memoryStream);
						result = (string)ReadToEnd2(srDecrypt);
						CloseReader(srDecrypt);
					}
					CloseStream(msEncrypt);
				}
				return result;
			}

			/// <summary>
			/// Encrypts the bytes of a, read from its current position, into stream b, using the
			/// ASCII bytes of string c as both the DES key and the IV. DES accepts only an 8-byte
			/// key and IV, so c must encode to exactly 8 bytes or the setters throw
			/// CryptographicException. ASCII encodes each non-ASCII character as '?'. Unlike
			/// DecryptStream, this leaves b positioned at its end.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void EncryptStream(object a, object b, object c)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				SetKey(dESCryptoServiceProvider, GetBytes2(GetAsciiEncoding(), c));
				SetIV(dESCryptoServiceProvider, GetBytes2(GetAsciiEncoding(), c));
				ICryptoTransform cryptoTransform = (ICryptoTransform)CreateEncryptor2(dESCryptoServiceProvider);
				// leaveOpen is true, so disposing the CryptoStream does not close b and the caller
				// can still rewind and read it.
				using (CryptoStream cryptoStream = new CryptoStream((Stream)b, cryptoTransform, CryptoStreamMode.Write, true))
				{
					// The buffer is sized from the full stream length, and a single Read call
					// fills it; for a MemoryStream at position 0 that call returns all Length
					// bytes.
					byte[] buffer = new byte[GetLength(a)];
					ReadBytes(a, buffer, 0, buffer.Length);
					WriteBytes(cryptoStream, buffer, 0, buffer.Length);
					// Pads and writes the last block now, so b holds the complete ciphertext
					// before the using block ends.
					FlushCryptoStream(cryptoStream);
				}
			}

			/// <summary>
			/// Mirror of EncryptStream using a decryptor; c must be the same key string that was
			/// used to encrypt. After the final block is processed, b is rewound to its start so
			/// the caller can read the plaintext at once.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void DecryptStream(object a, object b, object c)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				SetKey(dESCryptoServiceProvider, GetBytes2(GetAsciiEncoding(), c));
				SetIV(dESCryptoServiceProvider, GetBytes2(GetAsciiEncoding(), c));
				using (CryptoStream cryptoStream = new CryptoStream((Stream)b, (ICryptoTransform)CreateDecryptor3(dESCryptoServiceProvider), CryptoStreamMode.Write, true))
				{
					byte[] buffer = new byte[GetLength(a)];
					ReadBytes(a, buffer, 0, buffer.Length);
					WriteBytes(cryptoStream, buffer, 0, buffer.Length);
					// Padding is checked and removed here, so a wrong key or corrupted input
					// usually throws CryptographicException at this point.
					FlushCryptoStream(cryptoStream);
				}
				SeekStream(b, 0L, SeekOrigin.Begin);
			}

			/// <summary>
			/// Runs the Diagnostics2 bootstrap and the empty instance hook, like the outer
			/// constructor; none of the static methods here calls InitializeSecurity.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public DesCodec()
			{
				InitializeSecurity();
				InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteText(object a, object b) => ((TextWriter)a).Write((string)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FlushWriter(object a) => ((TextWriter)a).Flush();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long SeekStream(object a, long b, SeekOrigin c) => ((Stream)a).Seek(b, c);

			/// <summary>
			/// Only forwards to EncryptStream, with the same argument order: source, destination,
			/// key string.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void EncryptToStream(object a, object b, object c)
			{
				EncryptStream(a, b, c);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FlushStream(object a) => ((Stream)a).Flush();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToByteArray(object a) => ((MemoryStream)a).ToArray();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToBase64String(object a)
			{
				return Convert.ToBase64String((byte[])a);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object a) => ((Stream)a).Close();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object a) => ((IDisposable)a).Dispose();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object a) => ((TextWriter)a).Close();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FromBase64String(object a)
			{
				return Convert.FromBase64String((string)a);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteBytes(object a, object b, int c, int d) => ((Stream)a).Write((byte[])b, c, d);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DecryptToStream(object a, object b, object c)
			{
				DecryptStream(a, b, c);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReadToEnd2(object a) => ((TextReader)a).ReadToEnd();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseReader(object a) => ((TextReader)a).Close();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetAsciiEncoding()
			{
				return Encoding.ASCII;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetBytes2(object a, object b) => ((Encoding)a).GetBytes((string)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetKey(object a, object b) => ((SymmetricAlgorithm)a).Key = (byte[])b;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetIV(object a, object b) => ((SymmetricAlgorithm)a).IV = (byte[])b;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CreateEncryptor2(object a) => ((SymmetricAlgorithm)a).CreateEncryptor();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long GetLength(object a) => ((Stream)a).Length;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ReadBytes(object a, object b, int c, int d) => ((Stream)a).Read((byte[])b, c, d);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FlushCryptoStream(object a) => ((CryptoStream)a).FlushFinalBlock();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CreateDecryptor3(object a) => ((SymmetricAlgorithm)a).CreateDecryptor();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeSecurity() => Diagnostics2.Bootstrapper.Initialize();

		}
		public partial class HashHelper
		{

			/// <summary>
			/// Returns the SHA-1 digest of the UTF-8 bytes of string a as Base64. The digest is
			/// always 20 bytes, so the result is always 28 characters ending in one '=': 20 bytes
			/// make 7 four-character groups, and the 2 leftover bytes need one pad. A null a fails
			/// in GetBytes with ArgumentNullException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static string ComputeSha1Hash(object a)
			{
				SHA1CryptoServiceProvider sHA1CryptoServiceProvider = new SHA1CryptoServiceProvider();
				byte[] array2 = (byte[])GetBytes3(GetUtf8Encoding(), a);
				byte[] val = (byte[])ComputeHash3(sHA1CryptoServiceProvider, array2);
				string result = (string)ToBase64String(val);
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public HashHelper()
			{
				InitializeSecurity();
				InitializeInstance(this);
			}

			/// <summary>
			/// UTF-8 rather than DesCodec's ASCII, so non-ASCII characters are hashed as their full
			/// multi-byte encodings.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetUtf8Encoding()
			{
				return Encoding.UTF8;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetBytes3(object a, object b) => ((Encoding)a).GetBytes((string)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ComputeHash3(object a, object b) => ((HashAlgorithm)a).ComputeHash((byte[])b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToBase64String(object a)
			{
				return Convert.ToBase64String((byte[])a);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeSecurity() => Diagnostics2.Bootstrapper.Initialize();

		}
		public partial class XmlSignatureHelper
		{
			/// <summary>
			/// Creates a new 2048-bit RSA key and exports it twice as XML. With true the string
			/// includes the private parameters; with false it holds only Modulus and Exponent.
			/// Clear releases the provider and must come after both exports.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void GenerateXmlKeyPair(out string privateKey, out string publicKey)
			{
				RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider(2048);
				privateKey = (string)ToXmlKey(rsaProvider, true);
				publicKey = (string)ToXmlKey(rsaProvider, false);
				ClearKey(rsaProvider);
			}

			/// <summary>
			/// Builds a Signature element over the whole document doc, using an RSA private key
			/// given as XML; the element is returned, not inserted into doc. The empty reference
			/// URI selects the entire containing document. The enveloped-signature transform drops
			/// the Signature element itself before digesting, which lets AppendSignature place the
			/// result inside the document without invalidating it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static XmlElement CreateSignature(object doc, object privateKey)
			{
				// The key this provider starts with is replaced by the one imported from
				// privateKey.
				RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
				LoadXmlKey(rsaProvider, privateKey);
				SignedXml signedXml = new SignedXml((XmlDocument)doc);
				SetSigningKey(signedXml, rsaProvider);
				Reference reference = new Reference("");
				// The canonicalization algorithm comes from a string-table entry and must be set
				// before ComputeSignature, which uses it to serialize SignedInfo.
				SetCanonicalizationMethod(GetSignedInfo(signedXml), Localization3.StringTable.GetFormatName(211596));
				// false keeps XML comments out of the data this transform passes on for digesting.
				XmlDsigEnvelopedSignatureTransform transform = new XmlDsigEnvelopedSignatureTransform(false);
				AddTransform2(reference, transform);
				AddReference2(signedXml, reference);
				// Digests the reference and signs SignedInfo with SigningKey; a key without
				// private parameters makes this throw CryptographicException.
				ComputeSignature2(signedXml);
				return (XmlElement)GetXml2(signedXml);
			}

			/// <summary>
			/// Returns a signed copy of a and leaves a unchanged. The signature is computed over a
			/// first, then a's root element is deep-copied into a new document. The Signature
			/// element is imported and becomes the root's first child. Only the root is copied, so
			/// anything outside it, such as the XML declaration, is absent from the result.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static XmlDocument AppendSignature(object a, object b)
			{
				XmlElement xmlSignature = (XmlElement)SignDocument(a, b);
				XmlDocument xmlDoc = new XmlDocument();
				AppendXmlChild(xmlDoc, ImportXmlNode(xmlDoc, GetDocumentElement(a), true));
				// Importing is required because the signature element belongs to a different
				// document than xmlDoc.
				PrependXmlChild(GetDocumentElement(xmlDoc), ImportXmlNode(xmlDoc, xmlSignature, true));
				return xmlDoc;
			}

			/// <summary>
			/// Checks the single signature element found in document a against RSA key XML b; a
			/// public-only key suffices. SignedXml is given the whole document, so the empty
			/// reference URI resolves to it. Returns false when the digest or the signature value
			/// does not match. The lookup throws CryptographicException when there is no matching
			/// element or more than one.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static bool VerifySignature(object a, object b)
			{
				RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
				LoadXmlKey(rsaProvider, b);
				SignedXml signedXml = new SignedXml((XmlDocument)a);
				LoadSignature(signedXml, SelectSignatureNode(a));
				bool result = CheckSignature2(signedXml, rsaProvider);
				return result;
			}

			/// <summary>
			/// Searches XmlDocument a at any depth for elements whose tag name comes from the
			/// string table, and requires exactly one match. Zero matches and two or more matches
			/// each throw CryptographicException with their own string-table message.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static XmlElement SelectSignatureElement(object a)
			{
				XmlNodeList xmlNodeList = (XmlNodeList)GetElementsByTag(a, Localization3.StringTable.GetFormatName(211694));
				bool flag = GetNodeCount(xmlNodeList) > 0;
				if (!flag)
				{
					throw new CryptographicException(Localization3.StringTable.GetFormatName(211716));
				}
				flag = GetNodeCount(xmlNodeList) < 2;
				if (!flag)
				{
					throw new CryptographicException(Localization3.StringTable.GetFormatName(211840));
				}
				return (XmlElement)GetNodeAt(xmlNodeList, 0);
			}

			/// <summary>
			/// Returns a copy of a's root without its one signature element, leaving a unmodified;
			/// the lookup throws if there is not exactly one.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static XmlDocument RemoveSignature(object a)
			{
				XmlDocument xmlDocument = new XmlDocument();
				AppendXmlChild(xmlDocument, ImportXmlNode(xmlDocument, GetDocumentElement(a), true));
				// The lookup runs on the copy so that the node being removed belongs to
				// xmlDocument. Removal goes through the node's own parent, so it works at any
				// depth.
				XmlElement signatureElement = (XmlElement)SelectSignatureNode(xmlDocument);
				RemoveXmlChild(GetParentNode(signatureElement), signatureElement);
				return xmlDocument;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public XmlSignatureHelper()
			{
				InitializeSecurity();
				InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToXmlKey(object a, bool b) => ((AsymmetricAlgorithm)a).ToXmlString(b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ClearKey(object a) => ((AsymmetricAlgorithm)a).Clear();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void LoadXmlKey(object a, object b) => ((AsymmetricAlgorithm)a).FromXmlString((string)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetSigningKey(object a, object b) => ((SignedXml)a).SigningKey = (AsymmetricAlgorithm)b;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSignedInfo(object a) => ((SignedXml)a).SignedInfo;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetCanonicalizationMethod(object a, object b) => ((SignedInfo)a).CanonicalizationMethod = (string)b;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddTransform2(object a, object b) => ((Reference)a).AddTransform((Transform)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddReference2(object a, object b) => ((SignedXml)a).AddReference((Reference)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ComputeSignature2(object a) => ((SignedXml)a).ComputeSignature();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetXml2(object a) => ((SignedXml)a).GetXml();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SignDocument(object a, object b)
			{
				return CreateSignature(a, b);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetDocumentElement(object a) => ((XmlDocument)a).DocumentElement;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ImportXmlNode(object a, object b, bool c) => ((XmlDocument)a).ImportNode((XmlNode)b, c);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object AppendXmlChild(object a, object b) => ((XmlNode)a).AppendChild((XmlNode)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object PrependXmlChild(object a, object b) => ((XmlNode)a).PrependChild((XmlNode)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SelectSignatureNode(object a)
			{
				return SelectSignatureElement(a);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void LoadSignature(object a, object b) => ((SignedXml)a).LoadXml((XmlElement)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool CheckSignature2(object a, object b) => ((SignedXml)a).CheckSignature((AsymmetricAlgorithm)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetElementsByTag(object a, object b) => ((XmlDocument)a).GetElementsByTagName((string)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetNodeCount(object a) => ((XmlNodeList)a).Count;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetNodeAt(object a, int b) => ((XmlNodeList)a)[b];

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetParentNode(object a) => ((XmlNode)a).ParentNode;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object RemoveXmlChild(object a, object b) => ((XmlNode)a).RemoveChild((XmlNode)b);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeSecurity() => Diagnostics2.Bootstrapper.Initialize();

		}
	}
}
