/*
 * Serializable data holders for autocomplete history. Each entry records a name, how many times it
 * was used and when it was last used, and the list wraps a collection of such entries.
 */
using System;
using System.Collections.Generic;

namespace SollaBex.AssistAI
{
    [Serializable]
    public class AutocompleteEntry
    {
        private string _name;
        /// <summary>
        /// A plain counter with no bounds; nothing here increments it or keeps it non-negative.
        /// </summary>
        private int _countOfUsage;
        private DateTime _lastUsed;

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public int CountOfUsage
        {
            get
            {
                return this._countOfUsage;
            }
            set
            {
                this._countOfUsage = value;
            }
        }

        public DateTime LastUsed
        {
            get
            {
                return this._lastUsed;
            }
            set
            {
                this._lastUsed = value;
            }
        }

        public AutocompleteEntry()
        {
        }
    }

    [Serializable]
    public class AutocompleteList
    {
        private List<AutocompleteEntry> _entries;

        public List<AutocompleteEntry> Entries
        {
            get
            {
                return this._entries;
            }
            set
            {
                this._entries = value;
            }
        }

        /// <summary>
        /// Starts with an empty list, so Entries is non-null after construction, though the public
        /// setter can still replace it with null.
        /// </summary>
        public AutocompleteList()
        {
            this.Entries = new List<AutocompleteEntry>();
        }
    }
}
