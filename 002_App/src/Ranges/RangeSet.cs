/*
 * Keeps a set of row spans and merges them on insertion and splits them on removal. Every stored
 * span has its columns replaced by the set's own _firstColumn and _lastColumn, so only rows tell
 * spans apart. AddAndMerge absorbs overlapping spans and then joins spans whose rows touch.
 * RemoveAndSplit cuts a span out and keeps the leftover pieces. Callers read the result as row
 * lists, copies with new columns, or single-row checks.
 */
namespace Ranges {
    using RangeList = System.Collections.Generic.List<RangeModel.TextRange>;
    using System.Linq;
    using System;
    using System.Collections.Generic;
    using RangeModel;
    using CellAddressing;

    public partial class RangeSet {

        /// <summary>
        /// Unordered between calls; only MergeAdjacentOnce sorts it.
        /// </summary>
        private RangeList _ranges;

        /// <summary>
        /// Column bounds written into every stored or merged span; the constructor sets both to 0.
        /// </summary>
        private int _firstColumn;

        private int _lastColumn;

        public RangeSet() {
            PrepareTracer();
            _ranges = new RangeList();
            _firstColumn = 0;
            _lastColumn = 0;
            InitializeInstance(this);
        }

        private void SortRanges() => _ranges.Sort(new global::Grid.Sorting.Comparers.SpanComparer());

        private void AddRanges(global::Ranges.RangeSet ranges) {
            foreach (var odsek in ranges) {
                _ranges.Add(odsek);
            }
        }

        /// <summary>
        /// Copies each stored span's rows with the caller's columns and leaves the set unchanged;
        /// an empty set yields an empty list.
        /// </summary>
        public List<TextRange> GetRangesForColumns(int firstColumn, int lastColumn) {
            if (firstColumn > lastColumn)
                throw new ArgumentException(Localization3.StringTable.GetFormatName(211408));
            var result = new List<TextRange>();
            foreach (var range in _ranges)
                result.Add(new TextRange(range.Start.GetRow(), firstColumn, range.End.GetRow(), lastColumn));
            return result;
        }

        /// <summary>
        /// Each pass absorbs one overlapping span and widens the range. The loop stops when
        /// TakeOverlapping appends the range and returns Empty. Example: with 3–5 and 10–12 stored,
        /// adding 4–11 gives 3–11, then 3–12, which is then appended.
        /// </summary>
        private void InsertMerged(TextRange range) {
            do {
                range = TakeOverlapping(range);
            } while (range != TextRange.Empty);
        }

        /// <summary>
        /// Returns the merged span for the caller to retry, so a span that now overlaps a later
        /// entry is caught on the next pass.
        /// </summary>
        private TextRange TakeOverlapping(TextRange range) {
            int index = 0;
            while (index < _ranges.Count) {
                TextRange existing = _ranges[index];
                if (existing.OverlapsWith(range)) {
                    _ranges.Remove(existing);
                    return MergeSpans(range, existing);
                }
                index += 1;
            }
            _ranges.Add(range);
            return TextRange.Empty;
        }

        /// <summary>
        /// Sorting puts rows in order first, so only neighbours need comparing. Returns after one
        /// merge because the list has just changed.
        /// </summary>
        private bool MergeAdjacentOnce() {
            SortRanges();
            int i = 0;
            while (i < _ranges.Count - 1) {
                var current = _ranges[i];
                var next = _ranges[i + 1];
                // Also joins spans that touch without overlapping: 2–4 and 5–7 give 2–7, but 2–4
                // and 6–7 stay apart since 5 < 6.
                if (current.End.GetRow() + 1 >= next.Start.GetRow()) {
                    var merged = new TextRange(current.Start.GetRow(), _firstColumn, next.End.GetRow(), _lastColumn);
                    _ranges.Remove(current);
                    _ranges.Remove(next);
                    _ranges.Add(merged);
                    return true;
                }
                i += 1;
            }
            return false;
        }

        private void MergeAdjacent() {
            while (MergeAdjacentOnce()) ;
        }

        /// <summary>
        /// Keeps the rows and replaces the columns with the set's bounds.
        /// </summary>
        private TextRange NormalizeColumns(TextRange range) => new(range.Start.GetRow(), _firstColumn, range.End.GetRow(), _lastColumn);

        public RangeSet AddAndMerge(TextRange range) {
            range = NormalizeColumns(range);
            InsertMerged(range);
            MergeAdjacent();
            return this;
        }

        /// <summary>
        /// Spans the smaller start row to the larger end row, so 3–5 and 4–11 give 3–11.
        /// </summary>
        private TextRange MergeSpans(TextRange first, TextRange second) {
            int start = first.Start.GetRow();
            if (start > second.Start.GetRow()) {
                start = second.Start.GetRow();
            }
            int end = first.End.GetRow();
            if (end < second.End.GetRow()) {
                end = second.End.GetRow();
            }
            return new TextRange(start, _firstColumn, end, _lastColumn);
        }

        /// <summary>
        /// Removes one overlapping span and adds back the parts of it outside the overlap. Returns
        /// false once nothing overlaps, which ends RemoveAndSplit's loop.
        /// </summary>
        private bool RemoveOverlap(TextRange range) {
            range = NormalizeColumns(range);
            int index = 0;
            while (index < _ranges.Count) {
                var existing = _ranges[index];
                if (existing.OverlapsWith(range)) {
                    TextRange overlap = existing.IntersectWith(range);
                    _ranges.Remove(existing);
                    AddRanges(existing.SubtractRange(overlap));
                    return true;
                }
                index++;
            }
            return false;
        }

        public RangeSet RemoveAndSplit(TextRange range) {
            while (RemoveOverlap(range)) ;
            return this;
        }
        /// <summary>
        /// Lists every row of every span in storage order, with both ends included, so a 3–5 span
        /// gives 3, 4, 5.
        /// </summary>
        public IList<int> ToIndexList() {
            IList<int> n = new List<int>();
            foreach (var o in _ranges) {
                int p = o.Start.GetRow();
                while (p <= o.End.GetRow()) {
                    n.Add(p);
                    p += 1;
                }
            }
            return n;
        }
        public bool IsEmpty() => _ranges.Count == 0;
        /// <summary>
        /// Checks the row at column 0, so a hit also needs the stored columns to cover column 0.
        /// </summary>
        public bool ContainsValue(int row) {
            var position = new GridPosition(row, 0);
            foreach (var range in _ranges) {
                if (range.ContainsPosition(position)) {
                    return true;
                }
            }
            return false;
        }
        public RangeSet Reset() {
            _ranges.Clear();
            return this;
        }

        internal static void PrepareTracer() => Diagnostics2.Bootstrapper.Initialize();
        internal static void InitializeInstance(object a) { }
    }
}
