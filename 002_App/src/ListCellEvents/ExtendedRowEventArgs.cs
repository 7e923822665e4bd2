/*
 * Extends the row event with a sequence number, a column and a cell style, all set only by this
 * assembly. GetCellValue returns the style's model value, or null when no cell style has been set.
 */
using App.Grid.Rows;
using Columns;
using Cells;

namespace ListCellEvents
{
    public class ExtendedRowEventArgs : RowEventArgs
    {
        /// <summary>
        /// Stays zero until SetSequence runs.
        /// </summary>
        int sequence;
        public int GetSequence()
    {
        return sequence;
    }

    internal  void SetSequence(int a)
    {
        sequence = a;
    }

        ListColumn column;
        public ListColumn Column
    {
        get
        {
            return column;
        }
    
        internal set
        {
            column = value;
        }
    }

        DocumentStyle cell;
        public DocumentStyle GetCell()
    {
        return cell;
    }

    internal  void SetCell(DocumentStyle a)
    {
        cell = a;
    }

        public object GetCellValue()
        {
            return GetCell() == null ? null : GetCell().GetModelValue();
        }
    }
}
