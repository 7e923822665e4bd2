namespace Matrices2
{
	/// <summary>
	/// Represents a mathematics matrix.
	/// </summary>
	// Serializable like the MatrixWrapper that holds it, so a copied map survives the clipboard.
	[System.Serializable]
	public abstract partial class MatrixBase
	{
		private int m_rows;

		/// <summary>
		/// Gets or sets the value of a specified position.
		/// </summary>
		/// <param name="row">Row to get or set the value.</param>
		/// <param name="column">Column to get or set the value.</param>
		/// <returns>The value of the specified position.</returns>
		public abstract double this[int row, int column]
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the current matrix as an <see cref="ArrayMatrices.ArrayMatrix"/>.
		/// </summary>
		/// <returns>The current matrix as an array matrix.</returns>
		public abstract ArrayMatrices.ArrayMatrix ToArrayMatrix();

		/// <summary>
		/// Gets the number of rows in the matrix.
		/// </summary>
		public int GetRows()
		{
			return m_rows;
		}

		private void SetRows(int value)
		{
			m_rows = value;
		}

		/// <summary>
		/// Gets the number of columns in the matrix.
		/// </summary>
		public int Columns
		{
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="rows">Number of rows.</param>
		/// <param name="columns">Number of columns.</param>
		protected MatrixBase(int rows, int columns)
		{
			// Initialization runs before any field is set, so it happens even if a derived
			// constructor later throws.
			ReportError();
			RegisterInstance(this);

			// Rows and columns are stored as given, with no check for zero or negative sizes.
			SetRows(rows);
			Columns = columns;
		}

		public double GetMinimum()
		{
			int count, index;
			double minimum = this[0, 0];

			for (count = 0; count < GetRows(); count++)
                for (index = 0; index < Columns; index++)
                    if (minimum > this[count, index])
                        minimum = this[count, index];

			return minimum;
		}

		public double GetMaximum()
		{
			int count, index;
			double maximum = this[0, 0];

			for (count = 0; count < GetRows(); count++)
                for (index = 0; index < Columns; index++)
                    if (maximum < this[count, index])
						maximum = this[count, index];

			return maximum;
		}

        /// <summary>
        /// Subtracts the second matrix from this one.
        /// </summary>
        /// <param name="a">Matrix to substract another one.</param>
        /// <param name="b">Matrix to be subtracted from another one.</param>
        /// <returns>The matrix of the subtration.</returns>
		public static MatrixBase operator -(MatrixBase a, MatrixBase b)
		{
			// The result takes its size from a alone, so every cell of a is visited and b is read
			// at the same positions.
			MatrixBase result = new ArrayMatrices.ArrayMatrix(a.GetRows(), a.Columns);

			for (int count = 0; count < a.GetRows(); count++)
				for (int index = 0; index < a.Columns; index++)
					result[count, index] = a[count, index] - b[count, index];

			return result;
		}

		public static MatrixBase operator +(MatrixBase a, MatrixBase b)
		{
			// As with subtraction, the size comes from a and each cell is the plain sum of both
			// maps.
			MatrixBase result = new ArrayMatrices.ArrayMatrix(a.GetRows(), a.Columns);

			for (int count = 0; count < a.GetRows(); count++)
				for (int index = 0; index < a.Columns; index++)
					result[count, index] = a[count, index] + b[count, index];

			return result;
		}

		/// <summary>
		/// Raises each cell of a by b percent of itself: a = 200 and b = 10 give 200 + 200 / 100 *
		/// 10 = 220.
		/// </summary>
		public static MatrixBase AddScaled(MatrixBase a, MatrixBase b)
		{
			MatrixBase result = new ArrayMatrices.ArrayMatrix(a.GetRows(), a.Columns);

			for (int count = 0; count < a.GetRows(); count++)
				for (int index = 0; index < a.Columns; index++)
					result[count, index] = a[count, index] + a[count, index] / 100 * b[count, index];

			return result;
		}

		/// <summary>
		/// Gets the difference between this matrix and another one, dividing their values.
		/// </summary>
		/// <param name="a">Matrix to calculate the difference to another one.</param>
		/// <param name="b">Matrix that will be used to calculate the difference.</param>
		/// <returns>The matrix that represents the difference between them.</returns>
		public static MatrixBase operator %(MatrixBase a, MatrixBase b)
		{
			// Each cell becomes the percentage change of a relative to b: a = 110 and b = 100 give
			// (110 - 100) / 100 * 100 = 10.
			MatrixBase result = new ArrayMatrices.ArrayMatrix(a.GetRows(), a.Columns);

			for (int count = 0; count < a.GetRows(); count++)
				for (int index = 0; index < a.Columns; index++)
				{
					double difference = (a[count, index] - b[count, index]) / b[count, index];

					// Only 0 / 0 gives NaN, which is stored as 0; a nonzero a over a zero b still
					// yields an infinity.
					result[count, index] = (double.IsNaN(difference) ? 0 : difference * 100);
				}

			return result;
		}

		internal static bool ReturnsTrue() => true;

		internal static bool ReturnsFalse() => false;

		internal static void ReportError()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void RegisterInstance(object a) { }
	}
}
