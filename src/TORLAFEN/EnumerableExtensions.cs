using System;
using System.Collections.Generic;

namespace TORLAFEN
{
    /// <summary>
    /// Conversions of sequences (list.Convert(...), list.ToDictionary(...)).
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Converts every item at once into a new list, keeping the order.
        /// </summary>
        public static List<TOut> Convert<TIn, TOut>(this IEnumerable<TIn> list, Converter<TIn, TOut> converter)
        {
            var result = new List<TOut>();
            foreach (TIn item in list)
                result.Add(converter(item));
            return result;
        }

        /// <summary>
        /// The items of an untyped sequence (e.g. Enum.GetValues), each converted.
        /// </summary>
        public static List<TOut> Convert<TOut>(this System.Collections.IEnumerable list, Converter<object, TOut> converter)
        {
            var result = new List<TOut>();
            foreach (object item in list)
                result.Add(converter(item));
            return result;
        }

        public static Dictionary<TKey, T> ToDictionary<TKey, T>(this IEnumerable<T> list, Converter<T, TKey> key)
        {
            var result = new Dictionary<TKey, T>();
            foreach (T item in list)
                result.Add(key(item), item);
            return result;
        }
    }
}
