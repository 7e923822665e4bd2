using System.Security.Cryptography.X509Certificates;

namespace DistinguishedNames
{
	public static class ValueHelper
	{
		/// <summary>
		/// A distinguished name (an X.501 Name node) as text; the framework's name class formats it.
		/// </summary>
		public static string FormatName(object node)
		{
			return new X500DistinguishedName(((Encoding2.ByteBuffer)node).Encode()).Name;
		}
	}
}
