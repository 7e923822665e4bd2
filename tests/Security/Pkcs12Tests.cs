using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using KeyImport;
using Xunit;

namespace Tests.Security
{
	public class Pkcs12Tests
	{
		// A self-signed certificate (CN=Test) and its 1024-bit RSA key. Mono cannot make a
		// certificate (CertificateRequest is not supported there), but it joins one to its key
		// (CopyWithPrivateKey) and exports the pair as PKCS#12, so the store is the framework's own.
		const string CertificateBase64 = "MIIB+jCCAWOgAwIBAgIUaEjf4FUVGxQVH60TmQyWXW4BNqEwDQYJKoZIhvcNAQELBQAwDzENMAsGA1UEAwwEVGVzdDAeFw0yNjEyMTQwNzIyNTVaFw0zNjEyMTEwNzIyNTVaMA8xDTALBgNVBAMMBFRlc3QwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBAK3x7fQA+/E7v1V5mBWrFi2CY2PdRaQeD9VBJnDnnorrhTBKJRHCyPblQuTkW2L4DgtUaOceSzeWNTRjBNL8OKIvojQ35kSsJn/8D3lt2ciZ8n62Z5di0mQRcoTezTXljHig1l514NSZbbLGpyrBKTZya9sVUAT4yxEpXt2xxCxfAgMBAAGjUzBRMB0GA1UdDgQWBBRL8F5d8gw60B4zLdr/yEb3o4nKgDAfBgNVHSMEGDAWgBRL8F5d8gw60B4zLdr/yEb3o4nKgDAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4GBAKeCNOzsyWwrYTV2ifDZkfObWNYNBHNXR7DgKbFJsEyK935j+PA9zbkPHC6KJrzVNeOvM9A5kxmK3Vpgl+5jj9ey1kZsD5Y3oC/trlPGGJ/FcoCXKabSuBUjFreC/rpmEnPtE757msRJuMEy3kCmvlZPCmDPEUACS4YlzJ3okgYk";
		/// <summary>
		/// CopyWithPrivateKey requires this key to match the certificate's public key, so the two
		/// constants must change together.
		/// </summary>
		const string KeyXml = "<RSAKeyValue><Modulus>rfHt9AD78Tu/VXmYFasWLYJjY91FpB4P1UEmcOeeiuuFMEolEcLI9uVC5ORbYvgOC1Ro5x5LN5Y1NGME0vw4oi+iNDfmRKwmf/wPeW3ZyJnyfrZnl2LSZBFyhN7NNeWMeKDWXnXg1JltssanKsEpNnJr2xVQBPjLESle3bHELF8=</Modulus><Exponent>AQAB</Exponent><P>3q+VAm0uzqtrwcYks6iiKuDXsLWjeL+UGVvNP3dbdi8IB/j27i7FZemJKk0DnO7bNH0HHsLWf7wVzrxFLgJ2Gw==</P><Q>x/esHAZEBVyyLA0YR0aiG3tmJr/IIe4rZjzn+zrHmmSOF2CPWTde1ydXNIJe7+G8iU28nESmAiajw5pUXJNXDQ==</Q><DP>f1k8Rxn3hbtksXlGLfRHYWwaDXWi2f/9iw8D7sKsbIby+dQ4KvhWbTTD+4v1f/7dH0RNGRtlncELW6IxkeFYdw==</DP><DQ>lTH8LpiaLaoAoY9PmvZfQsPp7mVOq8oohUpSBwbPICmAPn7j1TvTvhFzJhFTRgUVhxgB7lHlzlsH+ovt/3hLDQ==</DQ><InverseQ>fbbL8lbbbDFCt++ChUIX/bI9NQv1uYdiAwn0CoxhR9X7cH4x2eg+1e+prV7geXa9G3qqrv9BDBAkaPtQkxWwJg==</InverseQ><D>AT39CQUIx4w5rY6Uu3LhUangs9HcsXNVgZxZfezpgOx1owakhR/y93BjrebDkE1dLE+KADyDJP55msoqOqd6cAsKX7oKy9zTOrgHThcz/YXrSMNOz2k6ecJg3864MsY6kMOD9LdAQQonz4jWTaOyDlAT5mrKoc7XkeiOMo5lEmE=</D></RSAKeyValue>";

		static byte[] MakeStore(string password, out X509Certificate2 certificate, out RSA key)
		{
			certificate = new X509Certificate2(Convert.FromBase64String(CertificateBase64));
			key = new RSACryptoServiceProvider();
			key.FromXmlString(KeyXml);
			// The certificate and key are exported as one PKCS#12 blob under the given password.
			return certificate.CopyWithPrivateKey(key).Export(X509ContentType.Pkcs12, password);
		}

		[Fact]
		public void ReadsTheCertificateAndPrivateKeyOfAStoreFile()
		{
			var store = MakeStore("s3cret", out var certificate, out var key);
			// GetTempFileName creates an empty file, which is overwritten and removed in the
			// finally block.
			var path = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(path, store);
				// The password must be the one the store was exported with.
				var reader = PrivateKeyReader.LoadFromFile(path, "s3cret");

				var certificates = reader.ParseCertificateChain();
				// Exactly one certificate, byte for byte the DER of the one exported.
				Assert.Equal(certificate.RawData, Assert.Single(certificates.Cast<ByteSegmentNamespace.AsnKeyData>()).RawData);

				// Exactly one key bag, and it decrypts to an RSA key.
				var read = Assert.IsAssignableFrom<RSA>(Assert.Single(reader.DecryptSafeBags().Cast<object>()));
				Assert.Equal(key.ExportParameters(false).Modulus, read.ExportParameters(false).Modulus);
				// The private half came back too: what it signs, the original key verifies.
				var data = new byte[] { 1, 2, 3, 4 };
				// SHA-1 with PKCS#1 padding serves only this round trip.
				var signature = read.SignData(data, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
				Assert.True(key.VerifyData(data, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void AWrongPasswordIsRefused()
		{
			var store = MakeStore("s3cret", out _, out _);
			// A password one character longer is rejected by the constructor itself, before any
			// parse call.
			Assert.Throws<CryptographicException>(() => new PrivateKeyReader(store, "s3cret!"));
		}
	}
}
