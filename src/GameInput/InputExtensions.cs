/*
 * Hand-written sequence helpers that enumerate explicitly. Counting and First treat a null
 * sequence as empty, while WithInputType filters events into a fresh list.
 */
using System.Collections.Generic;

namespace GameInput
{
    /// <summary>
    /// Sequence helpers the input code uses on event and hit lists.
    /// </summary>
    public static class InputExtensions
    {
        /// <summary>
        /// Walks the whole sequence even when it is longer than count. A null sequence counts as 0,
        /// so CountIs(null, 0) is true.
        /// </summary>
        public static bool CountIs<T>(this IEnumerable<T> items, int count)
        {
            return Count(items) == count;
        }

        public static int Count<T>(this IEnumerable<T> items)
        {
            if (items == null)
            {
                return 0;
            }
            int result = 0;
            using (IEnumerator<T> e = items.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// The first item, or the default (null) when there is none.
        /// </summary>
        public static T First<T>(this IEnumerable<T> items)
        {
            if (items != null)
            {
                foreach (T item in items)
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Keeps the input order and returns a new list, so the caller may change the source
        /// afterwards. An empty types array gives an empty result, and a null input throws at the
        /// foreach.
        /// </summary>
        public static IEnumerable<InputEvent> WithInputType(this IEnumerable<InputEvent> input, params InputEvent.Type[] types)
        {
            List<InputEvent> result = new List<InputEvent>();
            foreach (InputEvent e in input)
            {
                if (System.Array.IndexOf(types, e.CurrentType) >= 0)
                {
                    result.Add(e);
                }
            }
            return result;
        }
    }
}
