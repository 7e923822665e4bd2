/*
 * Builds a colored grid presenter from a cloneable view. It sets the colors on the object that
 * Clone returns, wraps it in a GridPresenter and gives the presenter a cell filter that selects
 * odd rows.
 */
using System;
using System.Drawing;
using App.Grid.Presentation;
using Views2;
using Filters.Values;

namespace ColorTheming
{
    public static class ColorApplier
    {
        private static GridPresenter.CellFilter oddRowFilter;

        public static ColorScheme ApplyColors(object source, Color backColor, Color foreColor)
        {
            ViewElement view = (ViewElement) ((ICloneable) source).Clone();
            view.BackColor = backColor;
            view.ForeColor = foreColor;
            GridPresenter presenter = new GridPresenter(view);
            // The delegate is created once and cached in the static field, so every presenter
            // shares it.
            if (oddRowFilter == null) oddRowFilter = new GridPresenter.CellFilter(IsOddRow);
            presenter.cellFilter = oddRowFilter;
            return presenter;
        }

        private static bool IsOddRow(object grid, int row, object cell)
        {
            // This tests the low bit: row 3 gives 1 and is kept, row 4 gives 0.
            return (row & 1) == 1;
        }
    }
}
