namespace GridLayout
{
    /// <summary>
    /// The keeper of a grid's merged blocks.
    /// </summary>
    public interface GridLayoutBase
    {
        RangeContracts.RangeSet Ranges { get; }
    }
}
