using System;
using Localization3;

namespace CellAddressing
{
    /// <summary>
    /// Текстовая позиция.
    /// </summary>
    [Serializable]
    public struct GridPosition
    {
        public const int Unset = -1;
        
        int row;
        int column;
        
        /// <summary>
        /// Empty uses -1 for both row and column, the same value as Unset, so IsEmpty is true only
        /// when both parts are -1.
        /// </summary>
        public static readonly GridPosition Empty = new GridPosition(-1, -1);

		/// <summary>
        /// Создает экземпляр.
        /// </summary>
        public GridPosition(int a, int b)
        {
            // The first argument is the row and the second the column, so new GridPosition(3, 5)
            // is row 3, column 5.
            column = b;
            row = a; 
        }
        
        /// <summary>
        /// Возвращает индекс строки.
        /// </summary>
        public int GetRow()
		{
			return row;
		}
        
        /// <summary>
        /// Возвращает индекс колонки.
        /// </summary>
        public int Column
        {
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Проверяет на пустышку.
		/// </summary>
        public bool IsEmpty()
        {
			return EqualsPosition(Empty);
        }
        
        /// <summary>
        /// Получить хэш.
        /// </summary>
        public override int GetHashCode()
		{
			// Only the row feeds the hash, so positions that differ only by column share a bucket;
			// equal positions still hash alike.
			return GetRow();
		}
        
        /// <summary>
        /// Вычисляет равенство.
        /// </summary>
        public bool EqualsPosition(GridPosition a)
		{
			return column == a.column && row == a.row;
		}
        
        /// <summary>
        /// Вычисляет равенство.
        /// </summary>
        public override bool Equals(object a)
		{
			// Null or any other type is never equal.
			if (!(a is GridPosition))
				return false;
			return EqualsPosition((GridPosition)a);
		}
        
        /// <summary>
        /// Вычисляет равенство.
        /// </summary>
        public static bool operator==(GridPosition a, GridPosition b)
        {
            return a.EqualsPosition(b);
        }
        
        public static bool operator!=(GridPosition a, GridPosition b)
        {
			return !a.EqualsPosition(b);
        }
        
        /// <summary>
        /// Вернуть текстовое представление.
        /// </summary>
        public override string ToString()
		{
			return GetRow() + StringTable.GetFormatName(217848) + Column;
		}
        
        /// <summary>
		/// Вычисляет минимум.
        /// </summary>
        public static GridPosition Min(GridPosition a, GridPosition b)
		{
			int resultRow;
			int resultColumn;
			
			bool flag;
			
			// On a tie b's value is taken, which equals a's, so the order of the arguments does
			// not change the result.
			flag = a.GetRow() >= b.GetRow();
			
			if(flag)
			{
				resultRow = b.GetRow();
			}
			else
			{
				resultRow = a.GetRow();
			}
			
			flag = a.Column >= b.Column;
			
			if(flag)
			{
				resultColumn = b.Column;
			}
			else
			{
				resultColumn = a.Column;
			}
			
			return new GridPosition(resultRow, resultColumn);
		}
        
		/// <summary>
		/// Вычисляет максимум.
		/// </summary>
        public static GridPosition Max(GridPosition a, GridPosition b)
		{
			int resultRow;
			int resultColumn;
			
			bool flag;
			
			flag = a.GetRow() <= b.GetRow();
			
			if(flag)
			{
				resultRow = b.GetRow();
			}
			else
			{
				resultRow = a.GetRow();
			}
			
			flag = a.Column <= b.Column;
			
			if(flag)
			{
				resultColumn = b.Column;
			}
			else
			{
				resultColumn = a.Column;
			}

			return new GridPosition(resultRow, resultColumn);

		}
    }
}
