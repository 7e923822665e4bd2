/*
 * Grows and subdivides grid-range tree nodes. Layout wraps a node in a new parent twice its size
 * and fills the other three quadrants with siblings of the same size. Arrange subdivides a node in
 * place once its area exceeds ten cells, and ShouldSplit picks between four quarters and two
 * stacked halves. Every new node copies the source node's depth and style, read through the static
 * accessors, and the span arithmetic is checked so overflow throws.
 */
using App.Layout.Fallback;
using App.Lists2;
using CellAddressing;
using Transforms;
using NodeTree;
using RangeModel;
using System.Runtime.CompilerServices;

namespace App.Layout
{
    public partial class LayoutEngine : ContainerHandle
    {

        /// <summary>
        /// Holds a LayoutWalker created once per engine in the constructor.
        /// </summary>
        private object fallback;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LayoutEngine()
        {
            ResetSharedState();
            fallback = new LayoutWalker();
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TreeNode2 Layout(TreeNode2 a)
        {
            TextRange source = GetBox(a);
            GridPosition position = source.Start;
            int num = position.GetRow();
            int column = source.Start.Column;
            int num2 = source.ColumnSpan;
            int num3 = source.LineSpan;
            int num4 = GetSpan(a);
            FluentList style = (FluentList)GetStyle(a);
            // The parent starts where a starts, with both spans doubled. For 2 columns by 3 lines
            // at row 4, column 1, the added quadrants start at (4,3), (7,1) and (7,3).
            TreeNode2 parent = new TreeNode2(new TextRange(num, column, checked(num2 * 2), checked(num3 * 2)), GetSpan(a), (FluentList)GetStyle(a));
            // The node a itself becomes the first quadrant and keeps its own range. The three
            // added siblings reuse its spans.
            parent.GetChildNodes().Add(a);
            parent.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(num, checked(column + num2)), num3, num2), num4, style));
            parent.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), column), num3, num2), num4, style));
            parent.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), checked(column + num2)), num3, num2), num4, style));
            return parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSplit(TreeNode2 a)
        {
            bool result = false;
            TextRange source = GetBox(a);
            int num = checked(source.ColumnSpan * 2);
            // For 3 columns by 6 lines, 6 >= 6 gives quarters. For 2 columns by 6 lines, 4 < 6
            // gives halves.
            if (num >= GetBox(a).LineSpan)
            {
                result = true;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Arrange(TreeNode2 a)
        {
            int num = GetBox(a).ColumnSpan;
            // Ranges of ten cells or fewer get no children. Otherwise exactly one split runs, and
            // the early return keeps SplitInHalf from also running.
            if (checked(num * GetBox(a).LineSpan) > 10)
            {
                if (ShouldSplit(a))
                {
                    SplitIntoQuarters(a);
                    return;
                }
                SplitInHalf(a);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitInHalf(TreeNode2 a)
        {
            TextRange source = GetBox(a);
            GridPosition position = source.Start;
            int num = position.GetRow();
            int column = source.Start.Column;
            int num2 = source.ColumnSpan;
            // Columns stay whole and only lines are halved, rounding down. For 2 columns by 7
            // lines, this yields two children of 2 columns by 3 lines at the start row and at the
            // start row plus 3, leaving the last line uncovered.
            int num3 = source.LineSpan / 2;
            int num4 = GetSpan(a);
            FluentList style = (FluentList)GetStyle(a);
            a.GetChildNodes().Add(new TreeNode2(MakeBox(source.Start, num3, num2), num4, style));
            a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), column), num3, num2), num4, style));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitIntoQuarters(TreeNode2 a)
        {
            TextRange source = GetBox(a);
            GridPosition position = source.Start;
            int num = position.GetRow();
            int column = source.Start.Column;
            // Both spans are halved with rounding down, the same as in LayoutWalker.Arrange, so
            // odd spans leave an uncovered edge.
            int num2 = source.ColumnSpan / 2;
            int num3 = source.LineSpan / 2;
            int num4 = GetSpan(a);
            FluentList style = (FluentList)GetStyle(a);
            a.GetChildNodes().Add(new TreeNode2(MakeBox(source.Start, num3, num2), num4, style));
            a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(num, checked(column + num2)), num3, num2), num4, style));
            a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), column), num3, num2), num4, style));
            a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), checked(column + num2)), num3, num2), num4, style));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextRange GetBox(object a)
        {
            // The cast throws InvalidCastException for anything that is not a TreeNode2. Callers
            // then cast the GetStyle result to FluentList, which also fails for other types.
            return ((TreeNode2)a).GetItem();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSpan(object a)
        {
            return ((TreeNode2)a).GetDepth();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStyle(object a)
        {
            return ((TreeNode2)a).GetVisitor();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextRange MakeBox(GridPosition position, int lines, int columns)
        {
            return TextRange.CreateSpan(position, lines, columns);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSharedState()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}
