/*
 * Writes a grid as delimited text to a TextWriter, row by row, placing ListSeparator between cells
 * and NewLine after each row. WriteTable walks the rows and columns, and WriteRow writes the text
 * of one cell.
 */
using System;
using System.Globalization;
using System.IO;
using CellAddressing;
using CellEvents;
using GridControls;
using Localization3;
using Controls.Views;

namespace TableFormatting
{
    public class TableWriter
    {
        public TableWriter()
        {
            // The defaults are the current culture's list separator and the platform newline.
            // Callers can change both before calling WriteTable.
            ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            NewLine = Environment.NewLine;
        }

        #region Properties

        public String ListSeparator { get; set; }
        public String NewLine { get; set; }

        #endregion

        #region Methods

        public virtual void WriteTable(GridBase2 grid, TextWriter stream)
        {
            for (int row = 0; row < grid.Rows.Count; row++)
            {
                for (int col = 0; col < grid.Columns.Count; col++)
                {
                    // The separator goes before every cell except the first, so no row ends with a
                    // separator.
                    if (col > 0)
                        stream.Write(ListSeparator);

                    GridCell cell = grid.GetCell(row, col);

                    // WriteRow is called once per cell and writes only that cell's text.
                    this.WriteRow(new CellReference(grid, new GridPosition(row, col), cell), stream);
                }

                stream.Write(NewLine);
            }
        }

        protected virtual void WriteRow(CellReference e, TextWriter stream)
        {
            // An empty cell writes nothing, but the separator already written keeps the columns
            // aligned.
            if (e.Element == null)
            {
                stream.Write(String.Empty);
                return;
            }

            String txt = e.GetDisplayText();

            if (txt == null)
                txt = String.Empty;

            // The three replacements run in a fixed order, so each later one also acts on text
            // produced by the earlier ones.
            txt = txt.Replace(StringTable.GetFormatName(205406), StringTable.GetFormatName(205414));
            txt = txt.Replace(StringTable.GetFormatName(205420), StringTable.GetFormatName(205426));
            txt = txt.Replace(StringTable.GetFormatName(205432), StringTable.GetFormatName(205438));

            stream.Write(txt);
        }

        #endregion
    }
}
