namespace Xml.Nodes
{
    public interface FolderNode
    {
        /// <summary>
        /// Implementations expose the node kind read-only, with no setter.
        /// </summary>
        global::NodeKind.NodeKind NodeType { get; }
    }
}
