namespace Lists3
{
    /// <summary>
    /// A map record as the folder nodes hold it.
    /// </summary>
    public interface IElement
    {
        string GetTitle2();
    }
}
