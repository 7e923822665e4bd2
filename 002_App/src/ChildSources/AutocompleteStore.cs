/*
 * Keeps a list of autocomplete entries with usage counts and stores it as XML in a file under a
 * context folder. Init must run first: it loads the saved list, or builds one from a config file
 * or built-in defaults. Every other member reads list, which is null until Init runs. Search
 * filters entries with the injected comparer and orders them by usage, and Add records each use of
 * a text. Dispose, Release and SaveToFile all end by writing the list back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using NamingAttributes;
using SollaBex.AssistAI;
using Lifecycle;
using Text.Comparison;

namespace ChildSources
{
    /// <summary>
    /// Helper for AI autocompletion
    /// </summary>
    [Label("AutocompleteAssist")]
    public class AutocompleteStore : ComponentHost, IDisposable
    {
        /// <summary>
        /// Comparer used to match entered text against entries
        /// </summary>
        private readonly INameComparer helpEnabled;

        /// <summary>
        /// Autocomplete list
        /// </summary>
        private AutocompleteList list = null;

        /// <summary>
        /// Path to the autocompletion list
        /// </summary>
        private string path;

        /// <summary>
        /// Default constructor
        /// </summary>
        public AutocompleteStore(INameComparer helpEnabled)
        {
            // The comparer is required because Search calls it for every entry.
            if (helpEnabled == null)
            {
                throw new ArgumentNullException("helpEnabled");
            }

            this.helpEnabled = helpEnabled;
        }

        /// <summary>
        /// Get the names of all autocomplete entries
        /// </summary>
        public string[] GetNames() => list.Entries.Select(el => el.Name).ToArray();

        /// <summary>
        /// Perform autocomplete
        /// </summary>
        public string[] Search(string enteredText)
        {
            // Each entry's name is tested against the entered text through the comparer; if
            // nothing matches, the result is an empty array.
            var data = list.Entries.Where(el => helpEnabled.AreEqual(enteredText, el.Name)).ToList();
            // Sorts descending by usage count, so the most used matches come first in the result.
            data.Sort((a, b) => b.CountOfUsage.CompareTo(a.CountOfUsage));
            return data.ConvertAll<string>((el) => el.Name).ToArray();
        }

        /// <summary>
        /// Add new autocomplete line
        /// </summary>
        public void Add(string text)
        {
            // Matching ignores case, so adding "Confirmation" after "confirmation" updates the
            // existing entry instead of adding a second one.
            var item = list.Entries.FirstOrDefault((e) => string.Equals(e.Name, text, StringComparison.InvariantCultureIgnoreCase));
            if (item == null || !list.Entries.Any((el) => string.Equals(el.Name, text, StringComparison.InvariantCultureIgnoreCase)))
            {
                // A new text starts at count zero, so it ranks below any entry that has been used
                // again at least once.
                list.Entries.Add(new AutocompleteEntry() { CountOfUsage = 0, LastUsed = DateTime.Now, Name = text });
            }
            else
            {
                item.LastUsed = DateTime.Now;
                item.CountOfUsage++;
            }
        }

        public void Dispose()
        {
            // Disposing saves the list through Release.
            Release();
        }

        /// <summary>
        /// Init context
        /// </summary>
        public void Init(string contextPath)
        {
            this.path = contextPath;
            // File names are appended directly to contextPath, so it needs its trailing separator;
            // "data" instead of "data/" would look for "dataAI_list.dat".
            if (File.Exists(contextPath + "AI_list.dat"))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AutocompleteList));
                // A read or parse failure is swallowed and falls through to rebuilding the list
                // below.
                try
                {
                    using (var stream = new FileStream(contextPath + "AI_list.dat", FileMode.Open))
                    {
                        list = (AutocompleteList)serializer.Deserialize(stream);
                    }
                }
                catch (Exception)
                {
                }

                // A loaded list is kept only if it has at least one entry; an empty one is
                // replaced, just like a missing file.
                if (list != null && list.Entries.Count > 0)
                {
                    return;
                }
            }

            var lns = new List<string>();
            list = new AutocompleteList();
            if (File.Exists(contextPath + "AI_list.cfg"))
            {
                // Each config line becomes one entry name exactly as written, blank lines
                // included.
                string[] lines = File.ReadLines(contextPath + "AI_list.cfg").ToArray();
                lns.AddRange(lines);
            }
            else
            {
                // Without a config file, these five names seed the list.
                lns.Add("showbarcode=");
                lns.Add("confirmdependencies=");
                lns.Add("confirmation=");
                lns.Add("resetpluginconfirm=");
                lns.Add("resetconfirmation=");
            }

            lns.ForEach((a) =>
            {
                list.Entries.Add(new AutocompleteEntry() { CountOfUsage = 0, Name = a, LastUsed = DateTime.Now });
            });
        }

        /// <summary>
        /// Release context
        /// </summary>
        public void Release()
        {
            SaveToFile();
        }

        /// <summary>
        /// Save context
        /// </summary>
        public void SaveToFile()
        {
            // Nothing is written when the list is empty or Init never ran, so any existing file is
            // left unchanged.
            if (list == null || !(list.Entries.Count > 0))
            {
                return;
            }

            // FileMode.Create replaces any previous file content.
            using (var stream = new FileStream(path + "AI_list.dat", FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AutocompleteList));
                serializer.Serialize(stream, list);
            }
        }
    }
}
