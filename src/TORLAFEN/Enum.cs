using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Timers;

namespace TORLAFEN {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class Enum<T> {
		/// <summary>
		/// Static constructor is empty; it only stops the type being marked beforefieldinit.
		/// </summary>
		static Enum() {
		}
		/// <summary>
		/// Each value once: a member that is another spelling of an earlier one adds no value.
		/// </summary>
		public static T[] GetValues() {
			var values = new System.Collections.Generic.List<T>();
			foreach (T value in System.Enum.GetValues(typeof(T)))
				if (!values.Contains(value))
					values.Add(value);
			return values.ToArray();
		}

		/// <summary>
		/// The value's own name: the first member declared with it, not one of its other
		/// spellings (ToString may give any of them).
		/// </summary>
		public static string GetName(T value) {
			return EnumNames.Get(typeof(T), value);
		}

		public static T Parse(string val) {
			return (T)System.Enum.Parse(typeof(T), val);
		}

		public static T ParseNoCase(string val) {
			return (T)System.Enum.Parse(typeof(T), val, true);
		}


		/// <summary>
		/// Matches names only, by linear scan over the values; numeric strings and comma-separated
		/// flag lists are never accepted, unlike Parse.
		/// </summary>
		public static bool TryParse(string val, bool ignorecase, out T result) {
			foreach (string name in System.Enum.GetNames(typeof(T))) {
				if (string.Compare(val, name, ignorecase) == 0) {
					result = (T)System.Enum.Parse(typeof(T), name);
					return true;
				}
			}
			result = default(T);
			return false;
		}
        
        /// <summary>
        /// Any parse failure, including null or empty input, yields default(T), which is 0 even
        /// when no member has that value.
        /// </summary>
        public static T ParseDefault(string val) {
            try {
                return (T)System.Enum.Parse(typeof(T), val, true);
            }
            catch {
                return default(T);
            }
        }

		/// <summary>
		/// Unboxing to int throws for enums whose underlying type is not int.
		/// </summary>
		public static T GetMaxValue() {
			var max = int.MinValue;
			foreach (T curr in GetValues()) {
				var candidate = (int)(object)curr;
				if (max < candidate)
					max = candidate;
			}
			return (T)(object)max;
		}
	}

	/// <summary>
	/// The first declared name of an enum value, for showing it: members that are other
	/// spellings of a value come after it.
	/// </summary>
	public static class EnumNames {
		public static string Get(Type type, object value) {
			foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
				if (field.GetValue(null).Equals(value))
					return field.Name;
			return value.ToString();
		}
	}
}
