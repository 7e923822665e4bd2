namespace NodeSelection
{
    using Items;

    public partial class NodeSelectionForm
    {
        /// <summary>
        /// The collection's child of that name (a group of bound maps), or null.
        /// </summary>
        internal static object GetChildDocument(object a, object b) => ((NodeCollection)a)[(string)b];
    }
}
