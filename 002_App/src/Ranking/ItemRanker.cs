/*
 * Ranks document nodes against a PageNavigator. LoadItems stores the tree synchronizer and
 * buffered file and snapshots the synchronizer's view items into _packs. GetSortedItems and
 * GetScores then keep only nodes whose first element's title equals the navigator's title. They
 * order those nodes ascending by PageNavigator.ComputeStandardDeviation through the nested
 * ItemComparer. Both query methods return null until LoadItems has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Graphing.Addressing;
using App.Graphing.Data;
using DocumentModel;
using FileBuffers;
using MapRecordAdapters;
using Lifecycle;
using Lists3;
using NamingAttributes;
using ParentRefs;
using Preloading;
namespace Ranking
{
    [Label("GroupsAssist")]
    public class ItemRanker : ComponentHost, IDisposable
    {
        /// <summary>
        /// Snapshot taken by the last LoadItems call; null means nothing has been loaded yet.
        /// </summary>
        private List<DocumentNode> _packs;
        private object _sitePackCache;
        private object _prefsCache;
        public IEnumerable<DocumentNode> GetSortedItems(PageNavigator order, bool doSort = true)
        {
            if (_packs == null)
                return null;
            // Titles are compared as strings with ==, so matching is ordinal and case-sensitive.
            // The filtered list is new, so sorting never reorders _packs.
            var r = _packs.Where(pack => (string)((IElement)pack.FindElement(0)).GetTitle2() == (string)((MapRecordAdapter)order).GetTitle2()).ToList();
            if (doSort)
                r.Sort(new ItemComparer(order, (BufferedFile)_prefsCache));
            return r;
        }
		public IDictionary<DocumentNode, double> GetScores(PageNavigator order)
		{
            if (_packs == null)
                return null;
            var r = _packs.Where(pack => (string)((IElement)pack.FindElement(0)).GetTitle2() == (string)((MapRecordAdapter)order).GetTitle2()).ToList();
            r.Sort(new ItemComparer(order, (BufferedFile)_prefsCache));
            var d = new Dictionary<DocumentNode, double>();
            // A node held twice in _packs would make Add throw on the duplicate key.
            r.ForEach(pack => d.Add(pack, PageNavigator.ComputeStandardDeviation(_prefsCache, order, (pack.FindElement(0) as DataRecord).GetNavigator())));
		    return d;
		}
        [Preload]
        public void LoadItems(TreeSynchronizer sitePackCache = null,
            BufferedFile prefsCache = null)
        {
            // A null argument keeps the previously stored source, so a call with no arguments
            // reloads from the existing ones.
            if (sitePackCache != null)
                _sitePackCache = sitePackCache;
            if (prefsCache != null)
                _prefsCache = prefsCache;

            // The snapshot is rebuilt on every call. If no synchronizer was ever supplied, the
            // cast yields null and this line throws.
            _packs = ((IEnumerable)((TreeSynchronizer)_sitePackCache).GetViewItems()).Cast<DocumentNode>().ToList();
        }

        public void Dispose() { Release(); }

        public void Init(string txt) { }
        public void Release() { }

        internal class ItemComparer : IComparer<DocumentNode>
        {
            private readonly object _order;
            private readonly object _prefsCache;

            public ItemComparer(PageNavigator order, BufferedFile prefsCache)
            {
                _order = order;
                _prefsCache = prefsCache;
            }

            /// <summary>
            /// Lower deviation sorts first, and both scores are recomputed on every comparison.
            /// </summary>
            public int Compare(DocumentNode x, DocumentNode y)
            {
                double first = PageNavigator.ComputeStandardDeviation(_prefsCache, _order, (x.FindElement(0) as DataRecord).GetNavigator());
                double second = PageNavigator.ComputeStandardDeviation(_prefsCache, _order, (y.FindElement(0) as DataRecord).GetNavigator());
                return first.CompareTo(second);
            }
        }
    }
}
