namespace Transforms
{
    using NodeTree;

    public interface ContainerHandle
    {
        void Apply(TreeNode2 node);

        /// <summary>
        /// Apply returns nothing, while Reverse hands back a TreeNode2 the caller must use.
        /// </summary>
        TreeNode2 Reverse(TreeNode2 node);
    }
}
