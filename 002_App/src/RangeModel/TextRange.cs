/*
 * Models a rectangular block of grid cells as a start and end GridPosition; the public constructor
 * puts them in top-left and bottom-right order through Normalize. Size is set by rebuilding the
 * end corner from the start corner plus a line or column count, and the span properties read those
 * counts back. Containment, overlap and intersection tests use inclusive bounds, and SubtractRange
 * builds on Intersect to split a range into up to eight rectangles around the shared part.
 */
using System;

using CellAddressing;
using Localization3;
using Exceptions;
using Ranges;
using Grid.Collections;

namespace RangeModel
{
	/// <summary>
	/// A rectangular block of grid cells bounded by a start and an end position.
	/// </summary>
	[Serializable]
	public partial struct TextRange
	{
		private GridPosition start;

		private GridPosition end;

		/// <summary>
		/// Built without Normalize, so both corners stay exactly GridPosition.Empty; Intersect
		/// returns this value whenever there is no common cell.
		/// </summary>
		public static readonly TextRange Empty = new TextRange(GridPosition.Empty, GridPosition.Empty, false);

		/// <summary>
		/// Corners may come in any order; Normalize sorts each axis, so (5,8) to (2,3) is stored as
		/// (2,3) to (5,8).
		/// </summary>
		public TextRange(int startRow, int startColumn, int endRow, int endColumn)
		{
			start = new GridPosition(startRow, startColumn);
			end = new GridPosition(endRow, endColumn);
			Normalize();
		}

		/// <summary>
		/// Empty, Union and Intersect pass false, so the corners they supply are stored exactly as
		/// given.
		/// </summary>
		private TextRange(GridPosition startPosition, GridPosition endPosition, bool normalize)
		{
			start = startPosition;
			end = endPosition;
			if (!normalize)
			{
				return;
			}
			Normalize();
		}

		public static TextRange FromPoint(GridPosition position)
		{
			return new TextRange(position);
		}

		/// <summary>
		/// The start stays at position and the end is derived from it: position (5,2), 3 lines and
		/// 4 columns give an end of (7,5).
		/// </summary>
		public static TextRange CreateSpan(GridPosition position, int lineCount, int columnCount)
		{
			TextRange range = new TextRange(position);
			range.ExtendStart(lineCount);
			range.ExtendEnd(columnCount);
			return range;
		}

		public GridPosition Start
		{
			get { return start; }
		}

		public GridPosition End
		{
			get { return end; }
		}

		public int ColumnSpan
		{
			// Bounds are inclusive, so a single cell gives 1; checked arithmetic throws
			// OverflowException instead of wrapping.
			get { return checked(end.Column - start.Column + 1); }
		}

		public int LineSpan
		{
			get { return checked(end.GetRow() - start.GetRow() + 1); }
		}

		public void Reposition(GridPosition position)
		{
			// Both spans are read before start moves, because they are computed from the old
			// corners; the end is then rebuilt from the new start so the size is kept.
			int columns = ColumnSpan;
			int lines = LineSpan;
			start = position;
			ExtendStart(lines);
			ExtendEnd(columns);
		}

		public void ExtendEnd(int columnCount)
		{
			// Only the end column changes, counted from the start column; a count of zero or less
			// throws ProcessingException and leaves the range unchanged.
			if (columnCount > 0)
			{
				end = new GridPosition(end.GetRow(), checked(start.Column + columnCount - 1));
				return;
			}
			throw new ProcessingException(StringTable.GetFormatName(222272));
		}

		public void ExtendStart(int lineCount)
		{
			// Despite the name, this sets the end row from the start row plus lineCount minus one;
			// a count of zero or less throws ProcessingException.
			if (lineCount > 0)
			{
				end = new GridPosition(checked(start.GetRow() + lineCount - 1), end.Column);
				return;
			}
			throw new ProcessingException(StringTable.GetFormatName(222318));
		}

		private void Normalize()
		{
			int top = Math.Min(start.GetRow(), end.GetRow());
			int left = Math.Min(start.Column, end.Column);
			int bottom = Math.Max(start.GetRow(), end.GetRow());
			int right = Math.Max(start.Column, end.Column);
			start = new GridPosition(top, left);
			end = new GridPosition(bottom, right);
		}

		public bool ContainsLine(int line)
		{
			return line >= start.GetRow() && !(line > end.GetRow());
		}

		public bool ContainsColumn(int column)
		{
			return column >= start.Column && !(column > end.Column);
		}

		public bool ContainsPosition(GridPosition position)
		{
			// These comparisons assume start is the top-left corner and end the bottom-right, as
			// Normalize leaves them.
			if (position.GetRow() < start.GetRow() || position.Column < start.Column)
			{
				return false;
			}
			if (position.GetRow() > end.GetRow())
			{
				return false;
			}
			return position.Column <= end.Column;
		}

		public bool ContainsRange(TextRange range)
		{
			// Checking both corners is enough for a rectangle, since every cell of the other range
			// lies between them.
			return ContainsPosition(range.Start) && ContainsPosition(range.End);
		}

		public bool IsEmpty()
		{
			return Start.IsEmpty() || End.IsEmpty();
		}

		public static bool operator ==(TextRange left, TextRange right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(TextRange left, TextRange right)
		{
			return !left.Equals(right);
		}

		public override int GetHashCode()
		{
			// Only the start row is hashed, so all ranges sharing a top row share a hash value.
			return start.GetRow();
		}

		public bool Equals(TextRange other)
		{
			if (!Start.EqualsPosition(other.Start))
			{
				return false;
			}
			return End.EqualsPosition(other.End);
		}

		public override bool Equals(object obj)
		{
			return obj is TextRange && Equals((TextRange)obj);
		}

		public CellList EnumeratePositions()
		{
			CellList positions = new CellList();
			// Cells are added row by row, left to right: (1,1) to (2,2) yields (1,1), (1,2),
			// (2,1), (2,2).
			for (int row = Start.GetRow(); row <= End.GetRow(); row = checked(row + 1))
			{
				for (int column = Start.Column; column <= End.Column; column = checked(column + 1))
				{
					positions.Add(new GridPosition(row, column));
				}
			}
			return positions;
		}

		public override string ToString()
		{
			return Start.ToString() + StringTable.GetFormatName(222364) + End.ToString();
		}

		public static RangeSet Subtract(TextRange first, TextRange second)
		{
			RangeSet result = new RangeSet();
			result.Add(first);
			result.Add(second);
			return result;
		}

		public static TextRange Union(TextRange first, TextRange second)
		{
			// An empty operand is ignored, so the other range is returned as it is.
			if (first.IsEmpty())
			{
				return second;
			}
			if (second.IsEmpty())
			{
				return first;
			}
			return new TextRange(GridPosition.Min(first.Start, second.Start), GridPosition.Max(first.End, second.End), false);
		}

		public static TextRange Intersect(TextRange first, TextRange second)
		{
			if (first.IsEmpty() || second.IsEmpty())
			{
				return Empty;
			}
			GridPosition topLeft = GridPosition.Max(first.Start, second.Start);
			GridPosition bottomRight = GridPosition.Min(first.End, second.End);
			// A crossed corner pair on either axis means the ranges share no cell.
			if (topLeft.Column > bottomRight.Column || topLeft.GetRow() > bottomRight.GetRow())
			{
				return Empty;
			}
			return new TextRange(topLeft, bottomRight, false);
		}

		public TextRange IntersectWith(TextRange other)
		{
			return Intersect(this, other);
		}

		public static bool Overlaps(TextRange first, TextRange second)
		{
			return !Intersect(first, second).IsEmpty();
		}

		public bool OverlapsWith(TextRange other)
		{
			return Overlaps(this, other);
		}

		/// <summary>
		/// Returns the parts of this range that remain after removing the overlap with another range.
		/// </summary>
		public RangeSet SubtractRange(TextRange other)
		{
			TextRange common = IntersectWith(other);
			if (common.IsEmpty())
			{
				// With no common cells the whole range is the remainder.
				return new RangeSet(this);
			}

			// The rows above the common part, its own rows and the rows below are each cut into
			// left, middle and right pieces, and the middle band skips its centre, so pieces never
			// overlap. With this range (1,1)-(5,5) and common part (3,3)-(3,3), eight pieces come
			// out holding 24 cells, which is 25 minus the one removed.
			RangeSet pieces = new RangeSet();
			GridPosition commonStart = common.Start;
			GridPosition commonEnd = common.End;

			// Corner pieces need both conditions, because they exist only when the common part is
			// inset on both axes.
			if (Start.GetRow() < commonStart.GetRow() && Start.Column < commonStart.Column)
			{
				pieces.Add(new TextRange(Start.GetRow(), Start.Column, checked(commonStart.GetRow() - 1), checked(commonStart.Column - 1)));
			}
			if (Start.GetRow() < commonStart.GetRow())
			{
				pieces.Add(new TextRange(Start.GetRow(), commonStart.Column, checked(commonStart.GetRow() - 1), commonEnd.Column));
			}
			if (Start.GetRow() < commonStart.GetRow() && End.Column > commonEnd.Column)
			{
				pieces.Add(new TextRange(Start.GetRow(), checked(commonEnd.Column + 1), checked(commonStart.GetRow() - 1), End.Column));
			}
			// Left and right pieces span only the common rows; the bands above and below already
			// cover the other rows.
			if (Start.Column < commonStart.Column)
			{
				pieces.Add(new TextRange(commonStart.GetRow(), Start.Column, commonEnd.GetRow(), checked(commonStart.Column - 1)));
			}
			if (End.Column > commonEnd.Column)
			{
				pieces.Add(new TextRange(commonStart.GetRow(), checked(commonEnd.Column + 1), commonEnd.GetRow(), End.Column));
			}
			if (End.GetRow() > commonEnd.GetRow() && Start.Column < commonStart.Column)
			{
				pieces.Add(new TextRange(checked(commonEnd.GetRow() + 1), Start.Column, End.GetRow(), checked(commonStart.Column - 1)));
			}
			if (End.GetRow() > commonEnd.GetRow())
			{
				pieces.Add(new TextRange(checked(commonEnd.GetRow() + 1), commonStart.Column, End.GetRow(), commonEnd.Column));
			}
			if (End.GetRow() > commonEnd.GetRow() && End.Column > commonEnd.Column)
			{
				pieces.Add(new TextRange(checked(commonEnd.GetRow() + 1), checked(commonEnd.Column + 1), End.GetRow(), End.Column));
			}
			return pieces;
		}
	}
}
