using System;
using System.Collections.Generic;
using Matrices2;
using ArrayMatrices;
using ValueResolution;
using ConditionalResolution;

namespace Matrices3
{
    /// <summary>
    /// Every method extends object, so it shows up on any value, and a wrong source type only fails
    /// at run time through a cast.
    /// </summary>
    public static class MatrixExtensions
    {
        #region GetRow
        /// <summary>
        /// Возвращает строку в матрице
        /// </summary>
        /// <typeparam name="T">Тип данных в матрице</typeparam>
        /// <param name="source">Матрица</param>
        /// <param name="row">Индекс строки</param>
        /// <returns>Строка в матрице</returns>
        public static IEnumerable<T> GetRow<T>(this object source, int row)
        {
            // Every cell is visited for the predicate, so reading one row of an n×m matrix costs
            // n·m checks. A row index outside the matrix gives an empty sequence and does not
            // throw.
            return source.WhereCells<T>((i, j) => i == row);
        }
        #endregion
        #region GetColumn
        /// <summary>
        /// Возвращает столбец в матрице
        /// </summary>
        /// <typeparam name="T">Тип данных в матрице</typeparam>
        /// <param name="source">Матрица</param>
        /// <param name="col">Номер столбца</param>
        /// <returns>Столбец в матрице</returns>
        public static IEnumerable<T> GetColumn<T>(this object source, int col)
        {
            // A column index outside the matrix gives an empty sequence, and the whole matrix is
            // still scanned.
            return source.WhereCells<T>((i, j) => j == col);
        }
        #endregion
        #region GetRowValues
        /// <summary>
        /// Возвращает строку в матрице
        /// </summary>
        /// <param name="source">Матрица</param>
        /// <param name="row">Индекс строки</param>
        /// <returns>Строка в матрице</returns>
        public static IEnumerable<double> GetRowValues(this object source, int row)
        {
            return source.WhereCellValues((i, j) => i == row);
        }
        #endregion
        #region GetColumnValues
        /// <summary>
        /// Возвращает столбец в матрице
        /// </summary>
        /// <param name="source">Матрица</param>
        /// <param name="col">Номер столбца</param>
        /// <returns>Столбец в матрице</returns>
        public static IEnumerable<double> GetColumnValues(this object source, int col)
        {
            return source.WhereCellValues((i, j) => j == col);
        }
        #endregion

        #region WhereCells
        /// <summary>
        /// Возвращает элементы матрицы, удовлетворяющие условию
        /// </summary>
        /// <typeparam name="T">Тип данных в матрице</typeparam>
        /// <param name="source">Матрица</param>
        /// <param name="predicate">Условие</param>
        /// <returns>Искомые элементы</returns>
        public static IEnumerable<T> WhereCells<T>(this object source, Func<int, int, bool> predicate)
        {
            // The source must be a T[,] with exactly the requested T, or the cast throws
            // InvalidCastException. Since the method is an iterator, the cast only runs on the
            // first MoveNext, not when WhereCells is called.
            var mtrx = (T[,])source;

            // Проходим по всем строкам и столбцам
            for (int i = 0; i < mtrx.GetLength(0); i++)
                for (int j = 0; j < mtrx.GetLength(1); j++)
                    // Выполняем условие
                    if (predicate(i, j))
                        yield return mtrx[i, j];
        }
        #endregion
        #region WhereCellValues
        /// <summary>
        /// Возвращает элементы матрицы, удовлетворяющие условию
        /// </summary>
        /// <param name="source">Матрица</param>
        /// <param name="predicate">Условие</param>
        /// <returns>Искомые элементы</returns>
        public static IEnumerable<double> WhereCellValues(this object source, Func<int, int, bool> predicate)
        {
            // This cast only runs once enumeration starts, so a source that is not a MatrixBase
            // fails on first use rather than at the call.
            var mtrx = (MatrixBase)source;

            // Проходим по всем строкам и столбцам
            for (int i = 0; i < mtrx.GetRows(); i++)
                for (int j = 0; j < mtrx.Columns; j++)
                    // Выполняем условие
                    if (predicate(i, j))
                        yield return mtrx[i, j];
        }
        #endregion
        #region GetRows
        /// <summary>
        /// Возвращает все строки исходной матрицы
        /// </summary>
        /// <typeparam name="T">Тип данных в матрице</typeparam>
        /// <param name="source">Матрица</param>
        /// <returns>Строки</returns>
        public static IEnumerable<IEnumerable<T>> GetRows<T>(this object source)
        {
            // Each row is copied into its own List, so a later change to the array does not change
            // a row already yielded. An array with zero rows gives an empty sequence.
            var arr = (T[,])source;

            // Проходим по всем строкам
            for (int i = 0; i < arr.GetLength(0); i++)
                yield return new List<T>(arr.GetRow<T>(i));
        }
        #endregion

        #region DescribeCell
        /// <summary>
        /// Возвращает текстовое описание ячейки матрицы
        /// </summary>
        /// <param name="source">Исходная матрица</param>
        /// <param name="row">Индекс строки</param>
        /// <param name="place">Индекс столбца</param>
        /// <param name="i">Номер, выводимый в описании (не меньше 2)</param>
        /// <returns>Ячейка в виде текста</returns>
        public static string DescribeCell(this object source, int row, int place, int i)
        {
            // Номер меньше 2 заменяется на 2
            if (i < 2)
            {
                // Any number below 2, including zero and negatives, is printed as 2, so
                // DescribeCell(m, 0, 0, -1) prints "  [2] = ...".
                i = 2;
            }

            // The source must be a MatrixBase, or the cast inside GetCell throws
            // InvalidCastException. The cell is read again for the text, so both reads see the
            // same value only if nothing changes it in between.
            if (GetCell(source, row, place) >= 0)
            {
                // Casting to uint drops the fractional part, so 3.7 prints as 3. Only values of
                // zero or more reach this branch.
                return $"  [{i}] = {(uint)GetCell(source, row, place)}";
            }
            else
            {
                // Negative values are written by absolute value, so -5 and 5 print the same text,
                // "  [2] = 5" when i is 2. The Math.Abs result is double, so the uint cast drops
                // any fraction.
                return $"  [{i}] = {(uint)Math.Abs(GetCell(source, row, place))}";
            }
        }
        #endregion

        #region FormatCells
        /// <summary>
        /// Возвращает текстовые описания всех ячеек матрицы
        /// </summary>
        public static string[,] FormatCells(this object source, int i)
        {
            // Создаем матрицу
            string[,] matrix = new string[GetRowCount(source), GetColumnCount(source)];

            // Проходим по всем строкам
            for (int row = 0; row < GetRowCount(source); row++)
            {
                // Проходим по всем столбцам
                for (int place = 0; place < GetColumnCount(source); place++)
                    matrix[row, place] = source.DescribeCell(row, place, i);
            }

            // Возвращаем матрицу
            return matrix;
        }
        #endregion

        #region ClampCells
        /// <summary>
        /// Ограничивает значения матрицы заданным диапазоном
        /// </summary>
        /// <param name="source">Исходная матрица</param>
        /// <param name="min">Нижняя граница</param>
        /// <param name="max">Верхняя граница</param>
        public static void ClampCells(this object source, double min, double max)
        {
            // Проходим по всем строкам
            for (int row = 0; row < GetRowCount(source); row++)
            {
                // Проходим по всем столбцам
                for (int place = 0; place < GetColumnCount(source); place++)
                {
                    // Ограничиваем сверху
                    if (GetCell(source, row, place) > max)
                    {
                        // The cell is read again before the lower check, so a value above max is
                        // compared with min after it has been set. When min > max, a value above
                        // max ends as min, because the lower check runs second.
                        SetCell(source, row, place, max);
                    }

                    // Ограничиваем снизу
                    if (GetCell(source, row, place) < min)
                    {
                        // With min <= max, each cell ends inside [min, max]. NaN fails both
                        // comparisons and stays NaN. The matrix is changed in place and nothing is
                        // returned.
                        SetCell(source, row, place, min);
                    }
                }
            }
        }
        #endregion

        #region ClearCells
        /// <summary>
        /// Sets every cell of the matrix to zero, in place, and returns it.
        /// </summary>
        public static object ClearCells(this object source)
        {
            for (int row = 0; row < GetRowCount(source); row++)
                for (int place = 0; place < GetColumnCount(source); place++)
                    SetCell(source, row, place, 0);
            return source;
        }
        #endregion

        #region InvertCells
        /// <summary>
        /// Changes the sign of every cell of the matrix, in place, and returns it.
        /// </summary>
        public static object InvertCells(this object source)
        {
            for (int row = 0; row < GetRowCount(source); row++)
                for (int place = 0; place < GetColumnCount(source); place++)
                    SetCell(source, row, place, -GetCell(source, row, place));
            return source;
        }
        #endregion

        #region Rotate180
        /// <summary>
        /// Поворачивает матрицу на 180 градусов
        /// </summary>
        /// <param name="source">Матрица</param>
        /// <returns>Повернутая матрица</returns>
        public static MatrixBase Rotate180(this object source)
        {
            // Создаем матрицу
            var matrix = new double[GetRowCount(source), GetColumnCount(source)];

            // Проходим по всем строкам
            for (int row = 0; row < GetRowCount(source); row++)
            {
                // Проходим по всем столбцам
                for (int place = 0; place < GetColumnCount(source); place++)
                    matrix[row, place] = GetCell(source, GetRowCount(source) - row - 1, GetColumnCount(source) - place - 1);
            }

            // Возвращаем матрицу
            return new ArrayMatrix(matrix);
        }
        #endregion
        #region Transpose
        /// <summary>
        /// Транспонирует матрицу
        /// </summary>
        /// <param name="source">Матрица</param>
        /// <returns>Транспонированная матрица</returns>
        public static MatrixBase Transpose(this object source)
        {
            // Создаем матрицу
            var matrix = new double[GetColumnCount(source), GetRowCount(source)];

            // Проходим по всем строкам
            for (int place = 0; place < GetRowCount(source); place++)
            {
                // Проходим по всем столбцам
                for (int row = 0; row < GetColumnCount(source); row++)
                    matrix[row, place] = GetCell(source, place, row);
            }

            // Возвращаем матрицу
            return new ArrayMatrix(matrix);
        }
        #endregion

        #region SelectWhere
        /// <summary>
        /// Starts a ValueResolver over any input and adds its first rule from func and res. Further
        /// rules are chained on the object this returns.
        /// </summary>
        public static ValueResolver<TIn, TOut> SelectWhere<TIn, TOut>(this object input, Func<TIn, bool> func, object res)
        {
            var fluent = new ValueResolver<TIn, TOut>((TIn)input);
            return fluent.AddRule(func, (TOut)res);
        }
        #endregion

        #region SelectWhereMapped
        /// <summary>
        /// Like SelectWhere, except the result for a matching rule is worked out from the input by
        /// res instead of being a fixed value.
        /// </summary>
        public static ConditionalResolver<TIn, TOut> SelectWhereMapped<TIn, TOut>(this object input, Func<TIn, bool> func, Func<TIn, TOut> res)
        {
            var fluent = new ConditionalResolver<TIn, TOut>((TIn)input);
            return fluent.AddRule(func, res);
        }
        #endregion

        #region Helpers
        internal static double GetCell(object source, int row, int column) => ((MatrixBase)source)[row, column];
        internal static int GetRowCount(object source) => ((MatrixBase)source).GetRows();
        internal static int GetColumnCount(object source) => ((MatrixBase)source).Columns;
        internal static void SetCell(object source, int row, int column, double value) => ((MatrixBase)source)[row, column] = value;
        #endregion
    }
}
