/*
 * Passes the text of one cell, given by a model object and column of a grid, to event handlers.
 * The grid, model, column and text can be set only inside this assembly, so handlers can read them
 * but not replace them.
 */
using System;
using Platform;
using Columns;

namespace App.Grid.Editing
{
    public class CellValueEventArgs : EventArgs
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

        /// <summary>
        /// Stays null until the assembly assigns it through the internal setter.
        /// </summary>
        string text;
        public string Text
    {
        get
        {
            return text;
        }
    
        internal set
        {
            text = value;
        }
    }

        /// <summary>
        /// The only member any code may write, leaving callers room to attach their own data to the
        /// event.
        /// </summary>
        public object tag;
    }
}
