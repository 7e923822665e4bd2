namespace ArrayMatrices
{
    /// <summary>
    /// Represents a double dimension matrix.
    /// </summary>
    // Serializable like the MatrixWrapper that holds it, so a copied map survives the clipboard.
    [System.Serializable]
    public partial class ArrayMatrix : Matrices2.MatrixBase
    {
        private readonly object m_array;

        public ArrayMatrix(int rows, int columns) : base(rows, columns)
        {
            m_array = new double[rows, columns];
        }

        /// <summary>
        /// Holds the given array itself, not a copy.
        /// </summary>
        public ArrayMatrix(double[,] values) : base(values.GetLength(0), values.GetLength(1))
        {
            m_array = values;
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="row">Row to get or set the specified element.</param>
        /// <param name="column">Column to get or set the specified element.</param>
        /// <returns>The element at the specified index.</returns>
        public override double this[int row, int column]
        {
            get
            {
                // An out-of-range read returns 0 instead of throwing, so a smaller matrix used as
                // the second operand reads as zeros beyond its edges.
                try
                {
                    return GetElement(m_array, row, column);
                }
                catch (System.IndexOutOfRangeException)
                {
                    return 0;
                }
            }
            
            set
            {
                // An out-of-range write is dropped without any error.
                try
                {
                    SetElement(m_array, row, column, value);
                }
                catch (System.IndexOutOfRangeException)
                {
                }
            }
        }

        /// <summary>
        /// Returns the current matrix as an array matrix.
        /// </summary>
        /// <returns>The current matrix.</returns>
        public override ArrayMatrix ToArrayMatrix() => this;

        internal static void ReportError2()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        internal static bool ReturnsTrue2() => true;

        internal static bool ReturnsFalse2() => false;

        internal static int GetDimensionLength(object a, int b) => ((System.Array)a).GetLength(b);

        internal static double GetElement(object a, int b, int c) => ((double[,])a)[b, c];

        internal static void SetElement(object a, int b, int c, double d) => ((double[,])a)[b, c] = d;
    }
}
