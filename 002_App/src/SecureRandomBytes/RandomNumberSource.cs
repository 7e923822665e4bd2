using System.Security.Cryptography;

namespace SecureRandomBytes
{
	/// <summary>
	/// Cryptographically strong random bytes, as key generation asks for them.
	/// </summary>
	internal static class RandomNumberSource
	{
		internal static byte[] GetRandomBytes(int count)
		{
			byte[] bytes = new byte[count];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(bytes);
			}
			return bytes;
		}
	}
}
