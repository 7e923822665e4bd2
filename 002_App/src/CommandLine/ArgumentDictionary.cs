/*
 * Turns command-line input into a key/value dictionary whose keys compare case-insensitively, as
 * StringDictionary keys do. A single string is first split into tokens by a regular expression
 * from the string table, while an array is used as given. Both routes end in Parse, which clears
 * the dictionary and fills it. ToString writes the entries back out as text. The static helpers
 * each do one cast and one library call, and they carry out the regex, dictionary and enumerator
 * work for the instance methods.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Localization3;

namespace CommandLine
{
    public partial class ArgumentDictionary : StringDictionary
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArgumentDictionary(string a)
        {
            // Both constructors call Initialize before any parsing, so the bootstrapper runs
            // before the first string table lookup.
            Initialize();
            ValidateInstance(this);
            // Null and empty text both take the else branch, which gives an empty dictionary.
            bool hasText = a != null && !AreEqual(a, "");
            if (hasText)
            {
                Regex splitter = new Regex(StringTable.GetFormatName(208958), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                MatchCollection matches = (MatchCollection)MatchAll(splitter, a);
                // Match 0 is skipped, so the array has one slot fewer than there are matches: with
                // 4 matches, matches 1 to 3 fill parts[0] to parts[2]. Checked arithmetic makes a
                // negative size throw rather than wrap.
                string[] parts = new string[checked(GetMatchCount(matches) - 1)];
                for (int index = 1; index < GetMatchCount(matches); index = checked(index + 1))
                {
                    // Each token is the whole match value, trimmed of surrounding whitespace.
                    parts[checked(index - 1)] = (string)TrimValue(GetCaptureValue(GetMatchAt(matches, index)));
                }
                Parse(parts);
            }
            else
            {
                Parse(new string[0]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArgumentDictionary(string[] a)
        {
            Initialize();
            ValidateInstance(this);
            Parse(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Parse(string[] a)
        {
            // Clearing first means a Parse result never mixes with entries from before.
            ClearEntries(this);
            Regex pattern = new Regex(StringTable.GetFormatName(209022), RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Only double and single quotes are stripped, and only from both ends of each value.
            char[] quotes = new char[2];
            quotes[0] = '"';
            quotes[1] = '\'';
            // key holds the last key seen across loop iterations, so later non-matching tokens
            // know which entry to overwrite.
            string key = null;
            string[] parts = a;
            for (int index = 0; index < parts.Length; index++)
            {
                string part = parts[index];
                Match match = (Match)MatchText(pattern, part);
                if (IsGroupSuccess(match))
                {
                    // A matching token supplies both the key and the value, taken from two named
                    // groups of the same match.
                    key = (string)GetCaptureValue(GetGroupByName(GetGroups(match), StringTable.GetFormatName(209118)));
                    // Add throws ArgumentException when the key is already present. Because keys
                    // compare case-insensitively, repeats that differ only by case also throw.
                    AddEntry(this, key, TrimChars(GetCaptureValue(GetGroupByName(GetGroups(match), StringTable.GetFormatName(209130))), quotes));
                }
                else if (key != null)
                {
                    // A non-matching token overwrites the value of the most recent key, and tokens
                    // before the first matching one are dropped. For example, ["a", K, "b"] with
                    // only K matching yields K's key holding "b".
                    SetEntry(this, key, TrimChars(part, quotes));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            string result = "";
            // The keys come from a hashtable, so the output order is not the insertion order.
            IEnumerator keys = (IEnumerator)GetEnumeratorOf(GetKeys(this));
            try
            {
                while (AdvanceEnumerator(keys))
                {
                    string key = (string)GetCurrent(keys);
                    string[] parts = new string[5];
                    parts[0] = result;
                    parts[1] = key;
                    parts[2] = StringTable.GetFormatName(209144);
                    parts[3] = (string)GetEntry(this, key);
                    parts[4] = StringTable.GetFormatName(209152);
                    // Each pass rebuilds result from five pieces: the text so far, the key, a
                    // separator, the value and a terminator.
                    result = (string)ConcatStrings(parts);
                }
            }
            finally
            {
                // The enumerator is disposed only if it implements IDisposable, the same way
                // foreach handles it.
                IDisposable disposable = keys as IDisposable;
                if (disposable != null) DisposeResource(disposable);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreEqual(object a, object b)
        {
            // Both arguments are cast to string, so == compares their contents ordinally.
            // Arguments that are not strings throw InvalidCastException.
            return (string)a == (string)b;
        }

        /// <summary>
        /// Each helper below casts its object arguments to the expected type, so a mismatched
        /// argument throws InvalidCastException. NoInlining keeps every helper a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MatchAll(object a, object b) => ((Regex)a).Matches((string)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMatchCount(object a) => ((MatchCollection)a).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMatchAt(object a, int b) => ((MatchCollection)a)[b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCaptureValue(object a) => ((Capture)a).Value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimValue(object a) => ((string)a).Trim();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearEntries(object a) => ((StringDictionary)a).Clear();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MatchText(object a, object b) => ((Regex)a).Match((string)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGroupSuccess(object a) => ((Group)a).Success;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimChars(object a, object b) => ((string)a).Trim((char[])b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEntry(object a, object b, object c) => ((StringDictionary)a)[(string)b] = (string)c;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroups(object a) => ((Match)a).Groups;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroupByName(object a, object b) => ((GroupCollection)a)[(string)b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddEntry(object a, object b, object c) => ((StringDictionary)a).Add((string)b, (string)c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeys(object a) => ((StringDictionary)a).Keys;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorOf(object a) => ((IEnumerable)a).GetEnumerator();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrent(object a) => ((IEnumerator)a).Current;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEntry(object a, object b) => ((StringDictionary)a)[(string)b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a)
        {
            // Null elements in the array are concatenated as empty strings.
            return string.Concat((string[])a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AdvanceEnumerator(object a) => ((IEnumerator)a).MoveNext();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeResource(object a) => ((IDisposable)a).Dispose();
        internal static void ValidateInstance(object a) { }
    }
}
