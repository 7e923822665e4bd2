/*
 * Describes an event on one grid row: the grid, the row's cell data, and its row and selected
 * indexes, each set only within this assembly. The model is not stored; each read fetches it from
 * the current item, and a handler may mark the event handled.
 */
using System;
using Platform;
using Cells;

namespace App.Grid.Rows
{
    public class RowEventArgs : EventArgs
    {
        ObjectListView grid;
        public ObjectListView GetGrid()
    {
        return grid;
    }

    internal  void SetGrid(ObjectListView a)
    {
        grid = a;
    }

        CellData item;
        public CellData Item
    {
        get
        {
            return item;
        }
    
        internal set
        {
            item = value;
        }
    }
        /// <summary>
        /// Needs Item to be set before use, because every read calls GetRowObject on it.
        /// </summary>
        public object Model
        {
            get
            {
                return Item.GetRowObject();
            }
        }
        /// <summary>
        /// A value of -1 means no row index has been assigned.
        /// </summary>
        int rowIndex = -1;
        public int GetRowIndex()
    {
        return rowIndex;
    }

    internal  void SetRowIndex(int a)
    {
        rowIndex = a;
    }

        int selectedIndex = -1;
        public int GetSelectedIndex()
    {
        return selectedIndex;
    }

    internal  void SetSelectedIndex(int a)
    {
        selectedIndex = a;
    }

        bool isHandled;
        public bool GetIsHandled()
    {
        return isHandled;
    }

    public  void SetIsHandled(bool a)
    {
        isHandled = a;
    }
    }
}
