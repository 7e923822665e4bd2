/*
 * Holds the state of an RSA key set and exposes most of it through get/set pairs. ApplyKeyState
 * builds the working RSA provider from the first item of the collection set by SetItems. It copies
 * only that key's public parameters, so the collection must be assigned first or the provider
 * stays null. The static helpers do the casts and calls on the untyped fields for ApplyKeyState.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using App.Sequences;
using ByteSegmentNamespace;

namespace KeyStorage
{
	internal class RsaKeyContainer
	{
		private object items;

		private object rsaProvider;

		/// <summary>
		/// Kept apart from rsaProvider, and ApplyKeyState neither reads nor writes it.
		/// </summary>
		private RSAParameters rsaParameters;

		private object keyBytes;

		private object names;

		private bool enabled;

		private bool isExported;

		private object entries;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetEnabled()
		{
			return enabled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetEnabled(bool value)
		{
			enabled = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ItemCollection GetItems()
		{
			return (ItemCollection)items;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetItems(ItemCollection value)
		{
			items = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RSA GetRsaProvider()
		{
			return (RSA)rsaProvider;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RSAParameters GetRsaParameters()
		{
			return rsaParameters;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetRsaParameters(RSAParameters value)
		{
			rsaParameters = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] GetKeyBytes()
		{
			return (byte[])keyBytes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetKeyBytes(byte[] value)
		{
			keyBytes = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetIsExported()
		{
			return isExported;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetIsExported(bool value)
		{
			isExported = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EntryItem[] GetEntries()
		{
			return (EntryItem[])entries;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetEntries(EntryItem[] value)
		{
			entries = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string[] GetNames()
		{
			return (string[])names;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetNames(string[] value)
		{
			names = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RsaKeyContainer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyKeyState()
		{
			// An unset or empty collection clears the provider rather than keeping an earlier one,
			// so GetRsaProvider then returns null.
			if (items == null || GetCount(items) == 0)
			{
				rsaProvider = null;
				return;
			}
			// The provider takes the first item's key size, so a 2048-bit key gives a 2048-bit
			// KeyBuffer. GetRsaProvider and ImportRsaParameters cast it to RSA, so KeyBuffer must
			// derive from RSA.
			rsaProvider = new KeyBuffer(GetKeySize(ExtractRsa(GetItemAt(items, 0))));
			// Passing false exports only the modulus and exponent, so the provider ends up with
			// the public half of the item's key and none of its private parameters.
			ImportRsaParameters(rsaProvider, ExportRsaParameters(ExtractRsa(GetItemAt(items, 0)), false));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCount(object collection)
		{
			// Counts through the CollectionBase view, so the object given to SetItems must also
			// derive from CollectionBase or this cast throws.
			return ((CollectionBase)collection).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemAt(object collection, int index)
		{
			return ((ItemCollection)collection)[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ExtractRsa(object keyData)
		{
			// Each item must be an AsnKeyData, since the RSA instance it holds is read through
			// this cast.
			return ((AsnKeyData)keyData).RSA;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetKeySize(object algorithm)
		{
			return ((AsymmetricAlgorithm)algorithm).KeySize;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RSAParameters ExportRsaParameters(object rsa, bool includePrivateParameters)
		{
			return ((RSA)rsa).ExportParameters(includePrivateParameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ImportRsaParameters(object rsa, RSAParameters parameters)
		{
			((RSA)rsa).ImportParameters(parameters);
		}
	}
}
