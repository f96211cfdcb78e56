/*
 * Maps a pair of keys to a value by keeping one inner dictionary per first key. The pair indexer
 * setter and Add create that inner dictionary on demand, ContainsKey checks both levels, and
 * Values flattens every inner value.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace TorvoVex.Lists
{
    public class MultiKeyDictionary<K1, K2, V> : Dictionary<K1, Dictionary<K2, V>>
    {
        // Constructor
        public MultiKeyDictionary() : base()
        {
        }
        // Indexer for accessing dictionary[key1][key2]
        public new V this[K1 key1, K2 key2]
        {
            get
            {
                // A missing key at either level throws ArgumentOutOfRangeException, not
                // KeyNotFoundException.
                if (!base.ContainsKey(key1) || !base[key1].ContainsKey(key2))
                {
                    throw new ArgumentOutOfRangeException();
                }

                return base[key1][key2];
            }
            set
            {
                if (!base.ContainsKey(key1))
                {
                    base[key1] = new Dictionary<K2, V>();
                }

                base[key1][key2] = value;
            }
        }

        // Add method for easier key-value pair insertion
        public void Add(K1 key1, K2 key2, V value)
        {
            if (!base.ContainsKey(key1))
            {
                base[key1] = new Dictionary<K2, V>();
            }

            // Unlike Dictionary.Add, this overwrites an existing pair instead of throwing.
            base[key1][key2] = value;
        }

        // Check if a composite key pair exists
        public bool ContainsKey(K1 key1, K2 key2)
        {
            return base.ContainsKey(key1) && base[key1].ContainsKey(key2);
        }

        // Returns a flattened collection of values
        public new IEnumerable<V> Values
        {
            get
            {
                // Example: {a: {x: 1, y: 2}, b: {z: 3}} yields 1, 2, 3, in the dictionaries'
                // enumeration order.
                return base.Values.SelectMany((baseDict) => baseDict.Keys, (baseDict, baseKey) => baseDict[baseKey]);
            }
        }
    }
}
