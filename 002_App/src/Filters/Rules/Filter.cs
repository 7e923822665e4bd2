namespace Filters.Rules
{
    /// <summary>
    /// Tests one item; it arrives as object, so implementers must check its type.
    /// </summary>
    public interface Filter
    {
        bool Matches(object item);
    }
}
