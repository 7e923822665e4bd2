/*
 * Adapts a checked list to per-row values supplied by a delegate. GetValue reads each row's cell
 * through the assignable ValueGetter. Evaluate hands text searches to the shared VirtualRowSource
 * search routine with this binding as the row source, so a search sees the same values GetValue
 * returns.
 */
namespace Rendering4
{
    public class ColumnBinding : Platform.VirtualRowSource
    {
        private Platform.RowGetter _valueGetter;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ColumnBinding(Platform.CheckedListBase list) : base(list)
        { }

        public Platform.RowGetter ValueGetter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => _valueGetter;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => _valueGetter = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetValue(int rowIndex)
        {
            // Stays null when no getter has been assigned, so every row reads as null until
            // ValueGetter is set.
            object cellValue = null;
            if (ValueGetter != null)
                cellValue = ValueGetter(rowIndex);
            return cellValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int Evaluate(string searchString, int startIndex, int searchFlags, Columns.ListColumn searchColumns)
        {
            return Platform.VirtualRowSource.FindRowStartingWith(searchString, startIndex, searchFlags, searchColumns, this);
        }
    }
}
