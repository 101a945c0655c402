/*
 * Static helpers: the local UTC offset for a date, and an IndexOf extension for sequences.
 */
using System;
using System.Collections.Generic;

namespace UWP
{
    public static class Tools {
        public static TimeSpan GetUTCOffset(DateTime currentDate) {
            return TimeZone.CurrentTimeZone.GetUtcOffset(currentDate);
        }

        /// <summary>
        /// Walks the sequence once and stops at the first match; for {3, 5, 7} and x &gt; 4 it
        /// gives 1, and with no match or an empty sequence it gives -1.
        /// </summary>
        public static int IndexOf<T>(
            this IEnumerable<T> collection,
            Func<T, bool> predicate
            )
        {
            var index = 0;
            foreach (var item in collection)
            {
                if (predicate(item))
                {
                    return index;
                }

                index++;
            }

            return -1; // not found
        }
    }
}
