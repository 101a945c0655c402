/*
 * Keeps a list of values per key, creating the list on the first Add for that key. The indexer
 * returns an empty sequence for a key that was never added, and Values flattens every list into
 * one sequence. Count and Keys count keys, not values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Guilds.Parsing
{
    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, List<TValue>>>
    {
        readonly Dictionary<TKey, List<TValue>> _dictionary = new Dictionary<TKey, List<TValue>>();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        public void Add(TKey key, TValue value)
        {
            List<TValue> values;

            if (!_dictionary.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                _dictionary.Add(key, values);
            }

            values.Add(value);
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool Remove(TKey key, TValue value)
        {
            // Throws KeyNotFoundException for a key that was never added. Removing a key's last
            // value leaves the key with an empty list, so ContainsKey stays true until Remove(key)
            // is called.
            return _dictionary[key].Remove(value);
        }

        public bool Remove(TKey key)
        {
            return _dictionary.Remove(key);
        }

        public IEnumerable<TValue> this[TKey key]
        {
            get
            {
                return _dictionary.ContainsKey(key) ? _dictionary[key] : Enumerable.Empty<TValue>();
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                return _dictionary.Keys;
            }
        }

        public IEnumerable<TValue> Values
        {
            get { return _dictionary.Values.SelectMany(p => p); }
        }

        /// <summary>
        /// Two values added under one key give a Count of 1.
        /// </summary>
        public int Count
        {
            get
            {
                return _dictionary.Count;
            }
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, List<TValue>>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }
    }
}
