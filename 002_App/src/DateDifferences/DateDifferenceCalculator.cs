/*
 * Counts whole calendar months between two DateTime values, and whole years as that count divided
 * by 12, truncated toward zero. When the first date is earlier, MonthsBetween calls itself through
 * CountMonths with the arguments swapped and negates the result.
 */
using System;
using System.Runtime.CompilerServices;

namespace DateDifferences
{
	public class DateDifferenceCalculator
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int YearsBetween(DateTime dateTime, DateTime dateTime2)
		{
			return CountMonths(dateTime, dateTime2) / 12;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int MonthsBetween(DateTime d1, DateTime d2)
		{
			if (AreEqualDates(d1, d2))
			{
				return 0;
			}
			if (!IsAfter(d1, d2))
			{
				return checked(0 - CountMonths(d2, d1));
			}
			int years = checked(d1.Year - d2.Year);
			int months = checked(years * 12 + (d1.Month - d2.Month));
			if (months == 0)
			{
				return months;
			}
			// Example: d1 = Mar 10 and d2 = Jan 20 give months = 2. Jan 20 plus 2 months is Mar
			// 20, which is later than d1, so the result drops to 1.
			DateTime shifted = d2.AddMonths(months);
			TimeSpan remainder = Subtract(d1, shifted);
			if (remainder.Ticks >= 0)
			{
				return months;
			}
			return checked(months - 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CountMonths(DateTime dateTime, DateTime dateTime2)
		{
			return MonthsBetween(dateTime, dateTime2);
		}

		internal static bool AreEqualDates(DateTime d1, DateTime d2)
		{
			return d1 == d2;
		}

		internal static bool IsAfter(DateTime d1, DateTime d2)
		{
			return d1 > d2;
		}

		internal static TimeSpan Subtract(DateTime d1, DateTime d2)
		{
			return d1 - d2;
		}
	}
}
