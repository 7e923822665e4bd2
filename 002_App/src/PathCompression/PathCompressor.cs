using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RangeModel;

namespace PathCompression
{
	/// <summary>Compress a set of paths through the grid which are all compatible</summary>
	public class PathCompressor
	{
		private List<TextRange> paths;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool RemoveFirstOverlap(global::Ranges.RangeSet candidates)
		{
			foreach (TextRange existing in paths)
			{
				global::Ranges.RangeSet remainder = null;
				TextRange overlapping = TextRange.Empty;
				bool found = false;
				foreach (TextRange candidate in candidates)
				{
					if (existing.OverlapsWith(candidate))
					{
						remainder = candidate.SubtractRange(existing);
						found = true;
						overlapping = candidate;
						break;
					}
				}
				if (found)
				{
					// The set is changed only after both loops have been left, so no enumeration
					// over it continues after the change.
					candidates.Remove(overlapping);
					candidates.AddAll(remainder);
					return true;
				}
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private global::Ranges.RangeSet RemoveOverlaps(global::Ranges.RangeSet candidates)
		{
			// Repeats until no candidate overlaps any stored path. Each pass restarts the scan
			// because the previous pass replaced a candidate in the set.
			while (RemoveFirstOverlap(candidates))
			{
			}
			return candidates;
		}

		/// <summary>Use this method to add a single path to the Compressor.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PathCompressor Include(TextRange path)
		{
			// The trimmed path may come back as several pieces or as none. Every piece that is
			// left is stored.
			foreach (TextRange c in RemoveOverlaps(new global::Ranges.RangeSet(path)))
			{
				paths.Add(c);
			}
			// Joining after every addition keeps the stored paths fully joined before the next
			// call.
			Compact();
			return this;
		}

		/// <summary>Modify the paths in the compressor to combine any compatible paths by extending their lengths.</summary>
		/// <remarks>
		/// Modify the paths in the compressor to combine any
		/// compatible paths by extending their lengths.
		/// </remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MergePaths(TextRange first, TextRange second)
		{
			TextRange merged = TextRange.Union(first, second);
			paths.Remove(first);
			paths.Remove(second);
			paths.Add(merged);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Compact()
		{
			while (MergeAdjacentPaths())
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool MergeAdjacentPaths()
		{
			// The outer loop walks a copy because a merge changes paths. The inner loop returns
			// right after any merge, so it never resumes on a changed list.
			List<TextRange> snapshot = new List<TextRange>(paths);
			foreach (TextRange b in snapshot)
			{
				foreach (TextRange c in paths)
				{
					if (c.Equals(b))
					{
						continue;
					}
					// The paths share both end rows, and one starts a column next to where the
					// other ends.
					if (c.Start.GetRow() == b.Start.GetRow()
						&& c.End.GetRow() == b.End.GetRow()
						&& Math.Abs(checked(c.Start.Column - b.End.Column)) == 1)
					{
						MergePaths(c, b);
						return true;
					}
					if (c.Start.Column == b.Start.Column
						&& c.End.Column == b.End.Column
						&& Math.Abs(checked(c.Start.GetRow() - b.End.GetRow())) == 1)
					{
						MergePaths(c, b);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>Get the current set of paths.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<TextRange> GetItems()
		{
			// This is the live list, so changes made by the caller affect the compressor.
			return paths;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PathCompressor()
		{
			paths = new List<TextRange>();
		}
	}
}
