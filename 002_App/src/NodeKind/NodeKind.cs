namespace NodeKind
{
    /// <summary>
    /// The kind of a node of the map tree, as Xml.Nodes.FolderNode reports it. The files name each
    /// kind under several names: a folder (ContextTreeNode, the default value) is also a directory
    /// or a remote; a map (MapTreeNode2) also a file; a group of bound maps (ProjectTreeNode) also
    /// a block list, a project, an item or a branch; a map inside a group is a leaf (MapLeafNode).
    /// </summary>
    public enum NodeKind
    {
        Folder,
        Map,
        Leaf,
        Group,
        Directory = Folder,
        Remote = Folder,
        File = Map,
        BlockList = Group,
        Project = Group,
        Item = Group,
        Branch = Group
    }
}
