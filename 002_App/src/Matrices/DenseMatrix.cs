/*
 * Presents a block of encoded values as a row-major matrix: reads decode from the source at a
 * computed byte offset, writes go through an attached encoder, and whether an encoder is attached
 * alone decides whether writes take effect. ToArrayMatrix copies every element out, and the + and
 * * operators build a new view over the same source, offset and encoder before updating it element
 * by element.
 */
namespace Matrices
{
    using ArrayMatrices;
    using BinaryDataReading;
    using Matrices2;
    using ValueEncoding;

    public partial class DenseMatrix : MatrixBase
    {
        private readonly int offset;
        private readonly DataFormatSequence source;
        private MatrixEncoder encoder;
        private bool isReadOnly;

        /// <summary>
        /// A rows by columns view of the values that start at byte offset in the source; writes go
        /// through the encoder, and without one the view is read-only.
        /// </summary>
        public DenseMatrix(int offset, int rows, int columns, DataFormatSequence source, MatrixEncoder encoder) : base(rows, columns)
        {
            this.offset = offset;
            this.source = source;
            // Assigned through the property so IsReadOnly is derived from it; a null encoder makes
            // the view read-only.
            Encoder = encoder;
        }

        public void AttachEncoder(MatrixEncoder encoder)
        {
            Encoder = encoder;
        }

        public MatrixEncoder Encoder
        {
            get
            {
                return encoder;
            }
            set
            {
                encoder = value;
                IsReadOnly = encoder == null;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            private set
            {
                isReadOnly = value;
            }
        }

        public int GetOffset(int row, int column)
        {
            // Row-major layout: with offset 8, 3 columns and 4-byte elements, element (1, 2) sits
            // at 8 + (1*3 + 2)*4 = 28.
            return offset + (row * Columns + column) * source.GetElementSize();
        }

        public override double this[int row, int column]
        {
            get
            {
                return source.ReadValue(GetOffset(row, column));
            }
            set
            {
                // On a read-only view the assignment is dropped without error.
                if (!IsReadOnly)
                {
                    encoder.WriteValue(GetOffset(row, column), value);
                }
            }
        }

        public override ArrayMatrix ToArrayMatrix()
        {
            ArrayMatrix result = new ArrayMatrix(GetRows(), Columns);
            for (int row = 0; row < GetRows(); row++)
            {
                for (int column = 0; column < Columns; column++)
                {
                    result[row, column] = this[row, column];
                }
            }
            return result;
        }

        public static DenseMatrix operator +(DenseMatrix a, MatrixBase b)
        {
            // The result shares a's source, offset and encoder, so its writes land on the bytes a
            // reads; b must be at least a's size.
            DenseMatrix result = new DenseMatrix(a.offset, a.GetRows(), a.Columns, a.source, a.encoder);
            for (int row = 0; row < a.GetRows(); row++)
            {
                for (int column = 0; column < a.Columns; column++)
                {
                    result[row, column] = result[row, column] + b[row, column];
                }
            }
            return result;
        }

        public static DenseMatrix operator *(DenseMatrix a, MatrixBase b)
        {
            // Same shared view as in +; the product is taken element by element, not as a matrix
            // product.
            DenseMatrix result = new DenseMatrix(a.offset, a.GetRows(), a.Columns, a.source, a.encoder);
            for (int row = 0; row < a.GetRows(); row++)
            {
                for (int column = 0; column < a.Columns; column++)
                {
                    // Each element becomes x*b. For example, x = 2 and b = 3 gives 6.
                    result[row, column] = result[row, column] * b[row, column];
                }
            }
            return result;
        }
    }
}
