/*
 * Holds five string lists (names, labels, values, keys and extras), each tied to children of a
 * tagged Encoding2.ByteBuffer, one child per entry, with the child's tag marking its list. The
 * array constructor turns strings into a container buffer tagged 48. Names, labels and keys become
 * ASCII bytes, and each extra becomes one byte per numeric part. The buffer constructor reads each
 * child's tag and rebuilds the matching list. The getters copy the lists out as arrays, and
 * ToString prints every entry on its own prefixed line.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

namespace Archive
{
	internal partial class EncodedBundle
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EncodedBundle()
		{
			Diagnostics2.Bootstrapper.Initialize();
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EncodedBundle(String[] names, String[] labels, String[] extras, String[] keys)
		{
			Diagnostics2.Bootstrapper.Initialize();
			InitializeInstance(this);
			// Every entry below is appended to this container as a child in input order: all
			// names, then labels, then extras, then keys.
			data = new Encoding2.ByteBuffer((byte)48);
			if (names != null)
			{
				// A list is created whenever its input array is non-null, even an empty one. A
				// null array leaves the list null, and its getter then returns an empty array.
				nameList = new ArrayList();
				foreach (String name in names)
				{
					((Encoding2.ByteBuffer)data).AddChild(new Encoding2.ByteBuffer((byte)129, (byte[])new System.Text.ASCIIEncoding().GetBytes(name)));
					((ArrayList)nameList).Add(name);
				}
			}
			if (labels != null)
			{
				labelList = new ArrayList();
				foreach (String label in labels)
				{
					((Encoding2.ByteBuffer)data).AddChild(new Encoding2.ByteBuffer((byte)130, (byte[])new System.Text.ASCIIEncoding().GetBytes(label)));
					((ArrayList)labelList).Add(label);
				}
			}
			if (extras != null)
			{
				extraList = new ArrayList();
				foreach (String extra in extras)
				{
					String[] parts = extra.Split(new char[] { '.', ':' });
					byte[] address = new byte[parts.Length];
					for (int i = 0; i < parts.Length; i++)
					{
						address[i] = byte.Parse(parts[i]);
					}
					((Encoding2.ByteBuffer)data).AddChild(new Encoding2.ByteBuffer((byte)135, address));
					((ArrayList)extraList).Add(extra);
				}
			}
			if (keys != null)
			{
				keyList = new ArrayList();
				foreach (String key in keys)
				{
					((Encoding2.ByteBuffer)data).AddChild(new Encoding2.ByteBuffer((byte)134, (byte[])new System.Text.ASCIIEncoding().GetBytes(key)));
					((ArrayList)keyList).Add(key);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EncodedBundle(Encoding2.ByteBuffer buffer)
		{
			Diagnostics2.Bootstrapper.Initialize();
			InitializeInstance(this);
			int index = 0;
			// Walks the children in order and skips any tag not handled below. Repeated tags
			// append to the same list, keeping their order.
			while (index < buffer.GetChildCount())
			{
				byte tag = ((Encoding2.ByteBuffer)buffer[index]).GetTag();
				switch (tag)
				{
				case (byte)129:
					{
						if (nameList == null)
							nameList = new ArrayList();
						((ArrayList)nameList).Add(new System.Text.ASCIIEncoding().GetString((byte[])((Encoding2.ByteBuffer)buffer[index]).Value));
						break;
					}
				case (byte)130:
					{
						if (labelList == null)
							labelList = new ArrayList();
						((ArrayList)labelList).Add(new System.Text.ASCIIEncoding().GetString((byte[])((Encoding2.ByteBuffer)buffer[index]).Value));
						break;
					}
				// Both tags feed the value list, and only the entry's first nested child is passed
				// to ValueHelper.FormatName.
				case (byte)132:
				case (byte)164:
					{
						if (valueList == null)
							valueList = new ArrayList();
						((ArrayList)valueList).Add(DistinguishedNames.ValueHelper.FormatName(((Encoding2.ByteBuffer)buffer[index])[0]));
						break;
					}
				case (byte)135:
					{
						if (extraList == null)
							extraList = new ArrayList();
						byte[] address = (byte[])((Encoding2.ByteBuffer)buffer[index]).Value;
						// A four-byte value is joined with one string table separator and any
						// other length with another. The separator goes only between bytes, so
						// {10, 0, 0, 1} yields four decimal numbers with three separators, and an
						// empty value yields an empty string.
						String separator = address.Length == 4
								? Localization3.StringTable.GetFormatName(76298)
								: Localization3.StringTable.GetFormatName(76304);
						StringBuilder text = new StringBuilder();
						for (int i = 0; i < address.Length; i++)
						{
							text.Append(address[i].ToString());
							if (i < address.Length - 1)
								text.Append(separator);
						}
						((ArrayList)extraList).Add(text.ToString());
						break;
					}
				case (byte)134:
					{
						if (keyList == null)
							keyList = new ArrayList();
						((ArrayList)keyList).Add(new System.Text.ASCIIEncoding().GetString((byte[])((Encoding2.ByteBuffer)buffer[index]).Value));
						break;
					}
				}
				index++;
			}
		}

		#region Attributes 

		[MethodImpl(MethodImplOptions.NoInlining)]
		public String[] GetNames()
		{
			// Each call builds a new array, so callers can't alter the stored list. A list that
			// was never created gives an empty array rather than null.
			return nameList == null
					? new String[] {}
					: (String[])((ArrayList)nameList).ToArray(typeof(string));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public String[] GetValues()
		{
			return valueList == null
					? new String[] {}
					: (String[])((ArrayList)valueList).ToArray(typeof(string));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public String[] GetLabels()
		{
			return labelList == null
					? new String[] {}
					: (String[])((ArrayList)labelList).ToArray(typeof(string));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public String[] GetKeys()
		{
			return keyList == null
					? new String[] {}
					: (String[])((ArrayList)keyList).ToArray(typeof(string));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public String[] GetExtras()
		{
			return extraList == null
					? new String[] {}
					: (String[])((ArrayList)extraList).ToArray(typeof(string));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] GetData() => (byte[])((Encoding2.ByteBuffer)data).Encode();

		#endregion

		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override String ToString()
		{
			// Emits names, labels, values, keys and then extras, each entry on its own line after
			// a string-table prefix for its kind. Null lists add nothing, so an empty bundle
			// prints an empty string.
			StringBuilder text = new StringBuilder();
			if (nameList != null)
			{
				foreach (String name in (System.Collections.IEnumerable) nameList)
				{
					text.Append(Localization3.StringTable
							.GetFormatName(76310));
					text.Append(name);
					text.Append(Environment.NewLine);
				}
			}
			if (labelList != null)
			{
				foreach (String label in (System.Collections.IEnumerable) labelList)
				{
					text.Append(Localization3.StringTable
							.GetFormatName(76338));
					text.Append(label);
					text.Append(Environment.NewLine);
				}
			}
			if (valueList != null)
			{
				foreach (String value in (System.Collections.IEnumerable) valueList)
				{
					text.Append(Localization3.StringTable
							.GetFormatName(76360));
					text.Append(value);
					text.Append(Environment.NewLine);
				}
			}
			if (keyList != null)
			{
				foreach (String key in (System.Collections.IEnumerable) keyList)
				{
					text.Append(Localization3.StringTable
							.GetFormatName(76402));
					text.Append(key);
					text.Append(Environment.NewLine);
				}
			}
			if (extraList != null)
			{
				foreach (String extra in (System.Collections.IEnumerable) extraList)
				{
					text.Append(Localization3.StringTable
							.GetFormatName(76414));
					text.Append(extra);
					text.Append(Environment.NewLine);
				}
			}
			return text.ToString();
		}
		#endregion

		#region Fields
		/// <summary>
		/// Each list stays null until its input array or first decoded entry arrives. It is typed
		/// as Object and cast to ArrayList at every use.
		/// </summary>
		private Object nameList;
		private Object labelList;
		private Object valueList;
		private Object keyList;
		private Object extraList;
		/// <summary>
		/// Holds the Encoding2.ByteBuffer container that GetData encodes. Only the array
		/// constructor assigns it.
		/// </summary>
		private Object data;
		#endregion
		internal static void InitializeInstance(object a) { }
	}
}
