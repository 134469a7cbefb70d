using System.Collections.Generic;

namespace TORLAFEN
{
    /// <summary>
    /// A list kept in sort order by its users: IndexOf is a binary search, which gives the
    /// complement (~) of the place where a missing item belongs, so Insert(~index, item) keeps
    /// the order.
    /// </summary>
    public class OrderedList<T> : List<T>
    {
        public new int IndexOf(T item)
        {
            return BinarySearch(item);
        }

        public new bool Contains(T item)
        {
            return BinarySearch(item) >= 0;
        }
    }
}
