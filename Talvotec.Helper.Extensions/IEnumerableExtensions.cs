/*
 * Breaks a sequence into consecutive chunks of chunkSize items.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvotec.Helper.Extensions
{
    public static class IEnumerableExtensions
    {
        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int chunkSize)
        {
            // Each index divisible by chunkSize starts a chunk, so 7 items at size 3 give chunks
            // of 3, 3 and 1.
            return source.Where((x, i) => i % chunkSize == 0).Select((x, i) => source.Skip(i * chunkSize).Take(chunkSize));
        }
    }
}
