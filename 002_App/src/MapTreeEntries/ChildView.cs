namespace MapTreeEntries
{
    /// <summary>
    /// An entry of the map tree as its folders list it: a map record or a folder node.
    /// </summary>
    public interface ChildView
    {
        Model2.ItemValue Item { get; set; }

        string Name { get; }

        MapTreeElementKinds.ElementType Type { get; }
    }
}
