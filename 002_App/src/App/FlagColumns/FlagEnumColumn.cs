using System;
using System.Collections;
using System.Collections.Generic;
using Columns;
using Filters.Rules;

namespace App.FlagColumns
{
    /// <summary>
    /// Column formatter that maps combined flag cluster values to display texts.
    /// </summary>
    public class FlagEnumColumn : ColumnFormatting.ColumnFormatter
    {

        #region "Protected Declaration Members"

        private object _bitValues;
        private object _names;

        #endregion

        #region "prop vars"

        // bit values as long []
        public long[] GetBitValues()
        {
            // Throws NullReferenceException in callers until SetGroups has stored the arrays.
            return (long[])_bitValues;
        }
        // bit values as long []
        private void SetBitValues(long[] bitValues)
        {
            _bitValues = bitValues;
        }

        // display texts as string []
        public string[] GetNames()
        {
            return (string[])_names;
        }
        // display texts as string []
        private void SetNames(string[] names)
        {
            _names = names;
        }

        #endregion

        #region "initialization"

        /// <summary>
        /// Sets the bit values and their display texts.
        /// </summary>
        /// <param name="bitValues">long[] bit values</param>
        /// <param name="names">string[] display texts</param>
        /// <exception cref="System.ArgumentNullException">bitValues cannot be null or empty</exception>
        /// <exception cref="System.ArgumentNullException">names cannot be null or empty</exception>
        /// <exception cref="System.ArgumentException">bitValues and names must have the same # members</exception>
        private void SetGroups(long[] bitValues, string[] names)
        {
            if (bitValues == null || bitValues.Length == 0) throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(178284));
            if (names == null || names.Length == 0) throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(178298));
            // Bit values and names are paired by index, so both arrays must be the same length.
            bool IsValid = (bitValues.Length == names.Length);
            if (!IsValid) throw new System.ArgumentException(Localization3.StringTable.GetFormatName(178322), Localization3.StringTable.GetFormatName(178434));
            // Both arrays are stored only after all checks pass, so a rejected call leaves the
            // previous pair in place.
            SetBitValues(bitValues);
            SetNames(names);
        }
        #endregion

        #region "methods"

        /// <param name="row">row whose column value is read</param>
        /// <returns>list of the bit values contained in the row's cluster value</returns>
        /// <exception cref="System.InvalidCastException">ignored thrown from convert types</exception>
        /// <exception cref="System.FormatException">ignored thrown from Convert.ToInt64</exception>
        public override object GetValue(object row)
        {
            System.Collections.Generic.List<long> result = new System.Collections.Generic.List<long>();
            try
            {
                // convert column value to long
                long value = System.Convert.ToInt64(((ListColumn)Column).GetValue(row));
                // look for all bits described in cluster - bitwise and bits
                foreach (long bit in GetBitValues())
                    if ((bit & value) == bit) result.Add(bit);
                return result;
            }
            catch (System.InvalidCastException e)
            {
                // A value that cannot be converted yields the flags found so far, which is an
                // empty list, instead of failing the grid.
                System.Diagnostics.Debug.Write(e);
                return result;
            }
            catch (System.FormatException e)
            {
                System.Diagnostics.Debug.Write(e);
                return result;
            }
        }
        
        /// <param name="record">cluster record to format</param>
        /// <returns>text formatted with the name matching the cluster key, or with the key itself</returns>
        public override string FormatCluster(ClusterRecord record)
        {
            string result  = null;
            long clusterKey = System.Convert.ToInt64((record.ClusterKey));
            int i;
            for (i = 0; i < GetBitValues().Length; i++)
            {
                // Only an exact match picks a name, so a key of 6 built from flags 2 and 4 shows
                // as the number 6 unless 6 itself has an entry.
                if (clusterKey == GetBitValues()[i])
                {
                    result = (string)FormatWithPattern(record, GetNames()[i]);
                    break;
                }
            }
            // The loop ends with i equal to the length only when nothing matched, which selects
            // the numeric fallback.
            if (i >= GetBitValues().Length)
            {
                // The raw key is formatted with the current UI culture, the same culture the
                // display texts are shown in.
                result = (string)FormatWithPattern(record, clusterKey.ToString
                        (System.Globalization.CultureInfo.CurrentUICulture));
            }
            return result;
        }
        /// <param name="items">items to enumerate</param>
        /// <returns>filter enumerating the items by their contained bit values</returns>
        public override Filter CreateRecordSource(System.Collections.IList items)
        {
            // Each item is enumerated under every flag contained in its value.
            return new SelectorFilters.SelectorFilter(new App.Grid.RowValueGetter(GetValue), items);
        }
        #endregion
    }
}
