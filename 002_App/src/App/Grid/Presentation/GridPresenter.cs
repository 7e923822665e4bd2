/*
 * Decides per cell whether a grid cell passes an optional filter, and copies cells so that each
 * copy is bound to this presenter's view. The constructor stores a view element, View reads it
 * back, and CreateViewCopy uses that getter to rebind copies. The filter is held untyped in
 * cellFilter and is cast back to CellFilter each time FilterCell runs.
 */
namespace App.Grid.Presentation
{
    public partial class GridPresenter : global::Filters.Values.ColorScheme
    {
        #region Public Methods and Operators


        public bool FilterCell(DataGridBinding.GridPropertyDescriptor column, int gridRow, object itemRow)
        {
            bool result;
            bool hasFilter;
            // When no filter is set, every cell gets false.
            hasFilter = this.cellFilter != null;
            if (hasFilter)
            {
                // cellFilter is typed as object, so it must hold a CellFilter or null; any other
                // value makes this cast throw InvalidCastException.
                result = ((GridPresenter.CellFilter)this.cellFilter)(column, gridRow, itemRow);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public global::Controls.Views.GridCell CreateViewCopy(global::Controls.Views.GridCell cell)
        {
            global::Controls.Views.GridCell copy;
            copy = (global::Controls.Views.GridCell)cell.CreateCopy();
            // The copy is bound to this presenter's view, not the source cell's view.
            copy.View = this.View;
            return copy;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Public and untyped, so any code can replace the filter between FilterCell calls.
        /// </summary>
        public object cellFilter;

        #endregion

        private object view;

        #region Constructors and Destructors
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public GridPresenter(Views2.ViewElement view)
        {
            HandleFailure();
            InitializeBase(this);
            this.view = view;
        }

        #endregion

        #region Public Properties

        public Views2.ViewElement View
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The constructor stores a ViewElement in this field, so the cast returns what the
                // constructor received.
                return (Views2.ViewElement)this.view;
            }
        }

        #endregion

        #region

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void HandleFailure()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }
        #endregion
        /// <summary>
        /// FilterCell returns this delegate's bool result unchanged.
        /// </summary>
        public delegate bool CellFilter(DataGridBinding.GridPropertyDescriptor column, int gridRow, object itemRow);
        internal static void InitializeBase(object a) { }
    }
}
