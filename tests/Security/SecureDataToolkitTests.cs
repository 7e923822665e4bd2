using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using SecureDataToolkit;
using Xunit;

namespace Tests.Security
{
	public class SecureDataToolkitTests
	{
		// Key and IV are both the password's ASCII bytes; the expected text is what
		// `openssl enc -des-cbc` gives for the same key, IV and UTF-8 text.
		[Fact]
		public void DesTextGivesTheStandardCipherTextAndBack()
		{
			var encrypted = Bootstrap3.DesCodec.EncryptText("Hello DES", "8bytekey");
			Assert.Equal("wjgc27QZo0DUb9/+7RMHsw==", encrypted);
			Assert.Equal("Hello DES", Bootstrap3.DesCodec.DecryptText(encrypted, "8bytekey"));
		}

		[Fact]
		public void Sha1HashIsTheBase64OfTheStandardDigest()
		{
			Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", Bootstrap3.HashHelper.ComputeSha1Hash("abc"));
		}

		// The canonicalization method the signer names is a hidden string; the test registers a
		// canonicalization transform under that placeholder name so that the signature can be made.
		// The signed document is checked with the framework's SignedXml, because VerifySignature finds
		// the signature by another hidden name.
		[Fact]
		public void ASignedDocumentVerifiesUntilItChanges()
		{
			CryptoConfig.AddAlgorithm(typeof(XmlDsigC14NTransform), Localization3.StringTable.GetFormatName(211596));
			Bootstrap3.XmlSignatureHelper.GenerateXmlKeyPair(out var privateKey, out var publicKey);
			var document = new XmlDocument();
			document.LoadXml("<order><item>1</item></order>");

			var signed = Bootstrap3.XmlSignatureHelper.AppendSignature(document, privateKey);
			Assert.True(Check(signed, publicKey));

			signed.DocumentElement["item"].InnerText = "2";
			Assert.False(Check(signed, publicKey));
		}

		static bool Check(XmlDocument document, string publicKey)
		{
			var rsa = new RSACryptoServiceProvider();
			rsa.FromXmlString(publicKey);
			var signedXml = new SignedXml(document);
			signedXml.LoadXml((XmlElement)document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
			return signedXml.CheckSignature(rsa);
		}
	}
}
