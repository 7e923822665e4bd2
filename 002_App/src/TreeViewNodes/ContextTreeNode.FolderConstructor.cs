namespace TreeViewNodes {
    using System.Runtime.CompilerServices;
    using App.MapTree;
    using Indexing;
    using Items;
    using SollaBex2;

    public partial class ContextTreeNode {
        /// <summary>
        /// A folder of the map tree: its text is the folder's name, its tooltip the folder caption
        /// followed by that name. The children are added by PopulateChildren.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContextTreeNode(NodeCollection group, EditableTreeView treeView)
        {
            FlushDiagnostics();
            this.group = group;
            this.treeView = treeView;
            this.Text = (string) GetGroupName(group);
            this.Name = this.Text;
            SetToolTip(this, JoinStrings(Resolve(GetLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Viewer]), LookupKey.FolderCaption), this.Text, null));
            SetImageIndex(this, 0);
            SetSelectedImageIndex(this, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemAt(object a, int b) => ((NodeCollection) a)[b];
    }
}
