/*
 * Keeps a named set of parameter bindings and moves their values between memory and several
 * sources: an XML file in isolated storage, the application's appSettings, command-line arguments
 * and another instance of this class. Every value read from these sources is turned from text by
 * the binding's validator through FromString. Values written to XML, or copied out of another
 * instance, are turned into text through ToText. Bindings are registered with AddSetting, and
 * every other operation walks the dictionary's values in the order SettingDictionary returns them.
 * Most work goes through small static helpers that cast their object arguments back to the real
 * types.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace SettingsStorage2
{
	public class PersistentSettings
	{
		/// <summary>
		/// Holds the SettingDictionary typed as object, so every use casts it back. MergeValues
		/// also reads another instance's field directly.
		/// </summary>
		private object settings;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PersistentSettings()
		{
			// Runs the bootstrapper before the dictionary exists, so that setup has happened
			// before any binding is added.
			EnsureInitialized();
			settings = new SettingDictionary();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		protected SettingDictionary GetSettingDictionary()
		{
			return (SettingDictionary)settings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void AddSetting(App.Binding3.ParameterBinding binding)
		{
			// The binding is keyed by its own Name, which is the same string the indexer and
			// MergeValues use to find it.
			AddValue(settings, GetName(binding), binding);
		}

		/// <summary>
		/// Reads and writes act on the registered binding object itself, so a value set here is the
		/// one IsDirty, MarkAllClean, Reset and the writers later see.
		/// </summary>
		protected virtual object this[string name]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(GetItem(settings, name));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(GetItem(settings, name), value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public virtual bool IsDirty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Stops at the first binding whose HasChanged is true; with no bindings
				// registered, the loop never runs and false is returned.
				foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
				{
					if (CheckModified(binding))
					{
						return true;
					}
				}
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void MarkAllClean()
		{
			// Calls CommitValue on every binding, the per-binding counterpart of the HasChanged
			// check used by IsDirty.
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				MarkUnmodified(binding);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Reset()
		{
			// Calls RevertValue on every binding; bindings are not removed.
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				ResetValue(binding);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual IsolatedStorageFile GetStore()
		{
			// The store is scoped to the current user and the application domain's identity.
			// OpenStore calls this method virtually, so an override changes the scope for saving,
			// loading, listing and deleting together.
			return (IsolatedStorageFile)GetStoreForDomain();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SaveToStorage(string fileName, SerializationOptions options)
		{
			using (IsolatedStorageFile store = (IsolatedStorageFile)OpenStore(this))
			{
				IsolatedStorageFileStream stream = null;
				// FileMode.Create truncates an existing file, so a shorter document leaves no
				// bytes from the previous save behind.
				stream = new IsolatedStorageFileStream(fileName, FileMode.Create, FileAccess.Write, store);
				try
				{
					WriteXmlTo(this, stream, options);
				}
				finally
				{
					// The stream is closed before CloseStorage, so the store has no open file when
					// it is closed.
					CloseStream(stream);
				}
				CloseStorage(store);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void LoadFromStorage(string fileName)
		{
			using (IsolatedStorageFile store = (IsolatedStorageFile)OpenStore(this))
			{
				IsolatedStorageFileStream stream = null;
				// A missing file counts as nothing to load, and every binding keeps its current
				// value; any other opening error still propagates.
				try
				{
					stream = new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.Read, store);
				}
				catch (FileNotFoundException)
				{
					stream = null;
				}
				if (stream != null)
				{
					try
					{
						// ReadXml also skips a zero-length file, so an empty file behaves like a
						// missing one.
						ReadXmlFrom(this, stream);
					}
					finally
					{
						CloseStream(stream);
					}
				}
				CloseStorage(store);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual bool ContainsFile(string fileName)
		{
			// Both sides are cut to the bare file name and lower-cased with the current culture,
			// so "data\Settings.XML" matches a stored "settings.xml".
			fileName = (string)ToLowerCase(GetFileNameOnly(fileName));
			using (IsolatedStorageFile store = (IsolatedStorageFile)OpenStore(this))
			{
				// Only names returned for the string-table search pattern are compared; files
				// outside it never match.
				string[] files = (string[])ListFiles(store, Localization3.StringTable.GetFormatName(208358));
				for (int i = 0; i < files.Length; i++)
				{
					string name = (string)ToLowerCase(GetFileNameOnly(files[i]));
					if (AreEqual(name, fileName))
					{
						// Returning inside the using block still disposes the store. CloseStorage
						// below is reached only when no name matched.
						return true;
					}
				}
				CloseStorage(store);
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void RemoveStoredFile(string fileName)
		{
			using (IsolatedStorageFile store = (IsolatedStorageFile)OpenStore(this))
			{
				// The name is passed as given, unlike ContainsFile, which strips directories and
				// ignores case.
				DeleteStoredFile(store, fileName);
				CloseStorage(store);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void WriteXml(Stream stream, SerializationOptions options)
		{
			// Builds a fresh document holding only a root element, lets WriteElement fill it, then
			// writes the whole document to the stream as indented UTF-8.
			XmlDocument document = new XmlDocument();
			AppendNode(document, CreateXmlElement(document, Localization3.StringTable.GetFormatName(208364)));
			WriteElementTo(this, GetRootElement(document), options);
			XmlTextWriter writer = new XmlTextWriter(stream, (Encoding)GetUtf8Encoding());
			SetIndentedFormat(writer, Formatting.Indented);
			WriteNodeTo(document, writer);
			// Flushing pushes the writer's buffered output into the stream. The writer is not
			// closed, so the stream stays open for the caller's finally block to close.
			FlushWriter(writer);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void WriteElement(XmlElement element, SerializationOptions options)
		{
			// Finds or creates a section element under the given element, then finds or creates a
			// container inside it. Because existing nodes are reused, writing into an element that
			// already has this structure updates it in place rather than adding duplicates.
			XmlNode section = (XmlNode)SelectNode(element, Localization3.StringTable.GetFormatName(208384));
			if (section == null)
			{
				section = (XmlNode)CreateXmlElement(GetOwnerDocument(element), Localization3.StringTable.GetFormatName(208404));
				AppendNode(element, section);
			}
			XmlNode container = (XmlNode)SelectNode(section, Localization3.StringTable.GetFormatName(208424));
			if (container == null)
			{
				container = (XmlNode)CreateXmlElement(GetOwnerDocument(section), Localization3.StringTable.GetFormatName(208438));
				AppendNode(section, container);
				AppendAttribute(GetAttributes(container), CreateXmlAttribute(GetOwnerDocument(container), Localization3.StringTable.GetFormatName(208452)));
				SetNodeValue(GetAttributeByName(GetAttributes(container), Localization3.StringTable.GetFormatName(208482)), Localization3.StringTable.GetFormatName(208512));
			}
			// Each binding maps to one child of the container, found by a path built from its name
			// and its type's full name.
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				// For a binding named Width of type System.Int32, the format string receives
				// "Width" and "System.Int32". A node stored under an older type name is therefore
				// not matched.
				string path = (string)FormatString(Localization3.StringTable.GetFormatName(208518), GetName(binding), GetPropertyType(binding).FullName);
				XmlNode node = (XmlNode)SelectNode(container, path);
				bool include;
				// Without ModifiedOnly, every binding is included. With it, only bindings whose
				// HasChanged is true are included, and unchanged ones lose any node already
				// present.
				if ((options & SerializationOptions.ModifiedOnly) != SerializationOptions.ModifiedOnly)
				{
					include = true;
				}
				else
				{
					include = CheckModified(binding);
				}
				if (include)
				{
					if (node == null)
					{
						// A new node gets three attributes: the binding name, the full type name
						// and a fixed string-table value. These are the same two values the lookup
						// path was built from, so a later write finds this node again.
						node = (XmlNode)CreateXmlElement(GetOwnerDocument(container), Localization3.StringTable.GetFormatName(208634));
						AppendNode(container, node);
						AppendAttribute(GetAttributes(node), CreateXmlAttribute(GetOwnerDocument(node), Localization3.StringTable.GetFormatName(208646)));
						AppendAttribute(GetAttributes(node), CreateXmlAttribute(GetOwnerDocument(node), Localization3.StringTable.GetFormatName(208658)));
						AppendAttribute(GetAttributes(node), CreateXmlAttribute(GetOwnerDocument(node), Localization3.StringTable.GetFormatName(208670)));
						SetNodeValue(GetAttributeByName(GetAttributes(node), Localization3.StringTable.GetFormatName(208700)), GetName(binding));
						SetNodeValue(GetAttributeByName(GetAttributes(node), Localization3.StringTable.GetFormatName(208712)), GetPropertyType(binding).FullName);
						SetNodeValue(GetAttributeByName(GetAttributes(node), Localization3.StringTable.GetFormatName(208724)), Localization3.StringTable.GetFormatName(208754));
					}
					// The node's text is replaced with the validator's ToText of the current
					// value, so repeated writes never append.
					SetInnerText(node, FindEntry(GetValidator(binding), GetValue(binding)));
				}
				else if (node != null)
				{
					// Removal only matters when the element passed in already held a node for this
					// binding.
					RemoveNode(container, node);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ReadElement(XmlElement element)
		{
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				// The path is searched from the given element and built from the name and full
				// type name. Bindings with no matching node keep their values, and an exception
				// from FromString stops the loop with the earlier bindings already set.
				string path = (string)FormatString(Localization3.StringTable.GetFormatName(208760), GetName(binding), GetPropertyType(binding).FullName);
				XmlNode node = (XmlNode)SelectNode(element, path);
				if (node != null)
				{
					SetValue(binding, AddEntry(GetValidator(binding), GetTextContent(node)));
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ReadXml(Stream stream)
		{
			// A zero-length stream is skipped because XmlDocument.Load throws when there is no
			// root element.
			if (GetStreamLength(stream) != 0L)
			{
				XmlDocument document = new XmlDocument();
				// With no resolver, external resources referenced by the file are not fetched
				// while it loads.
				document.XmlResolver = null;
				LoadXmlDocument(document, stream);
				ReadElementFrom(this, GetRootElement(document));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ReadAppSetting(string prefix)
		{
			// With no appSettings entries at all, nothing is looked up.
			if (GetCount(GetAppSettings()) == 0)
			{
				return;
			}
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				// The key is prefix plus Name, so prefix "App." and binding Width give
				// "App.Width". An absent key returns null and that binding is left unchanged.
				string value = (string)GetNamedValue(GetAppSettings(), ConcatStrings(prefix, GetName(binding)));
				if (value != null)
				{
					SetValue(binding, AddEntry(GetValidator(binding), value));
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ReadArguments(CommandLine.ArgumentDictionary arguments, string prefix, bool caseSensitive, bool throwOnUnknown)
		{
			// For each argument key, finds the first binding whose prefixed name matches and sets
			// its value from the argument text.
			foreach (string key in (IEnumerable)GetKeys(arguments))
			{
				string name = key;
				if (!caseSensitive)
				{
					// In case-insensitive mode, both the key and each candidate are upper-cased
					// with the current culture before comparing.
					name = (string)ToUpperCase(name);
				}
				bool found = false;
				foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
				{
					string candidate = (string)ConcatStrings(prefix, GetName(binding));
					if (!caseSensitive)
					{
						candidate = (string)ToUpperCase(candidate);
					}
					else
					{
						// StringDictionary stores its keys lower-cased with the invariant culture,
						// so the candidate is brought to the same form.
						candidate = candidate.ToLowerInvariant();
					}
					if (AreEqual(name, candidate))
					{
						// StringDictionary lookups ignore case, so the upper-cased name still
						// retrieves the stored value.
						SetValue(binding, AddEntry(GetValidator(binding), GetDictionaryValue(arguments, name)));
						found = true;
						break;
					}
				}
				// An unmatched key throws only when throwOnUnknown is set; otherwise it is
				// ignored. Bindings matched by earlier keys keep their new values either way.
				if (!found && throwOnUnknown)
				{
					throw new StringJoining.StringTripleJoiner(key);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void MergeValues(PersistentSettings other)
		{
			// Pairs bindings by exact, case-sensitive Name and copies through text: the source's
			// ToText, then the target's FromString. The two types only need to agree on the text
			// form. Bindings with no counterpart are untouched, and extras in other are ignored.
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				foreach (App.Binding3.ParameterBinding source in (IEnumerable)GetValues(other.settings))
				{
					if (AreEqual(GetName(binding), GetName(source)))
					{
						string text = (string)FindEntry(GetValidator(source), GetValue(source));
						SetValue(binding, AddEntry(GetValidator(binding), text));
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// Starts from string-table text and appends each binding's ToString followed by a
			// string-table separator. With no bindings, only the starting text is returned.
			string text = Localization3.StringTable.GetFormatName(208906);
			foreach (App.Binding3.ParameterBinding binding in (IEnumerable)GetValues(settings))
			{
				text = (string)ConcatThreeStrings(text, binding.ToString(), Localization3.StringTable.GetFormatName(208950));
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureInitialized()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		/// <summary>
		/// The static helpers below take object arguments and cast them back to their real types;
		/// passing the wrong type throws InvalidCastException at the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetName(object a)
		{
			return ((App.Binding3.ParameterBinding)a).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddValue(object a, object b, object c)
		{
			((SettingDictionary)a).Add((string)b, (App.Binding3.ParameterBinding)c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItem(object a, object b)
		{
			return ((SettingDictionary)a)[(string)b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValue(object a)
		{
			return ((App.Binding3.ParameterBinding)a).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetValue(object a, object b)
		{
			((App.Binding3.ParameterBinding)a).Value = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValues(object a)
		{
			return ((SettingDictionary)a).Values;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckModified(object a)
		{
			return ((App.Binding3.ParameterBinding)a).HasChanged();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MarkUnmodified(object a)
		{
			((App.Binding3.ParameterBinding)a).CommitValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResetValue(object a)
		{
			((App.Binding3.ParameterBinding)a).RevertValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStoreForDomain()
		{
			// Returns the isolated store for the current user, application domain and assembly.
			return IsolatedStorageFile.GetUserStoreForDomain();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object OpenStore(object a)
		{
			return ((PersistentSettings)a).GetStore();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteXmlTo(object a, object b, SerializationOptions c)
		{
			((PersistentSettings)a).WriteXml((Stream)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseStream(object a)
		{
			((Stream)a).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseStorage(object a)
		{
			((IsolatedStorageFile)a).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReadXmlFrom(object a, object b)
		{
			((PersistentSettings)a).ReadXml((Stream)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileNameOnly(object a)
		{
			return Path.GetFileName((string)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToLowerCase(object a)
		{
			// Uses current-culture lowering, the same rule applied to both sides in ContainsFile.
			return ((string)a).ToLower();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ListFiles(object a, object b)
		{
			return ((IsolatedStorageFile)a).GetFileNames((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreEqual(object a, object b)
		{
			// String == is an ordinal, case-sensitive comparison, and two nulls count as equal.
			return (string)a == (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeleteStoredFile(object a, object b)
		{
			((IsolatedStorageFile)a).DeleteFile((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateXmlElement(object a, object b)
		{
			return ((XmlDocument)a).CreateElement((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendNode(object a, object b)
		{
			return ((XmlNode)a).AppendChild((XmlNode)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRootElement(object a)
		{
			return ((XmlDocument)a).DocumentElement;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteElementTo(object a, object b, SerializationOptions c)
		{
			((PersistentSettings)a).WriteElement((XmlElement)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUtf8Encoding()
		{
			// Encoding.UTF8 writes a byte order mark when the text writer starts.
			return Encoding.UTF8;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIndentedFormat(object a, Formatting b)
		{
			((XmlTextWriter)a).Formatting = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteNodeTo(object a, object b)
		{
			((XmlNode)a).WriteTo((XmlWriter)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushWriter(object a)
		{
			((XmlWriter)a).Flush();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SelectNode(object a, object b)
		{
			// SelectSingleNode returns null when nothing matches, and the XML writing and reading
			// above rely on that to decide whether to create or skip a node.
			return ((XmlNode)a).SelectSingleNode((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOwnerDocument(object a)
		{
			return ((XmlNode)a).OwnerDocument;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAttributes(object a)
		{
			return ((XmlNode)a).Attributes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateXmlAttribute(object a, object b)
		{
			return ((XmlDocument)a).CreateAttribute((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendAttribute(object a, object b)
		{
			return ((XmlAttributeCollection)a).Append((XmlAttribute)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAttributeByName(object a, object b)
		{
			return ((XmlAttributeCollection)a)[(string)b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNodeValue(object a, object b)
		{
			((XmlNode)a).Value = (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Type GetPropertyType(object a)
		{
			return ((App.Binding3.ParameterBinding)a).Type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatString(object a, object b, object c)
		{
			return string.Format((string)a, b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object RemoveNode(object a, object b)
		{
			return ((XmlNode)a).RemoveChild((XmlNode)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValidator(object a)
		{
			return ((App.Binding3.ParameterBinding)a).Validator;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FindEntry(object a, object b)
		{
			return ((Conversion.Values.IValidator)a).ToText(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetInnerText(object a, object b)
		{
			((XmlNode)a).InnerText = (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTextContent(object a)
		{
			return ((XmlNode)a).InnerText;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AddEntry(object a, object b)
		{
			// Parsing errors from FromString are not caught here, so they reach the caller of
			// whichever reader is running.
			return ((Conversion.Values.IValidator)a).FromString((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetStreamLength(object a)
		{
			return ((Stream)a).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LoadXmlDocument(object a, object b)
		{
			((XmlDocument)a).Load((Stream)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReadElementFrom(object a, object b)
		{
			((PersistentSettings)a).ReadElement((XmlElement)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAppSettings()
		{
			// The collection comes from the application's configuration file, read through
			// System.Configuration.
			return ConfigurationManager.AppSettings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCount(object a)
		{
			return ((NameObjectCollectionBase)a).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object b)
		{
			return string.Concat((string)a, (string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNamedValue(object a, object b)
		{
			return ((NameValueCollection)a)[(string)b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetKeys(object a)
		{
			// StringDictionary keeps its keys lower-cased, so the keys ReadArguments iterates are
			// lower-case.
			return ((StringDictionary)a).Keys;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToUpperCase(object a)
		{
			// Uses current-culture upper-casing, applied in ReadArguments to both the key and the
			// candidate.
			return ((string)a).ToUpper();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDictionaryValue(object a, object b)
		{
			return ((StringDictionary)a)[(string)b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object a, object b, object c)
		{
			// ToString calls this once per binding, so the text is rebuilt on each pass.
			return string.Concat((string)a, (string)b, (string)c);
		}
	}
}
