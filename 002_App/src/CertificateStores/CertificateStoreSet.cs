/*
 * Manages a set of certificate stores whose folders lie under one root path passed to the
 * constructor. Five properties each build a folder path from the root and a name taken from
 * StringTable. Each opens a NativeCertStore on first read, caches it in an object field and
 * returns the same instance on later reads. Close shuts every cached store and clears its field,
 * so the next property read opens a fresh store. OpenStore opens a named subfolder of the root on
 * request and is never cached.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Localization3;
using FolderCertificateStores;

namespace CertificateStores
{
	public partial class CertificateStoreSet
	{
		public partial class StoreNames
		{
			public const string PersonalStoreName = "My";

			public const string AddressBookStoreName = "AddressBook";

			public const string CertificationAuthorityStoreName = "CA";

			public const string TrustStoreName = "Trust";

			public const string DisallowedStoreName = "Disallowed";

			[MethodImpl(MethodImplOptions.NoInlining)]
			public StoreNames()
			{
				Prepare();
				Register(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void Prepare()
			{
				Diagnostics2.Bootstrapper.Initialize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsEnabled()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsDisabled()
			{
				return false;
			}
			internal static void Register(object a) { }
		}

		/// <summary>
		/// Root folder that every store path is combined with; it is kept as object and cast back
		/// to string inside CombinePath.
		/// </summary>
		private object rootPath;

		private object personalStore;

		private object addressBookStore;

		private object certificationAuthorityStore;

		private object trustStore;

		private object disallowedStore;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CertificateStoreSet(string a)
		{
			Initialize();
			Register(this);
			rootPath = a;
		}

		public NativeCertStore Personal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The field is null until the first read and again after Close, so the store is
				// opened only when it is needed.
				if (personalStore == null)
				{
					string a = (string)CombinePath(rootPath, StringTable.GetFormatName(73994));
					personalStore = new NativeCertStore(a, false);
				}
				return (NativeCertStore)personalStore;
			}
		}

		public NativeCertStore AddressBook
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (addressBookStore == null)
				{
					string a = (string)CombinePath(rootPath, StringTable.GetFormatName(74002));
					addressBookStore = new NativeCertStore(a, false);
				}
				return (NativeCertStore)addressBookStore;
			}
		}

		public NativeCertStore CertificationAuthority
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (certificationAuthorityStore == null)
				{
					string a = (string)CombinePath(rootPath, StringTable.GetFormatName(74028));
					// CertificationAuthority and Trust pass true as the second constructor
					// argument, while Personal, AddressBook and Disallowed pass false.
					certificationAuthorityStore = new NativeCertStore(a, true);
				}
				return (NativeCertStore)certificationAuthorityStore;
			}
		}

		public NativeCertStore Trust
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (trustStore == null)
				{
					string a = (string)CombinePath(rootPath, StringTable.GetFormatName(74036));
					trustStore = new NativeCertStore(a, true);
				}
				return (NativeCertStore)trustStore;
			}
		}

		public NativeCertStore Disallowed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (disallowedStore == null)
				{
					string a = (string)CombinePath(rootPath, StringTable.GetFormatName(74050));
					disallowedStore = new NativeCertStore(a, false);
				}
				return (NativeCertStore)disallowedStore;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			// A store is closed only if it was opened. Its field is then nulled, so a second Close
			// call finds every field null and closes nothing.
			if (personalStore != null)
			{
				CloseStore(personalStore);
			}
			personalStore = null;
			if (addressBookStore != null)
			{
				CloseStore(addressBookStore);
			}
			addressBookStore = null;
			if (certificationAuthorityStore != null)
			{
				CloseStore(certificationAuthorityStore);
			}
			certificationAuthorityStore = null;
			if (trustStore != null)
			{
				CloseStore(trustStore);
			}
			trustStore = null;
			if (disallowedStore != null)
			{
				CloseStore(disallowedStore);
			}
			disallowedStore = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NativeCertStore OpenStore(string a, bool b)
		{
			if (a == null)
			{
				// A null name is rejected before any path is built; the exception's parameter name
				// comes from StringTable.
				throw new System.ArgumentNullException(StringTable.GetFormatName(74074));
			}
			string c = (string)CombinePath(rootPath, a);
			// When b is true the store is opened whether or not the folder exists. When b is
			// false, a missing folder returns null instead of a store: root "certs" with name
			// "Extra" and no such folder gives null.
			if (b || DirectoryExists(c))
			{
				return new NativeCertStore(c, true);
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSupported()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDisabled()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePath(object a, object b)
		{
			// Path.Combine returns b alone when b is a rooted path. A name that is not a string
			// makes the cast throw InvalidCastException.
			return Path.Combine((string)a, (string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseStore(object a)
		{
			((NativeCertStore)a).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object a)
		{
			return Directory.Exists((string)a);
		}
		internal static void Register(object a) { }
	}
}
