/*
 * Decodes a node's byte value into a Hashtable of keys and renders them as a numbered text list.
 * ReadEntries parses the raw bytes of valueNode into a ByteBuffer that must carry tag 48, takes
 * the first element of each of its children, decodes it with ValueConverter.DecodeOid and adds it
 * as a key with a null value. ToString walks the table that ReadEntries left in the table field,
 * so ReadEntries must run first. The static helpers below each wrap one call with its casts.
 */
using System;
using System.Collections;
using System.Text;
using Encoding2;
namespace Serialization.Tables
{
    public class HashtableSection : NamedItem
    {
        /// <summary>
        /// Set only by ReadEntries; holds the decoded keys, each mapped to null.
        /// </summary>
        private object table;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HashtableSection(ByteBuffer buffer) : base(buffer)
        {
            Initialize();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HashtableSection(NamedItem source) : base(source)
        {
            Initialize();
        }
        public override string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Localization3.StringTable.GetFormatName(75470);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ReadEntries()
        {
            // A new table on every read, so keys from an earlier read do not remain.
            table = new Hashtable();
            ByteBuffer buffer = new ByteBuffer((byte[])GetValue(valueNode));
            // Any other outer tag throws before any key is added, leaving the new table empty.
            if (ReadByte(buffer) != 48)
            {
                throw new ArgumentException(Localization3.StringTable.GetFormatName(75514));
            }
            for (int index = 0; index < GetCount(buffer); index++)
            {
                // Only element 0 of each child is used and later elements are ignored: children
                // [k1, x] and [k2] give keys k1 and k2. Hashtable.Add throws on a repeated or null
                // key, so such a key ends the read with the earlier keys kept.
                AddEntry(table, ToObject(GetElement(GetElement(buffer, index), 0)), null);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Starts at 1 and rises by one per entry, so entries are numbered 1, 2, 3 in
            // enumeration order.
            int number = 1;
            // Hashtable enumeration order is not insertion order, so the numbers need not follow
            // the order in which ReadEntries read the keys.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GetDictionaryEnumerator(table);
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    // For a Hashtable the enumerator's Current is a boxed DictionaryEntry, unboxed
                    // here.
                    DictionaryEntry entry = (DictionaryEntry)GetCurrent(enumerator);
                    // Each entry yields two lines: a label, its number and a second label, then a
                    // third label followed by the key.
                    AppendString(builder, Localization3.StringTable.GetFormatName(75592));
                    AppendInt(builder, number++);
                    AppendString(builder, Localization3.StringTable.GetFormatName(75598));
                    AppendString(builder, GetNewLine());
                    AppendString(builder, Localization3.StringTable.GetFormatName(75642));
                    // Keys must be strings; a decoded key of another type throws
                    // InvalidCastException, and the null values are never printed.
                    AppendString(builder, (string)entry.Key);
                    AppendString(builder, GetNewLine());
                }
            }
            finally
            {
                System.IDisposable disposable;
                // Disposal runs only if the enumerator implements IDisposable, as foreach does for
                // a non-generic enumerator.
                if ((disposable = (object)enumerator as IDisposable) != null)
                    DisposeEnumerator(disposable);
            }

            return builder.ToString();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetValue(object buffer)
        {
            return ((ByteBuffer)buffer).Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte ReadByte(object buffer)
        {
            return ((ByteBuffer)buffer).GetTag();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetElement(object buffer, int index)
        {
            return ((ByteBuffer)buffer)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToObject(object value)
        {
            return ValueConverter.DecodeOid(value);
        }

        /// <summary>
        /// Wraps Hashtable.Add, which rejects a duplicate or null key instead of overwriting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddEntry(object table, object key, object value)
        {
            ((Hashtable)table).Add(key, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCount(object buffer)
        {
            // Counts direct children only; ReadEntries reads it again on each loop pass.
            return ((ByteBuffer)buffer).GetChildCount();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDictionaryEnumerator(object table)
        {
            return ((Hashtable)table).GetEnumerator();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendString(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendInt(object builder, int value)
        {
            // Uses StringBuilder.Append(int), so the entry number is written as its decimal text.
            return ((StringBuilder)builder).Append(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNewLine()
        {
            return Environment.NewLine;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AdvanceEnumerator(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeEnumerator(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }
    }
}
