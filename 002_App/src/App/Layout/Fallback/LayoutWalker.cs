/*
 * Splits a tree node's grid range into four quarter-size child nodes once its area exceeds ten
 * cells, and hands Layout to a new LayoutEngine on every call. Arrange reads the node's range,
 * depth and style through the static accessors, then appends children that reuse that depth and
 * style.
 */
using App.Lists2;
using CellAddressing;
using Transforms;
using NodeTree;
using RangeModel;
using System.Runtime.CompilerServices;

namespace App.Layout.Fallback
{
    public partial class LayoutWalker : ContainerHandle
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LayoutWalker()
        {
            ResetSharedState();
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TreeNode2 Layout(TreeNode2 a)
        {

            return new LayoutEngine().Layout(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Arrange(TreeNode2 a)
        {
            TextRange source = GetBox(a);
            int num5 = GetBox(a).ColumnSpan;
            // The product is checked, so very large spans throw OverflowException. A 3 by 3 range
            // (9 cells) is left alone, while 5 columns by 3 lines (15 cells) is split.
            if (checked(num5 * GetBox(a).LineSpan) > 10)
            {
                GridPosition position = source.Start;
                int num = position.GetRow();
                int column = source.Start.Column;
                // The halves round down, so odd spans leave a gap. For 5 columns by 3 lines, each
                // quarter is 2 columns by 1 line, which covers only 4 by 2 of the parent.
                int num2 = source.ColumnSpan / 2;
                int num3 = source.LineSpan / 2;
                int num4 = GetSpan(a);
                FluentList style = (FluentList)GetStyle(a);
                // Children are appended in a fixed order: at the start, shifted by num2 columns,
                // shifted by num3 rows, then shifted by both.
                a.GetChildNodes().Add(new TreeNode2(MakeBox(source.Start, num3, num2), num4, style));
                a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(num, checked(column + num2)), num3, num2), num4, style));
                a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), column), num3, num2), num4, style));
                a.GetChildNodes().Add(new TreeNode2(MakeBox(new GridPosition(checked(num + num3), checked(column + num2)), num3, num2), num4, style));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextRange GetBox(object a)
        {
            // The cast throws InvalidCastException for anything that is not a TreeNode2, and
            // GetSpan and GetStyle do the same.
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
