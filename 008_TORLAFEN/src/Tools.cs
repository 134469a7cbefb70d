using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TORLAFEN
{
    /// <summary>
    /// Sequence helpers taking the local Func shapes, each lazy where it returns a sequence, and
    /// number and text helpers shared by the wire classes and the strategy policies.
    /// </summary>
    public static class Tools
    {
        /// <summary>Relative tolerance of EqualDouble without a precision.</summary>
        private const double Epsilon = 1e-9;

        public static IEnumerable<T> NotNull<T>(IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        public static IEnumerable<T> OfType<T>(IEnumerable source)
        {
            return Enumerable.OfType<T>(source);
        }

        public static IEnumerable<T> Concat<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            return Enumerable.Concat(first, second);
        }

        public static void ForEachOrNull<T>(IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in NotNull(source))
                action(item);
        }

        public static bool EqualDouble(double a, double b)
        {
            return Math.Abs(a - b) <= Epsilon * Math.Max(1d, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        /// <summary>
        /// Equal when the values differ by less than the precision.
        /// </summary>
        public static bool EqualDouble(double a, double b, double precision)
        {
            return Math.Abs(a - b) < precision;
        }

        public static bool CompareArrays<T>(T[] a, T[] b)
        {
            return a != null && b != null && Enumerable.SequenceEqual(a, b);
        }

        /// <summary>
        /// The capital letters of a Pascal-cased name: FutureTimeSpread gives FTS.
        /// </summary>
        public static string MakeAbbrev(string name)
        {
            return new string(Enumerable.ToArray(Enumerable.Where(name, char.IsUpper)));
        }

        /// <summary>
        /// The window of the given number of days that ends on date.
        /// </summary>
        public static Range GetLimitedRange(DateTime date, double days)
        {
            return new Range(date.AddDays(-days), date);
        }

        /// <summary>
        /// The type name and the public fields that are set, as "Name: value;" pairs.
        /// </summary>
        public static string DumpFields(object item)
        {
            var sb = new StringBuilder(item.GetType().Name);
            foreach (FieldInfo field in item.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(item);
                if (value != null)
                    sb.AppendFormat(" {0}: {1};", field.Name, value);
            }
            return sb.ToString();
        }

        public static TAccumulate Aggregate<TSource, TAccumulate>(IEnumerable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, TAccumulate> func)
        {
            var result = seed;
            foreach (var item in source)
                result = func(result, item);
            return result;
        }

        public static bool All<T>(IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
                if (!predicate(item))
                    return false;
            return true;
        }

        /// <summary>
        /// Returns source itself when it already is a list.
        /// </summary>
        public static IList<T> AsList<T>(IEnumerable<T> source)
        {
            return source as IList<T> ?? new List<T>(source);
        }

        public static IEnumerable<T> Distinct<T>(IEnumerable<T> source)
        {
            var seen = new HashSet<T>();
            foreach (var item in source)
                if (seen.Add(item))
                    yield return item;
        }

        public static T FirstOrNull<T>(IEnumerable<T> source, Func<T, bool> predicate) where T : class
        {
            foreach (var item in source)
                if (predicate(item))
                    return item;
            return null;
        }

        public static IEnumerable<TResult> Select<T, TResult>(IEnumerable<T> source, Func<T, TResult> selector)
        {
            foreach (var item in source)
                yield return selector(item);
        }

        /// <summary>
        /// Selects only the items that pass the filter.
        /// </summary>
        public static IEnumerable<TResult> Select<T, TResult>(IEnumerable<T> source, Func<T, bool> filter, Func<T, TResult> selector)
        {
            foreach (var item in source)
                if (filter(item))
                    yield return selector(item);
        }

        public static IEnumerable<TResult> SelectMany<T, TResult>(IEnumerable<T> source, Func<T, IEnumerable<TResult>> selector)
        {
            foreach (var item in source)
                foreach (var result in selector(item))
                    yield return result;
        }

        public static IEnumerable<T> Skip<T>(IEnumerable<T> source, int count)
        {
            foreach (var item in source)
                if (count-- <= 0)
                    yield return item;
        }

        public static T[] ToArray<T>(IEnumerable<T> source)
        {
            return new List<T>(source).ToArray();
        }

        public static List<T> ToList<T>(IEnumerable<T> source)
        {
            return new List<T>(source);
        }

        /// <summary>
        /// Sorts by the key, or, when source is already sorted by an earlier call, sorts by it
        /// within the earlier order (then-by). Stable.
        /// </summary>
        public static IOrderedEnumerable<T> OrderThenBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return OrderThenBy(source, keySelector, false);
        }

        public static IOrderedEnumerable<T> OrderThenByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return OrderThenBy(source, keySelector, true);
        }

        private static IOrderedEnumerable<T> OrderThenBy<T, TKey>(IEnumerable<T> source, Func<T, TKey> keySelector, bool descending)
        {
            var ordered = source as IOrderedEnumerable<T>;
            if (ordered != null)
                return ordered.CreateOrderedEnumerable(keySelector, Comparer<TKey>.Default, descending);
            return new Ordered<T>(descending
                ? System.Linq.Enumerable.OrderByDescending(source, x => keySelector(x))
                : System.Linq.Enumerable.OrderBy(source, x => keySelector(x)));
        }

        private sealed class Ordered<T> : IOrderedEnumerable<T>
        {
            private readonly System.Linq.IOrderedEnumerable<T> _source;

            public Ordered(System.Linq.IOrderedEnumerable<T> source)
            {
                _source = source;
            }

            public IOrderedEnumerable<T> CreateOrderedEnumerable<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer, bool descending)
            {
                return new Ordered<T>(_source.CreateOrderedEnumerable(x => keySelector(x), comparer, descending));
            }

            public IEnumerator<T> GetEnumerator() { return _source.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
}
