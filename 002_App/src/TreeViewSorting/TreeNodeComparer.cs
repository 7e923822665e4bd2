/*
 * Sorts TreeView nodes so that directories whose parent group has its System flag set come before
 * all other nodes, with each of the two groups ordered by Name. Compare casts both arguments to
 * TreeNode and classifies each through static helpers that read NodeType, the parent group and its
 * System flag. The constructor runs the bootstrapper before any comparison.
 */
using Xml.Nodes;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Windows.Forms;
using TreeViewNodes;
using Items;
namespace TreeViewSorting
{
    internal class TreeNodeComparer : System.Collections.IComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(object a, object b)
        {
            bool b3;
            TreeNode treeNode;
            TreeNode treeNode2;

            treeNode = a as TreeNode;
            treeNode2 = b as TreeNode;

            // b3 ends false only when a is a Directory whose parent group is marked System.
            if (GetNodeType((object)treeNode as FolderNode) == NodeKind.NodeKind.Directory)
            {
                // GetHandle fetches the parent group and IsSystem reads its System flag.
                b3 = !IsSystem(GetHandle((object)treeNode as ContextTreeNode));
            }
            else
            {
                b3 = true;
            }
            if (!b3)
            {
                // Any negative value means a sorts before b; the size carries no meaning. If both
                // are system directories, they are ordered by Name.
                if (GetNodeType((object)treeNode2 as FolderNode) == NodeKind.NodeKind.Directory && IsSystem(GetHandle((object)treeNode2 as ContextTreeNode)))
                {
                    return CompareNames(GetName(treeNode), GetName(treeNode2));
                }
                // a is a system directory and b is not, so a sorts first.
                return -10000;
            }

            // Reached only when a is not a system directory; b being one puts b first.
            if (GetNodeType((object)treeNode2 as FolderNode) == NodeKind.NodeKind.Directory)
            {
                b3 = !IsSystem(GetHandle((object)treeNode2 as ContextTreeNode));
            }
            else
            {
                b3 = true;
            }
            if (!b3)
            {
                return 10000;
            }

            // Neither node is a system directory, so plain name order applies; for example,
            // "alpha" against "beta" gives a negative result.
            return CompareNames(GetName(treeNode), GetName(treeNode2));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TreeNodeComparer()
        {
            // Runs on each construction, so every new comparer repeats the bootstrapper call.
            Initialize();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NodeKind.NodeKind GetNodeType(object a)
        {
            // The caller passes the result of an as-cast, so the value may be null.
            return ((FolderNode)a).NodeType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHandle(object a)
        {
            return ((ContextTreeNode)a).GetParentGroup();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSystem(object a)
        {
            return ((NodeCollection)a).System;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetName(object a)
        {
            return ((TreeNode)a).Name;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CompareNames(object a, object b)
        {
            // string.Compare is culture-sensitive and treats null as less than any string, so a
            // node with a null Name sorts first within its group.
            return string.Compare((string)a, (string)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }
    }
}
