using System;

namespace Elements
{
    /// <summary>A group of rows in an object list: its header text and the value it sorts by.</summary>
    public class Element
    {
        public Element(string header)
        {
            Header = header;
        }

        public string Header { get; set; }

        /// <summary>The value groups are ordered by; null orders them by header text.</summary>
        public IComparable SortValue { get; set; }

        public bool Collapsed { get; set; }

        public IComparable GetSortValue()
        {
            return SortValue;
        }

        public string GetHeader()
        {
            return Header;
        }

        /// <summary>Whether the group is collapsed.</summary>
        public bool IsCollapsed()
        {
            return Collapsed;
        }
    }
}
