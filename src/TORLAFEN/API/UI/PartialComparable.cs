using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Marks the fields that PartialCompareTo compares; CompareTo compares all public fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class PartialCompareRequiredAttribute : Attribute
	{
	}

	/// <summary>
	/// A service reply item compared field by field: fully (all public fields, in declaration
	/// order) or partially (only the fields marked PartialCompareRequired).
	/// </summary>
	public abstract class PartialComparable<T> : IPartialComparable, IPartialComparable<T> where T : PartialComparable<T>
	{
		private static readonly FieldInfo[] AllFields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
		private static readonly FieldInfo[] RequiredFields = AllFields.Where(f => f.IsDefined(typeof(PartialCompareRequiredAttribute), true)).ToArray();

		public int CompareTo(T other)
		{
			return Compare(other, AllFields);
		}

		public int CompareTo(object obj)
		{
			return CompareTo(obj as T);
		}

		public int PartialCompareTo(T other)
		{
			return Compare(other, RequiredFields);
		}

		public int PartialCompareTo(object obj)
		{
			return PartialCompareTo(obj as T);
		}

		private int Compare(T other, FieldInfo[] fields)
		{
			if (other == null) return 1;
			foreach (var field in fields)
			{
				int result = PartialComparer.CompareValues(field.GetValue(this), field.GetValue(other));
				if (result != 0) return result;
			}
			return 0;
		}
	}

	/// <summary>
	/// A list of reply items; two lists compare item by item, then by length.
	/// </summary>
	public class PartialComparableList<T> : List<T>, IPartialComparable where T : class, IPartialComparable
	{
		public int CompareTo(object obj)
		{
			return Compare(obj as PartialComparableList<T>, (a, b) => a.CompareTo(b));
		}

		public int PartialCompareTo(object obj)
		{
			return Compare(obj as PartialComparableList<T>, (a, b) => a.PartialCompareTo(b));
		}

		private int Compare(PartialComparableList<T> other, Func<T, T, int> compare)
		{
			if (other == null) return 1;
			for (int i = 0; i < Math.Min(Count, other.Count); i++)
			{
				int result = this[i] == null ? (other[i] == null ? 0 : -1) : compare(this[i], other[i]);
				if (result != 0) return result;
			}
			return Count.CompareTo(other.Count);
		}
	}

	internal static class PartialComparer
	{
		public static int CompareValues(object a, object b)
		{
			if (a == null) return b == null ? 0 : -1;
			if (b == null) return 1;
			var comparable = a as IComparable;
			if (comparable != null && a.GetType() == b.GetType())
				return comparable.CompareTo(b);
			return Equals(a, b) ? 0 : string.CompareOrdinal(a.ToString(), b.ToString());
		}
	}

	/// <summary>
	/// A time in a service reply, kept as the text the service sent; Value reads it as a date.
	/// </summary>
	public class Timestamp : IComparable
	{
		[XmlText]
		public string Text;

		[XmlIgnore]
		public DateTime Value
		{
			get
			{
				DateTime result;
				long seconds;
				if (long.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds))
					return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
				return DateTime.TryParse(Text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result)
					? result : DateTime.MinValue;
			}
		}

		public int CompareTo(object obj)
		{
			var other = obj as Timestamp;
			return other == null ? 1 : Value.CompareTo(other.Value);
		}

		public override bool Equals(object obj)
		{
			return CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override string ToString()
		{
			return Text ?? string.Empty;
		}
	}
}
