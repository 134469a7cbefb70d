/*
 * Gathers static helpers used across the program: sequence operators in the shape of LINQ,
 * tolerant double comparisons, small reflection and text helpers, order-state and side checks, and
 * pass-throughs to TORLAFEN.UI.Tools. The iterator methods (those using yield) read their source
 * only when the result is enumerated, and again on each enumeration; methods returning a bool, a
 * value, a list or an array read it at once. OrderThenBy and OrderThenByDescending share the
 * private OrderThenBy and the Ordered wrapper, which carry a LINQ ordering so that a later call
 * adds a then-by key instead of sorting again. The class holds no state apart from the Epsilon
 * constant.
 */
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

        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> source)
        {
            // A null source reads as empty, so callers can chain or loop without a null check; a
            // non-null source is returned as the same instance.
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

        public static void ForEachOrNull<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Runs the action on each item in order; a null source runs it zero times.
            foreach (var item in NotNull(source))
                action(item);
        }

        public static bool EqualDouble(this double a, double b)
        {
            // The tolerance scales with the larger magnitude but never falls below Epsilon itself.
            // For values under 1 it is an absolute 1e-9. For 1,000,000 against 1,000,000.0005 it
            // is 1e-3, so the difference of 5e-4 counts as equal. The bound is inclusive.
            return Math.Abs(a - b) <= Epsilon * Math.Max(1d, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        /// <summary>
        /// Equal when the values differ by less than the precision.
        /// </summary>
        public static bool EqualDouble(this double a, double b, double precision)
        {
            // Unlike the overload without a precision, the bound here is absolute and strict. With
            // precision 0.5, the values 1.0 and 1.5 are not equal, because their difference is not
            // below it.
            return Math.Abs(a - b) < precision;
        }

        /// <summary>
        /// Less by more than the tolerance of EqualDouble.
        /// </summary>
        public static bool LessDouble(this double a, double b)
        {
            // Values within the tolerance, such as 1,000,000 and 1,000,000.0005, are not less in
            // either direction.
            return a < b && !EqualDouble(a, b);
        }

        public static bool CompareArrays<T>(T[] a, T[] b)
        {
            // Two null arrays give false; two empty arrays give true. Items are compared in order
            // with the default equality of T, and the lengths must match.
            return a != null && b != null && Enumerable.SequenceEqual(a, b);
        }

        /// <summary>
        /// The capital letters of a Pascal-cased name: FutureTimeSpread gives FTS.
        /// </summary>
        public static string MakeAbbrev(string name)
        {
            // Characters that are not upper case, digits included, are dropped. A name with no
            // capitals gives an empty string.
            return new string(Enumerable.ToArray(Enumerable.Where(name, char.IsUpper)));
        }

        /// <summary>
        /// The window of the given number of days that ends on date.
        /// </summary>
        public static Range GetLimitedRange(DateTime date, double days)
        {
            // The start is date moved back by days, fractions included: 1.5 days back from noon
            // gives midnight at the start of the day before.
            return new Range(date.AddDays(-days), date);
        }

        /// <summary>
        /// The type name and the public fields that are set, as "Name: value;" pairs.
        /// </summary>
        public static string DumpFields(object item)
        {
            // Only public instance fields are read; properties, static fields and private fields
            // are left out.
            var sb = new StringBuilder(item.GetType().Name);
            foreach (FieldInfo field in item.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(item);
                // Null fields are skipped, and the others are written in their string form. For
                // ModifyOrderAction.ModifyEventArgs with both fields set, this gives
                // "ModifyEventArgs Order: ...; Command: ...;".
                if (value != null)
                    sb.AppendFormat(" {0}: {1};", field.Name, value);
            }
            return sb.ToString();
        }

        public static TAccumulate Aggregate<TSource, TAccumulate>(IEnumerable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, TAccumulate> func)
        {
            // Folds left to right, eagerly; an empty source returns the seed unchanged. With seed
            // 0 and addition over 1, 2, 3, the steps are 1, 3, 6.
            var result = seed;
            foreach (var item in source)
                result = func(result, item);
            return result;
        }

        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            // Stops at the first item that fails; an empty source gives true.
            foreach (var item in source)
                if (!predicate(item))
                    return false;
            return true;
        }

        /// <summary>
        /// Returns source itself when it already is a list.
        /// </summary>
        public static IList<T> AsList<T>(this IEnumerable<T> source)
        {
            // Because of the cast, an array is returned as is (still fixed size) and a list is
            // shared with the caller, so writes go to the source. Only other sequences are copied.
            return source as IList<T> ?? new List<T>(source);
        }

        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source)
        {
            // Uses the default equality of T and keeps the first occurrence of each value in
            // source order. Later duplicates are dropped as they arrive, so the output streams
            // without reading ahead.
            var seen = new HashSet<T>();
            foreach (var item in source)
                if (seen.Add(item))
                    yield return item;
        }

        /// <summary>
        /// The first item, or the type's default (null) when there is none.
        /// </summary>
        public static T FirstOrNull<T>(this IEnumerable<T> source)
        {
            // For a value type T the result is that type's default, so an empty source cannot be
            // told from a first item equal to that default.
            foreach (var item in source)
                return item;
            return default(T);
        }

        /// <summary>
        /// The first item that passes the predicate, or the type's default (null) when none does.
        /// </summary>
        public static T FirstOrNull<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            // Stops at the first match; later items are not read and the predicate is not called
            // on them.
            foreach (var item in source)
                if (predicate(item))
                    return item;
            return default(T);
        }

        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            // The selector runs once per item each time the result is enumerated.
            foreach (var item in source)
                yield return selector(item);
        }

        /// <summary>
        /// Selects only the items that pass the filter.
        /// </summary>
        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, bool> filter, Func<T, TResult> selector)
        {
            // The selector runs only on items that pass the filter; items that fail are never
            // converted.
            foreach (var item in source)
                if (filter(item))
                    yield return selector(item);
        }

        public static IEnumerable<TResult> SelectMany<T, TResult>(IEnumerable<T> source, Func<T, IEnumerable<TResult>> selector)
        {
            // The selector is called when its outer item is reached, and its inner sequence is
            // streamed in full before the next outer item.
            foreach (var item in source)
                foreach (var result in selector(item))
                    yield return result;
        }

        public static IEnumerable<T> Skip<T>(IEnumerable<T> source, int count)
        {
            // The count drops with every item, so the first count items are skipped and a count of
            // 0 or less yields everything. With count 2 over a, b, c, only c comes out.
            foreach (var item in source)
                if (count-- <= 0)
                    yield return item;
        }

        public static T[] ToArray<T>(IEnumerable<T> source)
        {
            // Copies through a List, so the source is read once and the array has exactly its
            // length.
            return new List<T>(source).ToArray();
        }

        public static List<T> ToList<T>(IEnumerable<T> source)
        {
            // Always returns a new list, even when source is already one.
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
            // Same as OrderThenBy, with the key compared in descending order.
            return OrderThenBy(source, keySelector, true);
        }

        public static bool Any<T>(this IEnumerable<T> source)
        {
            // Stops at the first item, so only one item of a lazy source is read.
            foreach (T item in source)
                return true;
            return false;
        }

        public static bool Any<T>(this IEnumerable<T> source, Predicate<T> predicate)
        {
            // Takes a Predicate rather than a Func, and stops at the first match.
            foreach (T item in source)
                if (predicate(item))
                    return true;
            return false;
        }

        public static bool Contains<T>(IEnumerable<T> source, T value)
        {
            // Scans the items in order with the default equality of T; a set source is still
            // scanned, not looked up.
            var comparer = System.Collections.Generic.EqualityComparer<T>.Default;
            foreach (T item in source)
                if (comparer.Equals(item, value))
                    return true;
            return false;
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            // Lazy filter: the predicate runs each time the result is enumerated.
            foreach (T item in source)
                if (predicate(item))
                    yield return item;
        }

        public static IEnumerable<T> Filter<T>(this IEnumerable<T> source, Predicate<T> predicate)
        {
            return TORLAFEN.UI.Tools.Filter(source, predicate);
        }

        public static IEnumerable<T> Head<T>(IEnumerable<T> source, int count)
        {
            return TORLAFEN.UI.Tools.Head(source, count);
        }

        /// <summary>
        /// The items of an untyped collection, each converted.
        /// </summary>
        public static IEnumerable<TResult> Convert<TResult>(IEnumerable source, Converter<object, TResult> converter)
        {
            // Each item reaches the converter as an object, so value-type items arrive boxed.
            foreach (object item in source)
                yield return converter(item);
        }

        /// <summary>
        /// Typed form: each item is passed through the MyFunc converter as it is enumerated.
        /// </summary>
        public static IEnumerable<TResult> Convert<T, TResult>(IEnumerable<T> source, MyFunc<T, TResult> converter)
        {
            foreach (T item in source)
                yield return converter(item);
        }

        /// <summary>
        /// The one item as a sequence.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(T item)
        {
            // A null item still gives a one-item sequence.
            yield return item;
        }

        public static IEnumerable<T> Empty<T>()
        {
            // Returns a new zero-length array on each call.
            return new T[0];
        }

        /// <summary>
        /// The items of the first sequence that every other sequence holds too, in the first one's order.
        /// </summary>
        public static IEnumerable<T> Intersect<T>(IEnumerable<T>[] sources)
        {
            // With no sources there is nothing to intersect, so the result is empty.
            if (sources.Length == 0)
                return Empty<T>();
            var others = new List<HashSet<T>>();
            // The other sequences are read now into sets, while the first one is filtered lazily
            // later. With one source there are no sets and every item passes. For {1, 2, 2, 3},
            // {2, 3} and {3, 2, 5} the result is 2, 2, 3, since duplicates in the first sequence
            // are kept.
            for (int i = 1; i < sources.Length; i++)
                others.Add(new HashSet<T>(sources[i]));
            return Where(sources[0], item => others.TrueForAll(set => set.Contains(item)));
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Eager, unlike the lazy helpers. A null source throws here, unlike with
            // ForEachOrNull.
            foreach (T item in source)
                action(item);
        }

        public static BRIRETO.CommLib.Maybe<T> MaybeFirst<T>(IEnumerable<T> source, Func<T, bool> predicate)
        {
            // The first match is wrapped in a Maybe; with no match the result is None, so a null
            // item that matches can still be told apart from no match.
            foreach (T item in source)
                if (predicate(item))
                    return new BRIRETO.CommLib.Maybe<T>(item);
            return BRIRETO.CommLib.Maybe<T>.None;
        }

        /// <summary>
        /// The sequence, followed by the maybe's value when there is one.
        /// </summary>
        public static IEnumerable<T> MaybeConcat<T>(IEnumerable<T> source, BRIRETO.CommLib.Maybe<T> maybe)
        {
            foreach (T item in source)
                yield return item;
            // The value is appended after the whole source has been yielded, and only when the
            // maybe has one.
            if (maybe.HasValue)
                yield return maybe.Value;
        }

        /// <summary>
        /// Zero reads as no value (a figure the server leaves unset).
        /// </summary>
        public static double? NullifyZero(double? value)
        {
            // Null stays null, and only an exact zero maps to null; negative zero does too, since
            // -0.0 equals 0.0.
            return value == 0.0 ? null : value;
        }

        /// <summary>
        /// An order is working until it reaches a final state (filled, cancelled, rejected, ...).
        /// </summary>
        public static bool IsWorking(TORLAFEN.Data.OrderState state)
        {
            // Every state that compares below Filled counts as working, so this depends on the
            // declaration order of OrderState.
            return state < TORLAFEN.Data.OrderState.Filled;
        }

        /// <summary>
        /// The enum value's [Description], or its name spelled out when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            // Flag combinations and numbers with no named member have no matching field, so their
            // ToString text goes to ExpandCamelCasing instead.
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
            return attribute != null ? attribute.Description : ExpandCamelCasing(value.ToString());
        }

        public static string ToDescriptionString(this Enum value)
        {
            // Extension form of GetEnumDescription.
            return GetEnumDescription(value);
        }

        public static string ExpandCamelCasing(this string text)
        {
            // Passes straight to TORLAFEN.UI.Tools; MixColor, CreateNewFont, OpenLink and
            // WindowBorderPadding below do the same.
            return TORLAFEN.UI.Tools.ExpandCamelCasing(text);
        }

        public static System.Drawing.Color MixColor(System.Drawing.Color c1, System.Drawing.Color c2, int weight1)
        {
            return TORLAFEN.UI.Tools.MixColor(c1, c2, weight1);
        }

        public static System.Drawing.Font CreateNewFont(System.Drawing.Font prototype, System.Drawing.FontStyle newStyle)
        {
            return TORLAFEN.UI.Tools.CreateNewFont(prototype, newStyle);
        }

        public static void OpenLink(string url)
        {
            TORLAFEN.UI.Tools.OpenLink(url);
        }

        public static int WindowBorderPadding
        {
            get { return TORLAFEN.UI.Tools.WindowBorderPadding; }
        }

        /// <summary>
        /// The Win32 MessageBeep sounds (MB_ICON* values).
        /// </summary>
        public enum MessageBeepType
        {
            Default = -1,
            Ok = 0x00000000,
            Error = 0x00000010,
            /// <summary>
            /// Hand has the same value as Error, so both select the same case in MessageBeep.
            /// </summary>
            Hand = Error,
            Question = 0x00000020,
            Warning = 0x00000030,
            Information = 0x00000040,
        }

        /// <summary>
        /// Plays the system sound of the beep type.
        /// </summary>
        public static void MessageBeep(MessageBeepType type)
        {
            // Maps each beep type to a System.Media system sound. Ok, Default and any unlisted
            // value fall through to the plain Beep sound.
            switch (type)
            {
                case MessageBeepType.Error: System.Media.SystemSounds.Hand.Play(); break;
                case MessageBeepType.Question: System.Media.SystemSounds.Question.Play(); break;
                case MessageBeepType.Warning: System.Media.SystemSounds.Exclamation.Play(); break;
                case MessageBeepType.Information: System.Media.SystemSounds.Asterisk.Play(); break;
                default: System.Media.SystemSounds.Beep.Play(); break;
            }
        }

        public static bool IsBuySide(TORLAFEN.Data.OrderSide side)
        {
            // Delegates to OrderSideExtensions.IsBuySide.
            return TORLAFEN.API.OrderSideExtensions.IsBuySide(side);
        }

        public static IEnumerable<T> Minus<T>(IEnumerable<T> source, IEnumerable<T> exclude)
        {
            return TORLAFEN.UI.Tools.Minus(source, exclude);
        }

        /// <summary>
        /// The items from the last to the first.
        /// </summary>
        public static IEnumerable<T> Reverse<T>(IEnumerable<T> source)
        {
            // The whole source is buffered on the first MoveNext, so a source without end never
            // yields.
            var items = new List<T>(source);
            for (int i = items.Count - 1; i >= 0; i--)
                yield return items[i];
        }

        public static int Sum<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            // An empty source sums to 0. The overload is picked by the selector's return type,
            // here int.
            int sum = 0;
            foreach (T item in source)
                sum += selector(item);
            return sum;
        }

        public static double Sum<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            double sum = 0;
            foreach (T item in source)
                sum += selector(item);
            return sum;
        }

        public static long Sum<T>(this IEnumerable<T> source, Func<T, long> selector)
        {
            long sum = 0;
            foreach (T item in source)
                sum += selector(item);
            return sum;
        }

        public static float Sum<T>(this IEnumerable<T> source, Func<T, float> selector)
        {
            float sum = 0;
            foreach (T item in source)
                sum += selector(item);
            return sum;
        }

        public static decimal Sum<T>(this IEnumerable<T> source, Func<T, decimal> selector)
        {
            decimal sum = 0;
            foreach (T item in source)
                sum += selector(item);
            return sum;
        }

        /// <summary>
        /// The items grouped by key, each group with its key, in the order the keys first appear.
        /// </summary>
        public static IEnumerable<Pair<TKey, IEnumerable<T>>> GroupBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            // keys keeps the order in which keys first appear, which the dictionary alone does not
            // give, while groups finds each key's list.
            var keys = new List<TKey>();
            var groups = new Dictionary<TKey, List<T>>();
            // The whole source is read before the first group is yielded. With keys a, b, a for
            // items 1, 2, 3, the groups are a: 1, 3 and b: 2.
            foreach (T item in source)
            {
                TKey key = keySelector(item);
                List<T> group;
                if (!groups.TryGetValue(key, out group))
                {
                    groups.Add(key, group = new List<T>());
                    keys.Add(key);
                }
                group.Add(item);
            }
            foreach (TKey key in keys)
                yield return new Pair<TKey, IEnumerable<T>>(key, groups[key]);
        }

        public static T FirstOrDefault<T>(IEnumerable<T> source)
        {
            // Same as the first FirstOrNull, as a plain static method.
            foreach (T item in source)
                return item;
            return default(T);
        }

        /// <summary>
        /// Count items of a list from an index on (fewer where the list ends first).
        /// </summary>
        public class ListSegment<T> : IEnumerable<T>
        {
            private readonly IList<T> _list;
            private readonly int _offset;
            private readonly int _count;

            public ListSegment(IList<T> list, int offset, int count)
            {
                _list = list;
                _offset = offset;
                _count = count;
            }

            public IEnumerator<T> GetEnumerator()
            {
                // Reads the list live on each enumeration and stops at whichever comes first, the
                // end of the segment or the end of the list. A list of 5 with offset 3 and count 4
                // yields indexes 3 and 4.
                for (int i = _offset; i < _offset + _count && i < _list.Count; i++)
                    yield return _list[i];
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private static IOrderedEnumerable<T> OrderThenBy<T, TKey>(IEnumerable<T> source, Func<T, TKey> keySelector, bool descending)
        {
            // An ordering made by an earlier call is extended with a then-by key using the default
            // comparer of TKey, and the earlier keys stay primary.
            var ordered = source as IOrderedEnumerable<T>;
            if (ordered != null)
                return ordered.CreateOrderedEnumerable(keySelector, Comparer<TKey>.Default, descending);
            // Otherwise a fresh stable LINQ sort is wrapped in Ordered so that the next call can
            // extend it. The lambda passes keySelector on as the delegate that LINQ takes.
            return new Ordered<T>(descending
                ? System.Linq.Enumerable.OrderByDescending(source, x => keySelector(x))
                : System.Linq.Enumerable.OrderBy(source, x => keySelector(x)));
        }

        /// <summary>
        /// Adapter that keeps a LINQ ordering behind this IOrderedEnumerable so that further
        /// then-by keys can be added.
        /// </summary>
        private sealed class Ordered<T> : IOrderedEnumerable<T>
        {
            private readonly System.Linq.IOrderedEnumerable<T> _source;

            public Ordered(System.Linq.IOrderedEnumerable<T> source)
            {
                _source = source;
            }

            public IOrderedEnumerable<T> CreateOrderedEnumerable<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer, bool descending)
            {
                // Each added key yields a new wrapper; the earlier ordering is left as it was.
                return new Ordered<T>(_source.CreateOrderedEnumerable(x => keySelector(x), comparer, descending));
            }

            public IEnumerator<T> GetEnumerator() { return _source.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
}
