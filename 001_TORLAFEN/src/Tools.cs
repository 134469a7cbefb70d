using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TORLAFEN
{
	/// <summary>
	/// Sequence and number helpers shared by the wire classes and the strategy policies.
	/// </summary>
	public static class Tools
	{
		/// <summary>Relative tolerance of EqualDouble without a precision.</summary>
		const double Epsilon = 1e-9;

		public static IEnumerable<T> NotNull<T>(IEnumerable<T> src) {
			return src ?? Enumerable.Empty<T>();
		}

		public static IEnumerable<T> OfType<T>(IEnumerable src) {
			return src.OfType<T>();
		}

		public static IEnumerable<T> Concat<T>(IEnumerable<T> first, IEnumerable<T> second) {
			return first.Concat(second);
		}

		public static void ForEachOrNull<T>(IEnumerable<T> src, Action<T> action) {
			foreach (var item in NotNull(src))
				action(item);
		}

		public static bool EqualDouble(double a, double b) {
			return Math.Abs(a - b) <= Epsilon * Math.Max(1d, Math.Max(Math.Abs(a), Math.Abs(b)));
		}

		/// <summary>Equal when the values differ by less than half the precision (a tick size).</summary>
		public static bool EqualDouble(double a, double b, double precision) {
			return Math.Abs(a - b) < precision / 2;
		}

		public static bool CompareArrays<T>(T[] a, T[] b) {
			return a != null && b != null && a.SequenceEqual(b);
		}

		/// <summary>The capital letters of a Pascal-cased name: FutureTimeSpread gives FTS.</summary>
		public static string MakeAbbrev(string name) {
			return new string(name.Where(char.IsUpper).ToArray());
		}

		/// <summary>The window of the given number of days that ends on date.</summary>
		public static Range GetLimitedRange(DateTime date, double days) {
			return new Range(date.AddDays(-days), date);
		}

		/// <summary>Public fields that are set, as "Name: value" pairs.</summary>
		public static string DumpFields(object item) {
			var sb = new StringBuilder(item.GetType().Name);
			foreach (FieldInfo field in item.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				object value = field.GetValue(item);
				if (value != null)
					sb.AppendFormat(" {0}: {1};", field.Name, value);
			}
			return sb.ToString();
		}

		public static TAccumulate Aggregate<T, TAccumulate>(IEnumerable<T> src, TAccumulate seed, System.Func<TAccumulate, T, TAccumulate> func) {
			return src.Aggregate(seed, func);
		}

		public static List<T> AsList<T>(IEnumerable<T> src) {
			return src as List<T> ?? src.ToList();
		}

		public static List<T> ToList<T>(IEnumerable<T> src) {
			return src.ToList();
		}

		public static T[] ToArray<T>(IEnumerable<T> src) {
			return src.ToArray();
		}

		public static T FirstOrNull<T>(IEnumerable<T> src, System.Func<T, bool> predicate) where T : class {
			return src.FirstOrDefault(predicate);
		}

		public static IEnumerable<T> Skip<T>(IEnumerable<T> src, int count) {
			return src.Skip(count);
		}

		public static bool All<T>(IEnumerable<T> src, System.Func<T, bool> predicate) {
			return src.All(predicate);
		}

		public static IEnumerable<T> Distinct<T>(IEnumerable<T> src) {
			return src.Distinct();
		}

		public static IEnumerable<TResult> Select<T, TResult>(IEnumerable<T> src, System.Func<T, TResult> selector) {
			return src.Select(selector);
		}

		/// <summary>The selected values of the items that pass the filter.</summary>
		public static IEnumerable<TResult> Select<T, TResult>(IEnumerable<T> src, System.Func<T, bool> filter, System.Func<T, TResult> selector) {
			return src.Where(filter).Select(selector);
		}

		public static IEnumerable<TResult> SelectMany<T, TResult>(IEnumerable<T> src, System.Func<T, IEnumerable<TResult>> selector) {
			return src.SelectMany(selector);
		}
	}
}
