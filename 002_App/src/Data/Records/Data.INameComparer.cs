namespace Text.Comparison
{
    /// <summary>
    /// Tells whether two names count as equal under the implementer's rules.
    /// </summary>
    public interface INameComparer
    {
        bool AreEqual(string first, string second);
    }
}
