/*
 * Returns whether a certificate is accepted, given an array of integer error codes.
 */
using System.Security.Cryptography.X509Certificates;
namespace Security.Validation
{
	public delegate bool CertificateValidator(X509Certificate certificate, int[] certificateErrors);
}
