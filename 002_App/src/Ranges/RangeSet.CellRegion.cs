using System.Collections;
using System.Collections.Generic;
using CellAddressing;
using Grid.Collections;
using RangeModel;

namespace Ranges
{
    /// <summary>
    /// The set used as a cell region (a selection, a clipboard or redraw area): the stored ranges
    /// never overlap; an added range is kept whole and the ranges it overlaps are cut back,
    /// removing cuts cells out.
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

        /// <summary>
        /// Copies the other set's ranges without raising Changed.
        /// </summary>
        public RangeSet(RangeSet other) : this()
        {
            _ranges.AddRange(other._ranges);
        }

        public int Count => _ranges.Count;

        /// <summary>
        /// Raised with the cells added and the cells removed.
        /// </summary>
        public event global::Events.Notification.ChangeHandler Changed;

        public void Add(TextRange range)
        {
            Union(range);
        }

        /// <summary>
        /// Adds the range's cells; the range is kept whole and the stored ranges it overlaps keep
        /// only their cells outside it. False when the set held every cell already.
        /// </summary>
        public bool Union(TextRange range)
        {
            // An empty range, or one already covered by the stored ranges together, changes
            // nothing and raises no event.
            if (range.IsEmpty() || ContainsRange(range))
            {
                return false;
            }
            List<TextRange> kept = new List<TextRange>();
            foreach (TextRange existing in _ranges)
            {
                if (existing.OverlapsWith(range))
                {
                    // Only the parts of existing outside range survive, so range can be added
                    // whole without overlap.
                    kept.AddRange(SplitOff(existing, range));
                }
                else
                {
                    kept.Add(existing);
                }
            }
            kept.Add(range);
            _ranges = kept;
            // The whole range is reported as added, even if some of its cells were stored already.
            RaiseChanged(new List<TextRange> { range }, null);
            return true;
        }

        /// <summary>
        /// A null set is ignored. Each range goes through Union, so each one can raise its own
        /// Changed.
        /// </summary>
        public void AddAll(RangeSet other)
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
            // There is nothing to cut and no event.
            if (range.IsEmpty())
            {
                return this;
            }
            List<TextRange> kept = new List<TextRange>();
            List<TextRange> cut = new List<TextRange>();
            foreach (TextRange existing in _ranges)
            {
                if (existing.OverlapsWith(range))
                {
                    kept.AddRange(SplitOff(existing, range));
                    // Only the overlap actually cut is recorded, so the event lists cells that
                    // were stored.
                    cut.Add(existing.IntersectWith(range));
                }
                else
                {
                    kept.Add(existing);
                }
            }
            _ranges = kept;
            // No event is raised when nothing overlapped.
            if (cut.Count > 0)
            {
                RaiseChanged(null, cut);
            }
            return this;
        }

        public void Clear()
        {
            if (_ranges.Count == 0)
            {
                return;
            }
            // Copied before Clear so the event still holds the removed ranges.
            List<TextRange> removed = new List<TextRange>(_ranges);
            _ranges.Clear();
            RaiseChanged(null, removed);
        }

        public bool ContainsRow(int row)
        {
            foreach (TextRange range in _ranges)
            {
                if (range.ContainsLine(row))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsColumn(int column)
        {
            foreach (TextRange range in _ranges)
            {
                if (range.ContainsColumn(column))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when every cell is covered, possibly by several stored ranges.
        /// </summary>
        public bool Contains(TextRange range)
        {
            return ContainsRange(range);
        }

        public bool IntersectsWith(TextRange range)
        {
            foreach (TextRange existing in _ranges)
            {
                if (existing.OverlapsWith(range))
                {
                    return true;
                }
            }
            return false;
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

        /// <summary>
        /// Subtracts each stored range from the pieces still uncovered and returns true once none
        /// are left. For example, rows 0–3 against stored rows 0–1 and 2–3 leave rows 2–3 after the
        /// first range and nothing after the second.
        /// </summary>
        public bool ContainsRange(TextRange range)
        {
            if (range.IsEmpty())
            {
                return false;
            }
            List<TextRange> rest = new List<TextRange> { range };
            foreach (TextRange existing in _ranges)
            {
                List<TextRange> left = new List<TextRange>();
                foreach (TextRange piece in rest)
                {
                    if (piece.OverlapsWith(existing))
                    {
                        left.AddRange(SplitOff(piece, existing));
                    }
                    else
                    {
                        left.Add(piece);
                    }
                }
                rest = left;
                if (rest.Count == 0)
                {
                    return true;
                }
            }
            // Some piece survived every stored range. An empty set also ends here.
            return false;
        }

        /// <summary>
        /// Stored ranges never overlap, so no position is listed twice.
        /// </summary>
        public CellList GetCellsPositions()
        {
            CellList positions = new CellList();
            foreach (TextRange range in _ranges)
            {
                positions.AddRange(range.EnumeratePositions());
            }
            return positions;
        }

        /// <summary>
        /// Enumerates the live list. Union and Remove replace it, but Clear empties it in place, so
        /// Clear during enumeration throws.
        /// </summary>
        public IEnumerator<TextRange> GetEnumerator() => _ranges.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// With no subscriber, no ToSet copies are built.
        /// </summary>
        private void RaiseChanged(List<TextRange> added, List<TextRange> removed)
        {
            if (Changed == null)
            {
                return;
            }
            // One argument is null: Union passes no removed set, while Remove and Clear pass no
            // added set.
            Changed(this, new global::RegionSwapEvents.RegionSwapEventArgs(ToSet(added), ToSet(removed)));
        }

        private static RangeSet ToSet(List<TextRange> ranges)
        {
            if (ranges == null)
            {
                return null;
            }
            RangeSet set = new RangeSet();
            set._ranges.AddRange(ranges);
            return set;
        }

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
