/*
 * Groups rows by a date cut down to chosen parts and titles each group with that date. The
 * GetValue override replaces the inherited cell reader, so the inherited CreateRecordSource keys
 * rows by the cut-down date. FormatCluster formats the key with DateFormatPattern before the
 * inherited count pattern is applied.
 */
using System;
using System.Globalization;

namespace DateFormatting
{
    public class DateFormatter : ColumnFormatting.ColumnFormatter
    {
        public string DateFormatPattern { get; set; }
        public DateParts Options { get; set; }

        public override object GetValue(object value)
        {
            int year = 0;
            int month = 0;
            int day = 0;
            int hour = 0;
            int minute = 0;
            int second = 0;

            // A cell that holds no DateTime gives null, so all such rows share one null key.
            DateTime? date = Column.GetCellValue(value) as DateTime?;

            if (!date.HasValue)
            {
                return null;
            }

            DateTime dateTime = date.Value;

            // Kept parts are copied and dropped ones reset. With only Hour and Minute kept, a time
            // of 14:30:05 becomes 14:30:00 in month 1, day 1, year 4, so every row in that minute
            // shares a key.
            if (Options.HasFlag(DateParts.Year))
            {
                year = dateTime.Year;
            }
            else
            {
                // Dropped date parts become 1, not 0, because the DateTime constructor rejects a
                // zero year, month or day. A dropped year becomes 4, a leap year, so that
                // February 29 remains a valid key when Month and Day are kept.
                year = 4;
            }

            if (Options.HasFlag(DateParts.Month))
            {
                month = dateTime.Month;
            }
            else
            {
                month = 1;
            }

            if (Options.HasFlag(DateParts.Day))
            {
                day = dateTime.Day;
            }
            else
            {
                day = 1;
            }

            if (Options.HasFlag(DateParts.Hour))
            {
                hour = dateTime.Hour;
            }
            else
            {
                hour = 0;
            }

            if (Options.HasFlag(DateParts.Minute))
            {
                minute = dateTime.Minute;
            }
            else
            {
                minute = 0;
            }

            if (Options.HasFlag(DateParts.Second))
            {
                second = dateTime.Second;
            }
            else
            {
                second = 0;
            }

            return new DateTime(year, month, day, hour, minute, second);
        }

        public override string FormatCluster(ClusterRecord record)
        {
            DateTime? key = record.ClusterKey as DateTime?;
            // A key that is not a DateTime, such as the null from an empty cell, gets DefaultText
            // without the FallbackText check that the base class applies.
            return FormatWithPattern(record, key.HasValue ? FormatDate(key.Value) : DefaultText);
        }

        protected virtual string FormatDate(DateTime dateTime)
        {
            string result = null;

            if (string.IsNullOrEmpty(DateFormatPattern))
            {
                result = dateTime.ToString(CultureInfo.CurrentUICulture);
                return result;
            }

            try
            {
                // This branch formats with the current culture, not CurrentUICulture as above, so
                // the two branches can follow different cultures.
                result = dateTime.ToString(DateFormatPattern);
            }
            catch (FormatException)
            {
                // An invalid pattern throws FormatException. The string table format then gets the
                // pattern as {0} and the date as {1}.
                result = string.Format(Localization3.StringTable.GetFormatName(178036), DateFormatPattern, dateTime);
            }

            return result;
        }
    }
}
