namespace DataSetModes
{
    /// <summary>
    /// The form a DataSet is stored in by DataSetXmlHelper and DataSetFileStore.
    /// </summary>
    public enum DataSetLoadMode
    {
        Xml,
        Binary
    }
}
