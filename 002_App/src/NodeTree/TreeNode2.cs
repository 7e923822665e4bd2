/*
 * Keeps TextRange elements in a tree of nested ranges, where each element is stored in the deepest
 * child whose range fully contains it, or else in the node itself. Queries walk down from a node:
 * overlap searches go into every child they touch, while position lookups follow only the first
 * matching child. AddElement and RemoveElement route a range down through the children in the same
 * way, and both reject a range outside the node's own range. When a node with no children gets a
 * new element, it first passes itself to the container handle reached through its visitor.
 */
using System;
using System.Collections.Generic;
using App.Lists2;
using CellAddressing;
using RangeModel;
using Transforms;

namespace NodeTree
{
    /// <summary>
    /// 树节点：维护一个范围、直接属于该节点的元素以及子节点。
    /// 子节点的范围包含在父节点的范围之内。
    /// </summary>
    public class TreeNode2
    {
        /// <summary>
        /// 当前节点对应的范围
        /// </summary>
        private TextRange m_item;
        /// <summary>
        /// 当前节点直接维护的元素
        /// </summary>
        private List<TextRange> m_elements;
        /// <summary>
        /// 当前节点的子节点
        /// </summary>
        private List<TreeNode2> m_subProviders;
        /// <summary>
        /// 当前节点的深度
        /// </summary>
        private int m_depth;
        /// <summary>
        /// 当前节点的访问者
        /// </summary>
        private FluentList m_visitor;

        public int GetDepth()
        {
            return m_depth;
        }

        public void SetDepth(int depth)
        {
            m_depth = depth;
        }

        public FluentList GetVisitor()
        {
            return m_visitor;
        }

        public void SetVisitor(FluentList visitor)
        {
            m_visitor = visitor;
        }

        /// <summary>
        /// 当前树节点对应的子树
        /// </summary>
        public List<TreeNode2> GetChildNodes()
        {
            return m_subProviders;
        }

        #region 构造函数
        /// <summary>
        /// 用于生成节点
        /// </summary>
        /// <param name="range"></param>
        public TreeNode2(TextRange range)
        {
            m_elements = new List<TextRange>();
            // The list starts with room for four children and grows as needed.
            m_subProviders = new List<TreeNode2>(4);
            m_item = range;
        }

        public TreeNode2(TextRange range, int depth, FluentList visitor) : this(range)
        {
            m_depth = depth;
            m_visitor = visitor;
        }
        #endregion
        #region 方法
        /// <summary>
        /// 当前节点是否为空（即没有子结点，也没有元素）
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            //从子结点和元素的角度扫描
            return m_subProviders.Count == 0 && m_elements.Count == 0;
        }
        /// <summary>
        /// 返回当前节点对应的范围
        /// </summary>
        /// <returns></returns>
        public TextRange GetItem()
        {
            return m_item;
        }
        /// <summary>
        /// 统计当前树的最大深度
        /// </summary>
        /// <returns></returns>
        public int ComputeMaxDepth()
        {
            // This takes the largest stored depth in the subtree rather than counting levels; a
            // root set to 0 with a grandchild set to 2 returns 2.
            int maxDepth = GetDepth();
            foreach (TreeNode2 temp in m_subProviders)
                maxDepth = Math.Max(maxDepth, temp.ComputeMaxDepth());
            return maxDepth;
        }
        /// <summary>
        /// 统计当前树中所有元素的个数
        /// </summary>
        /// <returns></returns>
        public int CountAllElements()
        {
            int weight = 0;
            foreach (TreeNode2 temp in m_subProviders)
                weight = checked(weight + temp.CountAllElements());
            weight = checked(weight + GetElements().Count);
            return weight;
        }
        /// <summary>
        /// 返回当前树维护的所有元素
        /// </summary>
        /// <returns></returns>
        public List<TextRange> GatherAllElements()
        {
            List<TextRange> elements = new List<TextRange>();
            foreach (TreeNode2 subProvider in m_subProviders)
                elements.AddRange(subProvider.GatherAllElements());
            // Elements from the children come before this node's own elements, so the order is
            // depth-first by child.
            elements.AddRange(GetElements());
            return elements;
        }
        /// <summary>
        /// 返回当前节点直接维护的元素
        /// </summary>
        /// <returns></returns>
        public List<TextRange> GetElements()
        {
            return m_elements;
        }
        /// <summary>
        /// 返回与该范围相关的所有元素
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public List<TextRange> FindAllRelated(TextRange range)
        {
            return FindRelated(range, false);
        }
        /// <summary>
        /// 寻找第一个与该范围相关的元素
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public TextRange? FindFirstRelated(TextRange range)
        {
            List<TextRange> result = FindRelated(range, true);
            // Gives back the first item in FindRelated's result, checking this node's own elements
            // before any child.
            if (result.Count == 0) return null;
            return result[0];
        }
        /// <summary>
        /// 返回与该范围相关的元素
        /// </summary>
        /// <param name="range"></param>
        /// <param name="onlyFirst"></param>
        /// <returns></returns>
        public List<TextRange> FindRelated(TextRange range, bool onlyFirst)
        {
            List<TextRange> result = new List<TextRange>();
            //当前节点的元素
            foreach (TextRange temp in GetElements())
                if (range.OverlapsWith(temp))
                {
                    result.Add(temp);
                    // Returning early only cuts short the scan of this node's own elements; the
                    // child scan below runs in full.
                    if (onlyFirst)
                        return result;
                }
            //子节点
            foreach (TreeNode2 subProvider in m_subProviders)
            {
                // A child with no elements and no children cannot add anything, so its range is
                // not tested.
                if (subProvider.IsEmpty()) continue;
                if (subProvider.GetItem().ContainsRange(range))
                {
                    result.AddRange(subProvider.FindRelated(range, onlyFirst));
                    // If the child's range holds the whole query, the search goes into that child
                    // and skips the later siblings.
                    break;
                }
                if (range.ContainsRange(subProvider.GetItem()))
                {
                    // If the query covers the child's whole range, every element in that subtree
                    // is taken without testing each one for overlap.
                    result.AddRange(subProvider.GatherAllElements());
                    continue;
                }
                if (subProvider.GetItem().OverlapsWith(range))
                {
                    // On a partial overlap the search goes into the child and then carries on with
                    // the next siblings, since the query can reach more than one child.
                    result.AddRange(subProvider.FindRelated(range, onlyFirst));
                    continue;
                }
            }
            return result;
        }
        /// <summary>
        /// 返回包含该位置的所有元素
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public List<TextRange> SelectByCriteria(GridPosition position)
        {
            List<TextRange> result = new List<TextRange>();
            foreach (TextRange temp in GetElements())
                if (temp.ContainsPosition(position))
                    result.Add(temp);
            foreach (TreeNode2 subProvider in m_subProviders)
            {
                if (subProvider.IsEmpty()) continue;
                // Only the first non-empty child that holds the position is searched, and the loop
                // stops after it.
                if (subProvider.GetItem().ContainsPosition(position))
                {
                    result.AddRange(subProvider.SelectByCriteria(position));
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 按位置检索元素，并且第一个返回
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public TextRange? SelectFirstByCriteria(GridPosition position)
        {
            foreach (TextRange temp in GetElements())
                if (temp.ContainsPosition(position))
                    return temp;
            foreach (TreeNode2 temp in m_subProviders)
            {
                if (temp.IsEmpty()) continue;
                // This returns whatever the first matching child finds, even null, and does not
                // try later siblings.
                if (temp.GetItem().ContainsPosition(position))
                    return temp.SelectFirstByCriteria(position);
            }
            return null;
        }
        /// <summary>
        /// 移除元素
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public bool RemoveElement(TextRange range)
        {
            // A range outside this node's own range cannot be in its subtree, so ArgumentException
            // is thrown.
            if (!m_item.ContainsRange(range))
                throw new ArgumentException(Localization3.StringTable.GetFormatName(217648));
            foreach (TreeNode2 temp in m_subProviders)
                if (temp.GetItem().ContainsRange(range))
                    return temp.RemoveElement(range);
            for (int i = 0; i < m_elements.Count; i++)
            {
                // Only the first equal entry is removed; if the same range was added twice, one
                // copy stays.
                if (m_elements[i].Equals(range))
                {
                    m_elements.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 添加元素
        /// </summary>
        /// <param name="range"></param>
        public void AddElement(TextRange range)
        {
            if (!m_item.ContainsRange(range))
                throw new ArgumentException(Localization3.StringTable.GetFormatName(217748));
            //没有子节点时交给容器处理当前节点
            if (m_subProviders.Count == 0)
                ((ContainerHandle)GetVisitor().GetHandle()).Arrange(this);
            foreach (TreeNode2 subProvider in m_subProviders)
            {
                if (subProvider.GetItem().ContainsRange(range))
                {
                    subProvider.AddElement(range);
                    return;
                }
            }
            // A range that no child fully contains, such as one crossing a child's boundary, stays
            // at this node.
            m_elements.Add(range);
        }
        /// <summary>
        /// 先对当前节点执行操作，再遍历所有子节点
        /// </summary>
        /// <param name="act"></param>
        public void VisitAll(FluentList.ItemAction act)
        {
            // The node is visited before its children, so the walk is pre-order, and children are
            // visited in list order.
            act(this);
            foreach (TreeNode2 temp in m_subProviders)
                temp.VisitAll(act);
        }
        #endregion
    }
}
