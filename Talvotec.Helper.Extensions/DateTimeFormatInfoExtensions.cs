/*
 * Derives shorter date patterns from a culture's DateTimeFormatInfo. It either trims the short
 * date pattern down to its day and month part, or abbreviates the names in the long date pattern.
 */
using System;
using System.Globalization;

namespace Talvotec.Helper.Extensions
{
    public static class DateTimeFormatInfoExtensions
    {
        public static string ShortMonthDayPattern(this DateTimeFormatInfo dateTimeFormatInfo)
        {
            string pattern = dateTimeFormatInfo.ShortDatePattern;
            // Drops leading characters until a day or month specifier starts the pattern, so
            // "yyyy-MM-dd" becomes "MM-dd".
            while ((pattern[0] != 'd') && (pattern[0] != 'M'))
            {
                pattern = pattern.Substring(1);
                // A pattern with no d or M falls back to the unmodified short date pattern.
                if (pattern.Length == 0)
                    return dateTimeFormatInfo.ShortDatePattern;
            }
            // Trims the tail the same way, so "M/d/yyyy" becomes "M/d".
            while ((pattern[pattern.Length - 1] != 'd') && (pattern[pattern.Length - 1] != 'M'))
            {
                pattern = pattern.Substring(0, pattern.Length - 1);
                if (pattern.Length == 0)
                    return dateTimeFormatInfo.ShortDatePattern;
            }
            return pattern;
        }

        public static string LongDateShortDayMonthPattern(this DateTimeFormatInfo dateTimeFormatInfo)
        {
            // Full month and day names become their abbreviated forms.
            return dateTimeFormatInfo.LongDatePattern.Replace("MMMM", "MMM").Replace("dddd", "ddd");
        }
    }
}
