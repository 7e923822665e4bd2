using System;
using Columns;

namespace Platform
{
	/// <summary>Gives the object of a row of a virtual list by its index.</summary>
	public delegate object RowGetter(int rowIndex);

	/// <summary>
	/// The rows of a virtual object list by index, and a text search over them.
	/// </summary>
	public abstract class VirtualRowSource
	{
		protected VirtualRowSource(CheckedListBase list)
		{
			List = list;
		}

		public CheckedListBase List { get; }

		/// <summary>The object of this row.</summary>
		public abstract object GetValue(int rowIndex);

		/// <summary>The first row from first to last whose text in the column starts with the text, or -1.</summary>
		public virtual int Evaluate(string text, int first, int last, ListColumn column)
		{
			return FindRowStartingWith(text, first, last, column, this);
		}

		/// <summary>
		/// Walks the rows from first to last (backwards when last comes first) and gives the first
		/// whose text in the column starts with the text, ignoring case; -1 when none does.
		/// </summary>
		public static int FindRowStartingWith(string text, int first, int last, ListColumn column, VirtualRowSource source)
		{
			int step = first <= last ? 1 : -1;
			for (int row = first; step > 0 ? row <= last : row >= last; row += step)
			{
				if (column.GetStringValue(source.GetValue(row)).StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
					return row;
			}
			return -1;
		}
	}
}
