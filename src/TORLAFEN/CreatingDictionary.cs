using System;
using System.Collections.Generic;

namespace TORLAFEN
{
    /// <summary>
    /// A dictionary whose indexer, read through this type, creates and stores the value of a
    /// missing key with Creator.
    /// </summary>
    public class CreatingDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public Converter<TKey, TValue> Creator;

        public CreatingDictionary() { }

        public CreatingDictionary(Converter<TKey, TValue> creator)
        {
            Creator = creator;
        }

        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                {
                    value = Creator(key);
                    base[key] = value;
                }
                return value;
            }
            set { base[key] = value; }
        }
    }
}
