namespace MapTreeElementKinds
{
    /// <summary>
    /// The kind of an entry of the map tree: a map (record) or a folder of bound maps.
    /// </summary>
    public enum ElementType
    {
        Value,
        Map = Value,
        Folder
    }
}
