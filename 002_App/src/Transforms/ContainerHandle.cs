namespace Transforms
{
    using NodeTree;

    public interface ContainerHandle
    {
        void Arrange(TreeNode2 node);

        /// <summary>
        /// Arrange returns nothing, while Layout hands back a TreeNode2 the caller must use.
        /// </summary>
        TreeNode2 Layout(TreeNode2 node);
    }
}
