/*
 * Turns runtime values into literal text for DataTable filter and expression strings, and builds
 * comparison and LIKE fragments from it. FormatByType picks a formatter by the value's runtime
 * type, and the comparison helpers, FormatWithArgs and ReplaceTokens all go through it. As a
 * result, strings are quoted with their embedded quotes doubled, numbers use invariant culture and
 * DBNull becomes NULL. ReplaceTokens puts a row's column values into a template, and
 * FormatWithArgs evaluates the result with Compute on one shared static table. GetDistinctValues
 * and BuildIntervalTable copy sorted or date-spaced rows into new tables.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Windows;
using SlimDX;

namespace DataFormatting
{
	public class ValueFormatter
	{
		/// <summary>
		/// Holds no data and is used only for its Compute method; it is created once in the static
		/// constructor.
		/// </summary>
		static System.Data.DataTable expressionTable;

		//string
		public static string FormatDate(DateTime a)
		{
			
			// Fixed year-month-day order with 24-hour time keeps the literal independent of the
			// current culture's date format.
			return "#" + a.ToString("yyyy-MM-dd HH:mm:ss") + "#";
			
		}
		public static string FormatInt(int a)
		{
			return a.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
		}
		public static string FormatLong(long a)
		{
			return a.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
		}
		public static string FormatFloat(float a)
		{
			// Invariant culture always writes a period as the decimal separator, so 1.5 stays
			// "1.5" even where the current culture would write "1,5".
			return a.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
		}
		public static string FormatDouble(double a)
		{
			return a.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
		}
		public static string FormatDecimal(decimal a)
		{
			return a.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
		}
		public static string FormatBool(bool a)
		{
			return a.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		public static string FormatTextValue(object a)
		{
			// The cast throws for any non-string argument. Doubling quotes keeps the literal
			// closed, so it's becomes 'it''s'.
			a = ((string)a).Replace("'", "''");
			return "'" + a + "'";
		}
		public static string FormatChar(char a)
		{
			return FormatTextValue(a.ToString());
		}
		public static string FormatNull(object a)
		{
			return "NULL";
		}
		/// <summary>
		/// A null reference matches none of the checks, so it throws BaseFault, as do other types
		/// such as short or byte; only DBNull maps to NULL.
		/// </summary>
		public static string FormatByType(object a)
		{
			string csConvStr = "";
			if(a is Char)
			{
				csConvStr = FormatChar((char)a);
			}
			else if (a is Boolean)
			{
				csConvStr = FormatBool((bool)a);
			}
			else if (a is DBNull)
			{
				csConvStr = FormatNull(a);
			}
			else if (a is DateTime)
			{
				csConvStr = FormatDate((DateTime)a);
			}
			else if (a is Decimal)
			{
				csConvStr = FormatDecimal((Decimal)a);
			}
			else if ((a is Double))
			{
				csConvStr = FormatDouble((Double)a);
			}
			else if ((a is Single))
			{
				csConvStr = FormatFloat((Single)a);
			}
			else if ((a is Int32))
			{
				csConvStr = FormatInt((Int32)a);
			}
			else if ((a is Int64))
			{
				csConvStr = FormatLong((Int64)a);
			}
			else if ((a is String))
			{
				csConvStr = FormatTextValue((string)a);
			}
			else {
				throw new FaultBase.BaseFault("ObjectConv");
			}
			return csConvStr;
		}
		public static string ConcatFormattedBefore(object a, object b)
		{
			string c = Localization3.StringTable.GetFormatName(215056) + (string)b + Localization3.StringTable.GetFormatName(215062);
			return (string)a + " LIKE " + FormatTextValue(c);
		}
		public static string ConcatWithTail(object a, object b)
		{
			// Prefix match: name and "ab" give name LIKE 'ab%'.
			string c = (string)b + "%";
			return (string)a + " LIKE " + FormatTextValue(c);
		}

		public static string AppendFormattedValue(object a, object b)
		{
			return (string)a + " > " + FormatByType(b);
		}
		public static string AppendSeparatedValue(object a, object b)
		{
			
			return (string)a + " < " + FormatByType(b);
		}
		
		public static bool AreValuesEqual(object a, object b)
		{
			// Two DBNull values count as equal here, and DBNull never equals any other value.
			if (a == DBNull.Value && b == DBNull.Value)
			{
				return true;
			}
			if (a == DBNull.Value || b == DBNull.Value)
			{
				return false;
			}
			return a.Equals(b);

		}
		/// <summary>
		/// Returns one column b holding each distinct value of table a, in sorted order; when c is
		/// true, d is placed first.
		/// </summary>
		public static System.Data.DataTable GetDistinctValues(object a, object b, bool c, object d)
		{
			System.Data.DataTable newDt = new System.Data.DataTable();
			newDt.Columns.Add((string)b, ((System.Data.DataTable)a).Columns[(string)b].DataType);
			if (c)
			{
				newDt.Rows.Add(d);
			}
			object val = d;
			// The empty filter selects every row, sorted by column b, so equal values sit next to
			// each other and only need comparing with the previous value.
			System.Data.DataRow[] drs = ((System.Data.DataTable)a).Select("", (string)b);
			System.Data.DataRow dr;
			for(int i=0;i<drs.Length;i++)
			{
				dr = drs[i];
				// val starts as d, so with c true a first sorted value equal to d isn't added
				// twice; with d null the first row is always added.
				if (val == null || !AreValuesEqual(val, dr[(string)b]))
				{
					val = dr[(string)b];
					newDt.Rows.Add(val);
				}
			}
			return newDt;
		}
		/// <summary>
		/// 按日期列每隔指定月数分段,返回结果DATATABLE,每段一行,只含指定列
		/// </summary>
		/// <param name="a">数据源</param>
		/// <param name="b">要复制的列名</param>
		/// <param name="c">指定的日期计算段</param>
		/// <param name="d">间隔月数</param>
		/// <param name="e">时间单位,僅支持按月</param>
		public static System.Data.DataTable BuildIntervalTable(object a, object b, object c, int d, enmTime e)
		{
			System.Data.DataView view = (System.Data.DataView)a;
			object[] columns = (object[])b;
			System.Data.DataTable newDt = null;
			DateTime val;
			System.Data.DataRow dr = null;
			System.Data.DataRow newRow;

			newDt = new System.Data.DataTable();
			for (int i = 0; i < columns.Length; i++)
			{
				newDt.Columns.Add(new System.Data.DataColumn((string)columns[i], view.Table.Columns[(string)columns[i]].DataType));
			}
			if (view.Count <= 0)
			{
				return newDt;
			}
			// The first row is always copied, and its date becomes the anchor that later rows are
			// measured from.
			val = (DateTime)view[0][(string)c];
			newRow = newDt.NewRow();
			for (int k = 0; k < columns.Length; k++)
			{
				newRow[(string)columns[k]] = view[0][(string)columns[k]];
			}
			newDt.Rows.Add(newRow);
			for (int j = 1; j < view.Count; j++)
			{
				dr = view[j].Row;
				DateTime time = (DateTime)dr[(string)c];
				// The unit is checked inside the loop, so a view with zero or one row never
				// throws, whatever e is.
				if (e != enmTime.MON)
				{
					throw new ApplicationException("僅支持按月");
				}
				// With d = 3, rows for which MonthsBetween gives 0, 1 or 2 are skipped. The last
				// row is always copied, even when it is closer than d months.
				if (DateDifferences.DateDifferenceCalculator.MonthsBetween(time, val) < d && j + 1 != view.Count)
				{
					continue;
				}
				// The anchor moves forward by exactly d months rather than to the copied row's
				// date, so later gaps are measured from a regular step.
				val = val.AddMonths(d);
				newRow = newDt.NewRow();
				for (int k = 0; k < columns.Length; k++)
				{
					newRow[(string)columns[k]] = dr[(string)columns[k]];
				}
				newDt.Rows.Add(newRow);
			}
			return newDt;
		}

		
		public static object FormatWithArgs(object a, params object[] parameters)
		{

			object[] csConvStrArr = null;
			// When called with an explicit null, as ReplaceTokens does, a is evaluated unchanged
			// without any string.Format step.
			if (parameters != null)
			{
				// The formatted literals fill the {0}, {1}… placeholders of a, e.g. "{0} + 1" with
				// 2 becomes "2 + 1".
				csConvStrArr = new string[parameters.Length];
				for (int i = 0; i < parameters.Length;i++ )
				{
					csConvStrArr[i] = FormatByType(parameters[i]);
				}
			}
            
			string csConvStr;
			if (csConvStrArr == null)
			{
				csConvStr = (string)a;
			}
			else
			{
				csConvStr = string.Format((string)a, csConvStrArr);
			}
			
			return expressionTable.Compute(csConvStr, string.Empty);
		}
		public static object ReplaceTokens(object a, object b)
		{
			string c = (string)b;
			int i = 0;
			string d;
			for (i = 0; i < ((System.Data.DataRow)a).Table.Columns.Count;i++ )
			{
				// This pattern escapes the whole delimited name, so the delimiters are matched
				// literally.
				d = Regex.Escape(Localization3.StringTable.GetFormatName(215224) + ((System.Data.DataRow)a).Table.Columns[i].ColumnName + Localization3.StringTable.GetFormatName(215230));
				if (Regex.IsMatch(c, d, RegexOptions.IgnoreCase))
				{
					c = Regex.Replace(c, d, FormatByType(((System.Data.DataRow)a)[i]), RegexOptions.IgnoreCase);
				}
				// Here only the column name is escaped, so the surrounding table strings take
				// effect as regex syntax.
				d = Localization3.StringTable.GetFormatName(215236) + Regex.Escape(((System.Data.DataRow)a).Table.Columns[i].ColumnName) + Localization3.StringTable.GetFormatName(215244);
				if (Regex.IsMatch(c, d, RegexOptions.IgnoreCase))
				{
					c = Regex.Replace(c, d, FormatByType(((System.Data.DataRow)a)[i]), RegexOptions.IgnoreCase);
				}
			}

			
			// Every column's tokens are replaced first, and the final text is then evaluated as an
			// expression.
			return FormatWithArgs(c, null);
		}

        static ValueFormatter()
        {
            expressionTable = new System.Data.DataTable();
        }
	}
}
