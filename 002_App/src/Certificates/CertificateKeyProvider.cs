/*
 * Delegate that supplies an AsymmetricAlgorithm for an X509Certificate, given the target host
 * name.
 */
namespace Certificates
{
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    public delegate AsymmetricAlgorithm CertificateKeyProvider(X509Certificate certificate, string targetHost);
}
