/*
 * Wraps a MatrixBase that is stored as a plain object and exposes it through instance members and
 * operators. Each member casts the stored value back to MatrixBase and forwards the work to a
 * static helper at the bottom of the class. Every constructor runs Initialize and then Attach
 * before the readonly field is assigned, so the wrapped matrix is fixed once construction ends.
 * Formatting, clamping, clearing and inverting go through Matrices3.MatrixExtensions. Arithmetic
 * uses the MatrixBase operators and returns a new MatrixWrapper.
 */
using System;
using System.Windows;
using System.Resources;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml.Serialization;
using Matrices2;

namespace App.Graphing.Matrices
{
    [Serializable()]
    public partial class MatrixWrapper : IDisposable
    {
        #region Variables
        /// <summary>
        /// Typed as object, so each helper casts it to MatrixBase on every use.
        /// </summary>
        readonly object matrix;
        #endregion

        public ArrayMatrices.ArrayMatrix GetMatrix()
        {
            // Converts through ToArrayMatrix on every call instead of returning the field, then
            // casts that result to ArrayMatrices.ArrayMatrix.
            return (ArrayMatrices.ArrayMatrix)Unwrap(matrix);
        }

        public int GetRowCount()
        {
            return ReadRowCount(matrix);
        }

        public int Columns
        {
            get { return ReadColumns(matrix); }
        }

        #region Constructor
        public MatrixWrapper(MatrixBase source)
        {
            // AlwaysFalse returns false, so the negated guard lets Attach run every time.
            Initialize();
            if (!AlwaysFalse()) Attach(this);
            matrix = source;
        }

        public double GetMaximum()
        {
            return ReadMaximum(matrix);
        }

        public double GetMinimum()
        {
            return ReadMinimum(matrix);
        }

        public bool IsReadOnly()
        {
            return false;
        }

        public MatrixWrapper(double[,] values, int rows, int columns)
        {
            // AlwaysTrue returns true, so Initialize always runs. The stored matrix is built from
            // values alone, so its shape follows the array.
            if (AlwaysTrue()) Initialize();
            Attach(this);
            matrix = new ArrayMatrices.ArrayMatrix(values);
        }

        public MatrixWrapper(int rows, int columns)
        {
            // The || short-circuits on AlwaysTrue, so AlwaysFalse is never evaluated and
            // Initialize always runs.
            if (AlwaysTrue() || AlwaysFalse()) Initialize();
            Attach(this);
            matrix = new ArrayMatrices.ArrayMatrix(rows, columns);
        }

        public MatrixWrapper(MatrixWrapper other)
        {
            if (!AlwaysFalse())
            {
                Initialize();
                Attach(this);
            }
            // Reads other.matrix directly, so a null other throws NullReferenceException. The
            // field gets whatever ToArrayMatrix returns, not the other wrapper's stored object.
            matrix = Unwrap(other.matrix);
        }

        #endregion

        #region Indexer
        public double this[int row, int column]
        {
            // Both accessors pass row and column unchanged to the MatrixBase indexer.
            get { return ReadCell(matrix, row, column); }
            set { WriteCell(matrix, row, column, value); }
        }

        public string GetCellText(int row, int column, int decimals)
        {
            return (string)ReadText(matrix, row, column, decimals);
        }
        #endregion

        #region Methods

        public string[,] GetLabelBlock(int decimals)
        {
            return (string[,])ReadLabelBlock(matrix, decimals);
        }

        /// <summary>
        /// Forwards the bounds in the given order to MatrixExtensions.ClampCells.
        /// </summary>
        public void SetRange(double minimum, double maximum)
        {
            WriteRange(matrix, minimum, maximum);
        }

        public void Reset()
        {
            // The object that ClearStorage returns is discarded, so only changes made in place on
            // the stored matrix remain.
            ClearStorage(matrix);
        }

        public void Invert()
        {
            // The object that InvertStorage returns is discarded, so only in-place changes to the
            // stored matrix take effect.
            InvertStorage(matrix);
        }

        public void GetBounds(out double minimum, out double maximum)
        {
            // Gives the same values as GetMinimum and GetMaximum, read in that order.
            minimum = ReadMinimum(matrix);
            maximum = ReadMaximum(matrix);
        }
      

        #endregion

        #region Operator Overloading

        /// <summary>
        /// Subtraction operator
        /// </summary>
        public static MatrixWrapper operator -(MatrixWrapper left, MatrixWrapper right)
        {
            // A null argument throws NullReferenceException.
            return new MatrixWrapper((MatrixBase)SubtractObjects(((MatrixWrapper)left).matrix, ((MatrixWrapper)right).matrix));
        }

        /// <summary>
        /// Modulus operator
        /// </summary>
        public static MatrixWrapper operator %(MatrixWrapper left, MatrixWrapper right)
        {
            // Passes the stored values as they are, unlike operator +, which first converts both
            // through Unwrap. A null operand throws NullReferenceException.
            return new MatrixWrapper((MatrixBase)ModuloObjects(((MatrixWrapper)left).matrix, ((MatrixWrapper)right).matrix));
        }

        /// <summary>
        /// Addition operator
        /// </summary>
        public static MatrixWrapper operator +(MatrixWrapper left, MatrixWrapper right)
        {
            // Both operands go through ToArrayMatrix before the MatrixBase addition. The sum is
            // cast to MatrixBase and wrapped, which runs Initialize and Attach again.
            return new MatrixWrapper((MatrixBase)AddObjects(Unwrap(((MatrixWrapper)left).matrix), Unwrap(((MatrixWrapper)right).matrix)));
        }

        public static MatrixWrapper Multiply(object left, object right)
        {
            // Takes object parameters and casts them to MatrixWrapper, so any other argument type
            // throws InvalidCastException. The result comes from MatrixBase.AddScaled via
            // MultiplyObjects.
            return new MatrixWrapper((MatrixBase)MultiplyObjects(((MatrixWrapper)left).matrix, ((MatrixWrapper)right).matrix));
        }
        #endregion

        /// <summary>
        /// The body is empty, so disposing a wrapper leaves the wrapped matrix untouched.
        /// </summary>
        public void Dispose()
        {
        }


        #region Composite methods
        /// <summary>
        /// Shared by GetMatrix, the copy constructor and operator +. A value that is not a
        /// MatrixBase throws InvalidCastException here.
        /// </summary>
        internal static object Unwrap(object value) => ((MatrixBase)value).ToArrayMatrix();

        internal static bool AlwaysTrue() => true;

        internal static bool AlwaysFalse() => false;

        internal static int ReadRowCount(object value) => ((MatrixBase)value).GetRows();

        internal static int ReadColumns(object value) => ((MatrixBase)value).Columns;

        /// <summary>
        /// Reached from every constructor, so each new wrapper, including every operator result,
        /// calls Diagnostics2.Bootstrapper.Initialize.
        /// </summary>
        internal static void Initialize() { Diagnostics2.Bootstrapper.Initialize(); }

        internal static double ReadMaximum(object value) => ((MatrixBase)value).GetMaximum();

        internal static double ReadMinimum(object value) => ((MatrixBase)value).GetMinimum();

        internal static double ReadCell(object value, int row, int column) => ((MatrixBase)value)[row, column];

        internal static void WriteCell(object value, int row, int column, double cell) => ((MatrixBase)value)[row, column] = cell;

        internal static object ReadText(object value, int row, int column, int decimals) { return Matrices3.MatrixExtensions.DescribeCell(value, row, column, decimals); }

        internal static object ReadLabelBlock(object value, int decimals) { return Matrices3.MatrixExtensions.FormatCells(value, decimals); }

        internal static void WriteRange(object value, double minimum, double maximum) { Matrices3.MatrixExtensions.ClampCells(value, minimum, maximum); }

        internal static object ClearStorage(object value) { return Matrices3.MatrixExtensions.ClearCells(value); }

        internal static object InvertStorage(object value) { return Matrices3.MatrixExtensions.InvertCells(value); }

        internal static object SubtractObjects(object left, object right) { return (MatrixBase)left - (MatrixBase)right; }

        internal static object ModuloObjects(object left, object right) { return (MatrixBase)left % (MatrixBase)right; }

        internal static object AddObjects(object left, object right) { return (MatrixBase)left + (MatrixBase)right; }

        internal static object MultiplyObjects(object left, object right) { return MatrixBase.AddScaled((MatrixBase)left, (MatrixBase)right); }
        #endregion

        /// <summary>
        /// Has an empty body, so the calls to it in the constructors have no effect.
        /// </summary>
        internal static void Attach(object a) { }
    }
}
