using System.Collections;
using System.Collections.Generic;
using CellAddressing;
using Grid.Collections;
using RangeModel;

namespace Ranges
{
    /// <summary>
    /// The set used as a cell region (a selection, a clipboard or redraw area): the stored ranges
    /// never overlap; adding keeps only the cells not covered yet and removing cuts cells out.
    /// </summary>
    public partial class RangeSet : IEnumerable<TextRange>
    {
        public RangeSet(TextRange range) : this()
        {
            Add(range);
        }

        public RangeSet(GridPosition position) : this(new TextRange(position))
        {
        }

        public int Count => _ranges.Count;

        public void Add(TextRange range)
        {
            Union(range);
        }

        /// <summary>
        /// Adds the cells of the range that the set does not hold yet; false when it held them all.
        /// </summary>
        public bool Union(TextRange range)
        {
            if (range.IsEmpty())
            {
                return false;
            }
            List<TextRange> pieces = new List<TextRange> { range };
            foreach (TextRange existing in _ranges)
            {
                List<TextRange> left = new List<TextRange>();
                foreach (TextRange piece in pieces)
                {
                    left.AddRange(piece.OverlapsWith(existing) ? SplitOff(piece, existing) : new List<TextRange> { piece });
                }
                pieces = left;
                if (pieces.Count == 0)
                {
                    return false;
                }
            }
            _ranges.AddRange(pieces);
            return true;
        }

        public void M9g8Iis9JYU(RangeSet other)
        {
            if (other == null)
            {
                return;
            }
            foreach (TextRange range in other)
            {
                Add(range);
            }
        }

        /// <summary>
        /// Cuts the range's cells out of every stored range.
        /// </summary>
        public RangeSet Remove(TextRange range)
        {
            if (range.IsEmpty())
            {
                return this;
            }
            List<TextRange> kept = new List<TextRange>();
            foreach (TextRange existing in _ranges)
            {
                kept.AddRange(existing.OverlapsWith(range) ? SplitOff(existing, range) : new List<TextRange> { existing });
            }
            _ranges = kept;
            return this;
        }

        public bool Contains(GridPosition position)
        {
            foreach (TextRange range in _ranges)
            {
                if (range.ContainsPosition(position))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsRange(TextRange range)
        {
            if (range.IsEmpty())
            {
                return false;
            }
            RangeSet rest = new RangeSet(range);
            foreach (TextRange existing in _ranges)
            {
                rest.Remove(existing);
            }
            return rest.IsEmpty();
        }

        public CellList GetCellsPositions()
        {
            CellList positions = new CellList();
            foreach (TextRange range in _ranges)
            {
                positions.AddRange(range.EnumeratePositions());
            }
            return positions;
        }

        public IEnumerator<TextRange> GetEnumerator() => _ranges.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static List<TextRange> SplitOff(TextRange range, TextRange cut)
        {
            List<TextRange> pieces = new List<TextRange>();
            foreach (TextRange piece in range.SubtractRange(cut))
            {
                pieces.Add(piece);
            }
            return pieces;
        }
    }
}
