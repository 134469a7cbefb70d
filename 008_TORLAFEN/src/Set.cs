using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN
{
    /// <summary>
    /// A collection that holds each item once, in the order the items were first added.
    /// </summary>
    public class Set<T> : ICollection<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly HashSet<T> _index = new HashSet<T>();

        public Set()
        {
        }

        public Set(IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(item);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>True when the set holds no item.</summary>
        public bool Empty
        {
            get { return _items.Count == 0; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds the item unless the set holds it already.
        /// </summary>
        public void Add(T item)
        {
            if (_index.Add(item))
                _items.Add(item);
        }

        public bool Contains(T item)
        {
            return _index.Contains(item);
        }

        public bool Remove(T item)
        {
            if (!_index.Remove(item))
                return false;
            _items.Remove(item);
            return true;
        }

        public void Clear()
        {
            _index.Clear();
            _items.Clear();
        }

        public T[] ToArray()
        {
            return _items.ToArray();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
