/*
 * Holds a list decoded from a node's byte value and writes it back the same way. ReadEntries
 * parses the raw bytes of valueNode into a ByteBuffer that must carry tag 48, and decodes each
 * child with ValueConverter.DecodeOid into the ArrayList kept in the list field. WriteEntries
 * walks that list, encodes each item with ValueConverter.EncodeOid as a child of a new tag-48
 * buffer, and stores that buffer as a child of a fresh tag-4 valueNode. Items, WriteEntries and
 * ToString all read the same list, so ReadEntries must have run before them. The static helpers at
 * the end each wrap one call with its casts.
 */
using System;
using System.Collections;
using System.Text;
using Encoding2;
namespace Serialization.Lists
{
    public class ArrayListSection : NamedItem
    {
        /// <summary>
        /// Set only by ReadEntries, holding an ArrayList typed as object; until then it is null, so
        /// Items returns null and the enumerator calls in WriteEntries and ToString fail.
        /// </summary>
        private object list;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ArrayListSection(ByteBuffer buffer) : base(buffer)
        {
            // Runs after the base constructor has taken the buffer or source item; both
            // constructors make this same call.
            Initialize();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ArrayListSection(NamedItem source) : base(source)
        {
            Initialize();
        }
        public ArrayList Items
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // A plain cast of the stored field, so callers get the live list rather than a
                // copy, and whatever they change there is what WriteEntries later encodes.
                return (ArrayList)list;
            }
        }
        public override string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Localization3.StringTable.GetFormatName(75704);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ReadEntries()
        {
            // A fresh list on every read, so a second read replaces earlier entries instead of
            // appending to them.
            list = new ArrayList();
            // Reparses the stored node's raw value bytes as a buffer of their own; the cast fails
            // if that value is not a byte array.
            ByteBuffer buffer = new ByteBuffer((byte[])GetValue(valueNode));
            // Any outer tag other than 48 is rejected before any child is read, leaving the new
            // list empty.
            if (ReadByte(buffer) != 48)
            {
                throw new ArgumentException(Localization3.StringTable.GetFormatName(75744));
            }
            // The child count is read again on every pass; with zero children the loop never runs
            // and the list stays empty.
            for (int index = 0; index < GetCount(buffer); index++)
            {
                // Children are decoded in order, so list index matches child index: children c0
                // and c1 give a list of DecodeOid(c0) then DecodeOid(c1).
                AddItem(list, ToObject(GetElement(buffer, index)));
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void WriteEntries()
        {
            // The sequence starts as an empty tag-48 buffer, the same tag ReadEntries demands when
            // reading.
            ByteBuffer sequence = new ByteBuffer((byte)48);
            IEnumerator enumerator = (IEnumerator)GetListEnumerator(list);
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    // Each item must be a string or null; any other type throws
                    // InvalidCastException here, partway through building the sequence.
                    string item = (string)GetCurrent(enumerator);
                    // Children are appended in list order, so the encoded order matches the order
                    // of Items.
                    AppendBuffer(sequence, CastItem(item));
                }
            }
            finally
            {
                System.IDisposable disposable;
                // The as-test means disposal happens only if the enumerator implements
                // IDisposable, as foreach does for a non-generic enumerator.
                if ((disposable = (object)enumerator as IDisposable) != null)
                    DisposeEnumerator(disposable);
            }
            // valueNode is replaced only after every item has been encoded, so an exception in the
            // loop leaves the previous node in place.
            valueNode = new ByteBuffer((byte)4);
            AppendBuffer(valueNode, sequence);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Builds one line per item in list order: a label chosen by the item's value, then the
            // formatted item and a newline.
            StringBuilder builder = new StringBuilder();
            IEnumerator enumerator = (IEnumerator)GetListEnumerator(list);
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    string item = (string)GetCurrent(enumerator);
                    // Null is tested first because none of the string comparisons below would
                    // match it; it gets the same label as the final fallback branch.
                    if ((object)item == null)
                    {
                        AppendString(builder, Localization3.StringTable.GetFormatName(76258));
                    }
                    else if (StringEquals(item, Localization3.StringTable.GetFormatName(75816)))
                    {
                        // Each known string maps to its own label by ordinal equality, and the
                        // first match wins so later tests are skipped.
                        AppendString(builder, Localization3.StringTable.GetFormatName(76044));
                    }
                    else if (StringEquals(item, Localization3.StringTable.GetFormatName(75854)))
                    {
                        AppendString(builder, Localization3.StringTable.GetFormatName(76090));
                    }
                    else if (StringEquals(item, Localization3.StringTable.GetFormatName(75892)))
                    {
                        AppendString(builder, Localization3.StringTable.GetFormatName(76136));
                    }
                    else if (StringEquals(item, Localization3.StringTable.GetFormatName(75930)))
                    {
                        AppendString(builder, Localization3.StringTable.GetFormatName(76164));
                    }
                    else if (StringEquals(item, Localization3.StringTable.GetFormatName(75968)))
                    {
                        AppendString(builder, Localization3.StringTable.GetFormatName(76200));
                    }
                    else if (StringEquals(item, Localization3.StringTable.GetFormatName(76006)))
                    {
                        AppendString(builder, Localization3.StringTable.GetFormatName(76230));
                    }
                    else
                    {
                        // Any string matching none of the six known values falls back to the label
                        // also used for null.
                        AppendString(builder, Localization3.StringTable.GetFormatName(76258));
                    }
                    // The item and the newline are passed as format arguments 0 and 1;
                    // AppendFormat writes a null item as an empty string.
                    AppendFormat2(builder, Localization3.StringTable.GetFormatName(76276), item, GetNewLine());
                }
            }
            finally
            {
                System.IDisposable disposable;
                if ((disposable = (object)enumerator as IDisposable) != null)
                    DisposeEnumerator(disposable);
            }

            return builder.ToString();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
            // Both constructors route through this static call, which uses no instance state.
            Diagnostics2.Bootstrapper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetValue(object buffer)
        {
            // Returns the buffer's stored value as object; ReadEntries casts it to byte[].
            return ((ByteBuffer)buffer).Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte ReadByte(object buffer)
        {
            // Returns the buffer's tag byte, the one ReadEntries compares with 48.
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddItem(object list, object item)
        {
            // Returns the new item's index, which ReadEntries discards.
            return ((ArrayList)list).Add(item);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCount(object buffer)
        {
            return ((ByteBuffer)buffer).GetChildCount();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetListEnumerator(object list)
        {
            return ((ArrayList)list).GetEnumerator();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CastItem(object value)
        {
            return ValueConverter.EncodeOid(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendBuffer(object target, object value)
        {
            // Adds value as a child of target; WriteEntries ignores the returned object.
            return ((ByteBuffer)target).AddChild((ByteBuffer)value);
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object left, object right)
        {
            // String == compares ordinally and treats two nulls as equal; the casts throw if
            // either argument is a non-string.
            return (string)left == (string)right;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendString(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNewLine()
        {
            return Environment.NewLine;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendFormat2(object builder, object format, object first, object second)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, first, second);
        }
    }
}
