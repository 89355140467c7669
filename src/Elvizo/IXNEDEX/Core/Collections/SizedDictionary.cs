using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Core.Collections
{
    /// <summary>
    /// A dictionary of at most maxSize entries: adding to a full one drops the oldest entry.
    /// </summary>
    public class SizedDictionary<TKey, TValue>
    {
        private readonly int maxSize;
        private readonly Dictionary<TKey, TValue> entries = new Dictionary<TKey, TValue>();
        private readonly LinkedList<TKey> order = new LinkedList<TKey>();

        public SizedDictionary(int maxSize)
        {
            this.maxSize = maxSize;
        }

        public TValue this[TKey key]
        {
            get { return entries[key]; }
        }

        public ICollection<TValue> Values
        {
            get { return entries.Values; }
        }

        public bool ContainsKey(TKey key)
        {
            return entries.ContainsKey(key);
        }

        /// <summary>
        /// Adds the entry (replacing one of the same key) and returns the value it put out: the
        /// replaced one, or the oldest when the dictionary was full; default when none.
        /// </summary>
        public TValue Add(TKey key, TValue value)
        {
            TValue dropped = default(TValue);
            if (entries.TryGetValue(key, out dropped))
            {
                order.Remove(key);
            }
            else if (entries.Count >= maxSize && order.Count > 0)
            {
                TKey oldest = order.First.Value;
                dropped = entries[oldest];
                Remove(oldest);
            }
            entries[key] = value;
            order.AddLast(key);
            return dropped;
        }

        public bool Remove(TKey key)
        {
            order.Remove(key);
            return entries.Remove(key);
        }

        public void Clear()
        {
            entries.Clear();
            order.Clear();
        }
    }
}
