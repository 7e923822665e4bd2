/*
 * Reads and writes a binary settings prefix in isolated storage: a UTF-8 header string followed by
 * a 32-bit version. OnLoad checks the header against a string-table entry and throws
 * ConfigurationException on a mismatch. It then reads the version and passes it to the abstract
 * OnLoad overload, so the subclass reads its own data knowing which version was stored.
 */
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Text;
using Configuration2;
using Localization3;
using Persistence;

namespace SettingsStorage
{
	public abstract class PersistentSettings : StoredStateBase
	{
		private const string SettingsHeader = "BINSETTING";

		private int version;

		protected abstract void OnLoad(IsolatedStorageFileStream stream, int version);

		public virtual int Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return version;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnLoad(IsolatedStorageFileStream stream)
		{
			// The header is decoded with UTF-8, the same encoding OnSave uses to write it.
			string text = (string)ReadString(stream, GetEncoding());
			if (AreDifferent(text, StringTable.GetFormatName(211988)))
			{
				// A mismatch stops the load before the version or any subclass data is read.
				throw new ConfigurationException();
			}
			int storedVersion = ReadInt(stream);
			// The subclass gets the version read from the stream, which can differ from its own
			// Version property.
			InvokeOnLoad(this, stream, storedVersion);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnSave(IsolatedStorageFileStream stream)
		{
			WriteString(stream, StringTable.GetFormatName(212012), GetEncoding());
			// The version follows the header, matching the order in which OnLoad reads them.
			WriteInt(stream, GetVersion(this));
		}

		internal static object GetEncoding()
		{
			return Encoding.UTF8;
		}

		internal static object ReadString(object a, object b)
		{
			return BinaryStreamCodec.ReadString(a, b);
		}

		internal static bool AreDifferent(object a, object b)
		{
			return (string)a != (string)b;
		}

		internal static int ReadInt(object a)
		{
			return BinaryStreamCodec.ReadInt32(a);
		}

		internal static void InvokeOnLoad(object a, object b, int c) => ((PersistentSettings)a).OnLoad((IsolatedStorageFileStream)b, c);
		internal static void WriteString(object a, object b, object c)
		{
			BinaryStreamCodec.WriteEncodedString(a, b, c);
		}

		internal static int GetVersion(object a) => ((PersistentSettings)a).Version;
		internal static void WriteInt(object a, int b)
		{
			BinaryStreamCodec.WriteInt32(a, b);
		}
	}
}
