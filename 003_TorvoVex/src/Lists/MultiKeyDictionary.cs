/*
 * Two-level map: the outer dictionary is keyed by K1 and holds inner dictionaries keyed by K2. The
 * indexer setter and Add create an inner dictionary on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Lists
{
    public class MultiKeyDictionary<K1, K2, V> : Dictionary<K1, Dictionary<K2, V>>
    {
        public V this[K1 key1, K2 key2]
        {
            get
            {
                // A missing outer or inner key throws ArgumentOutOfRangeException instead of
                // KeyNotFoundException.
                if (!ContainsKey(key1) || !this[key1].ContainsKey(key2))
                    throw new ArgumentOutOfRangeException();
                return this[key1][key2];
            }
            set
            {
                if (!ContainsKey(key1))
                    this[key1] = new Dictionary<K2, V>();
                this[key1][key2] = value;
            }
        }

        /// <summary>
        /// Assigns through the inner indexer, so an existing (key1, key2) value is overwritten
        /// rather than rejected.
        /// </summary>
        public void Add(K1 key1, K2 key2, V value)
        {
            if (!ContainsKey(key1))
                this[key1] = new Dictionary<K2,V>();
            this[key1][key2] = value;
        }

        public bool ContainsKey(K1 key1, K2 key2)
        {
            return ContainsKey(key1) && this[key1].ContainsKey(key2);
        }


        public IEnumerable<V> Values
        {
            get
            {
                // Flattens every inner dictionary's values; inner dictionaries with no entries
                // contribute nothing.
                return base.Values.SelectMany(baseDict => baseDict.Keys,
                                              (baseDict, baseKey) => baseDict[baseKey]);
            }
        }
    }
}
