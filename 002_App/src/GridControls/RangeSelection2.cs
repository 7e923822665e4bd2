using System;
using System.Text;
using System.Windows.Forms;
using CellAddressing;
using CellEvents;
using Controls.Views;
using EditingOptions;
using Editors;
using RangeModel;

namespace GridControls
{
    /// <summary>
    /// Cells taken from a grid for the clipboard: their values and display texts. On the
    /// clipboard they are tab-separated text (one line per row); pasting back into a grid of
    /// this program keeps the values, and after a cut the source cells are cleared once pasted.
    /// Text from elsewhere is pasted as strings.
    /// </summary>
    public class RangeSelection2
    {
        private static RangeSelection2 lastCopied;

        private readonly TextRange sourceRange;
        private readonly object[,] values;
        private readonly string[,] texts;
        private FormatOptions mode;
        private GridBase2 sourceGrid;

        private RangeSelection2(TextRange sourceRange, object[,] values, string[,] texts, FormatOptions mode, GridBase2 sourceGrid)
        {
            this.sourceRange = sourceRange;
            this.values = values;
            this.texts = texts;
            this.mode = mode;
            this.sourceGrid = sourceGrid;
        }

        public TextRange SourceRange => sourceRange;

        public FormatOptions Mode => mode;

        public static RangeSelection2 Load(GridBase2 grid, TextRange range, FormatOptions mode)
        {
            int rows = range.LineSpan;
            int columns = range.ColumnSpan;
            object[,] values = new object[rows, columns];
            string[,] texts = new string[rows, columns];
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    GridPosition position = new GridPosition(range.Start.GetRow() + row, range.Start.Column + column);
                    GridCell cell = grid.FindCell(position);
                    if (cell == null)
                    {
                        continue;
                    }
                    CellReference reference = new CellReference(grid, position, cell);
                    values[row, column] = reference.Value;
                    texts[row, column] = reference.GetDisplayText();
                }
            }
            return new RangeSelection2(range, values, texts, mode, grid);
        }

        /// <summary>
        /// Tab between cells, a line break after each row but the last.
        /// </summary>
        public string GetText()
        {
            StringBuilder text = new StringBuilder();
            for (int row = 0; row < texts.GetLength(0); row++)
            {
                if (row > 0)
                {
                    text.Append("\r\n");
                }
                for (int column = 0; column < texts.GetLength(1); column++)
                {
                    if (column > 0)
                    {
                        text.Append('\t');
                    }
                    text.Append(texts[row, column]);
                }
            }
            return text.ToString();
        }

        public void ToClipboard()
        {
            lastCopied = this;
            Clipboard.SetText(GetText());
        }

        /// <summary>
        /// The cells last put on the clipboard by a grid while the clipboard still holds their
        /// text, else the clipboard's text split into cells; null without text.
        /// </summary>
        public static RangeSelection2 FromClipboard()
        {
            if (!Clipboard.ContainsText())
            {
                return null;
            }
            string text = Clipboard.GetText();
            if (lastCopied != null && lastCopied.GetText() == text)
            {
                return lastCopied;
            }
            return Parse(text);
        }

        public static RangeSelection2 Parse(string text)
        {
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            int rows = lines.Length;
            if (rows > 1 && lines[rows - 1].Length == 0)
            {
                rows--;
            }
            int columns = 1;
            for (int row = 0; row < rows; row++)
            {
                columns = Math.Max(columns, lines[row].Split('\t').Length);
            }
            object[,] values = new object[rows, columns];
            string[,] texts = new string[rows, columns];
            for (int row = 0; row < rows; row++)
            {
                string[] cells = lines[row].Split('\t');
                for (int column = 0; column < cells.Length; column++)
                {
                    values[row, column] = cells[column];
                    texts[row, column] = cells[column];
                }
            }
            return new RangeSelection2(new TextRange(0, 0, rows - 1, columns - 1), values, texts, FormatOptions.Copy, null);
        }

        /// <summary>
        /// Writes the cells with the target as top-left corner through each cell's editor; cells
        /// outside the grid, without an editor or with editing off are skipped.
        /// </summary>
        public void WriteTo(GridBase2 grid, GridPosition target)
        {
            TextRange full = grid.FullRange;
            for (int row = 0; row < values.GetLength(0); row++)
            {
                for (int column = 0; column < values.GetLength(1); column++)
                {
                    GridPosition position = new GridPosition(target.GetRow() + row, target.Column + column);
                    if (!full.ContainsPosition(position))
                    {
                        continue;
                    }
                    GridCell cell = grid.FindCell(position);
                    ValueEditorControl editor = cell == null ? null : cell.GetController();
                    if (editor == null || !editor.GetIsActive())
                    {
                        continue;
                    }
                    editor.TrySetValue(new CellReference(grid, position, cell), values[row, column]);
                }
            }
            if (mode == FormatOptions.Cut && sourceGrid != null)
            {
                TextRange pasted = new TextRange(target, new GridPosition(target.GetRow() + values.GetLength(0) - 1, target.Column + values.GetLength(1) - 1));
                foreach (GridPosition position in sourceRange.EnumeratePositions())
                {
                    if (sourceGrid == grid && pasted.ContainsPosition(position))
                    {
                        continue;
                    }
                    GridCell cell = sourceGrid.FindCell(position);
                    ValueEditorControl editor = cell == null ? null : cell.GetController();
                    if (editor != null && editor.GetIsActive())
                    {
                        editor.Commit(new CellReference(sourceGrid, position, cell));
                    }
                }
                mode = FormatOptions.Copy;
                sourceGrid = null;
            }
        }
    }
}
