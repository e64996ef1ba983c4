/*
 * Appends any number of values to a list in one call.
 */
using System.Collections.Generic;

namespace Talvotec.Helper.Extensions
{
    public static class ListExtensions
    {
        public static void AddMultiple<T>(this List<T> source, params T[] values)
        {
            // A null or empty params array leaves the list untouched.
            if (values == null || values.Length == 0)
                return;

            source.AddRange(values);
        }
    }
}
