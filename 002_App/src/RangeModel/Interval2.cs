namespace RangeModel
{
    /// <summary>
    /// A span of rows or columns, first to last.
    /// </summary>
    public struct Interval2
    {
        public Interval2(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; }

        public int End { get; }
    }
}
