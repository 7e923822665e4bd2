/*
 * Carries the data of one grid cell event: the grid, model object, row and selected indexes,
 * column, cell data, cell style and title. All setters except SetIsHandled are internal, so only
 * code in this assembly fills the object in, while handlers read it and may mark it handled.
 */
using System;
using Platform;
using Cells;
using Columns;

namespace App.Grid.Cells
{
    public class CellEventArgs : EventArgs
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

        object model;
        public object Model
    {
        get
        {
            return model;
        }
    
        internal set
        {
            model = value;
        }
    }

        /// <summary>
        /// Starts at -1, which stays until SetRowIndex assigns a real row index.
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

        /// <summary>
        /// Also -1 by default, meaning no selected index has been assigned yet.
        /// </summary>
        int selectedIndex = -1;
        public int GetSelectedIndex()
    {
        return selectedIndex;
    }

    internal  void SetSelectedIndex(int a)
    {
        selectedIndex = a;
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

        DocumentStyle cell;
        public DocumentStyle GetCell()
    {
        return cell;
    }

    internal  void SetCell(DocumentStyle a)
    {
        cell = a;
    }

        string title;
        public string GetTitle()
    {
        return title;
    }

    internal  void SetTitle(string a)
    {
        title = a;
    }

        /// <summary>
        /// Defaults to false and is the only value a handler outside the assembly can change.
        /// </summary>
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
