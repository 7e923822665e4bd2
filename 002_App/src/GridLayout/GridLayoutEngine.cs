/*
 * Holds the merged ranges of one GridSheet in a RangeSet and lets callers add or replace ranges
 * identified by their start cell.
 */
using System;
using System.Security;
using RangeContracts;
using RangeModel;
using GridSheets;

namespace GridLayout
{
    ///<summary>
    ///グリッドの結合範囲を管理する
    ///</summary>
	public partial class GridLayoutEngine : GridLayoutBase
    {
		private GridSheet grid;

		/// <summary>
		/// 結合範囲の一覧
		///</summary>
		public RangeSet Ranges { get; private set; }

		/// <summary>
		/// 対象のグリッド
		///</summary>
		public GridSheet Grid
		{
			get { return grid; }
		}

		/// <summary>
		/// 初期化
		///</summary>
		public GridLayoutEngine(GridSheet grid)
		{
			InitializeBase(this);
			this.grid = grid;
			Ranges = new InitialState();
		}

		/// <summary>
		/// 範囲を追加する（同じ開始位置があれば置き換える）
		///</summary>
		public void AddRange(TextRange range) 
		{
			// An empty range is rejected with a localized message before any lookup is made.
			if (range.Equals(TextRange.Empty))
			{
				throw new ArgumentException(Localization3.StringTable.GetFormatName(209932));
			}
			// If a range already starts at the same cell, it is replaced rather than added, so
			// AddRange does not create a second entry with that start.
			if (Ranges.FindRangeWithStart(range.Start).HasValue)
			{
				Ranges.Update(TextRange.FromPoint(range.Start), range);
			}
			else
			{
				Ranges.Add(range);
			}
		}
			
		///<summary>
		///更新作業
		///</summary>
		public void Update(TextRange range)
		{
			TextRange? found = Ranges.FindRangeWithStart(range.Start);
			if (found.HasValue)
			{
				Ranges.Update(found.Value, range);
			}
			else
			{
				// Unlike AddRange, Update needs an existing range starting at range.Start and
				// throws an exception when there is none.
				throw new ArgumentException(string.Format("アセット{0}が見つかりませんでした", range.Start));
			}
		}

        internal static void InitializeBase(object a) { }
    }//class GridLayoutEngine
}//namespace GridLayout
