/*
 * Generic helpers for ordering, equality and cached values. Pair orders by Left and then by Right,
 * and defines equality through that ordering; intPair fixes both parts to int. LazyValue caches a
 * delegate's result until Reset is called. A trait type names the value that means "not yet
 * computed": the double variant uses NaN that way, and the other variants never treat any value as
 * missing. EqualityComparer and EqualityByComparer build an IEqualityComparer from delegates or
 * from a key selector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TORLAFEN {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Pair<T, U> : IComparable<Pair<T, U>>, IEquatable<Pair<T, U>> {
		public readonly T Left;
		public readonly U Right;

		public Pair(T left, U right) {
			Left = left;
			Right = right;
		}

		public int CompareTo(Pair<T, U> other) {
			// Orders by Left first and compares Right only on a tie: (1,9) comes before (2,0), and
			// (1,2) comes before (1,3).
			var compare = Comparer<T>.Default.Compare(Left, other.Left);
			if (compare == 0) compare = Comparer<U>.Default.Compare(Right, other.Right);
			return compare;
		}

		public bool Equals(Pair<T, U> other) {
			// Equality follows the ordering, so two pairs are equal exactly when both default
			// comparers return 0.
			return CompareTo(other) == 0;
		}

		public override int GetHashCode() {
			// XOR gives equal pairs equal hashes, but swapped pairs such as (1,2) and (2,1) also
			// share a hash.
			return Left.GetHashCode() ^ Right.GetHashCode();
		}

		public override bool Equals(object obj) {
			return Equals((Pair<T, U>)obj);
		}

		public override string ToString() {
			return string.Format("<{0},{1}>", Left, Right);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class intPair : Pair<int, int>, IComparable<intPair>, IEquatable<intPair> {
		public intPair(int left, int right) : base(left, right) { }

		public new int CompareTo(intPair other) {
			return base.CompareTo(other);
		}

		public new bool Equals(intPair other) {
			return base.Equals(other);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LazyValue<T, TLazyValueTypeTrait> where TLazyValueTypeTrait: LazyValueTypeTrait<T>, new() {
		private bool _Calculated;
		private T _Value;
		private MyFunc<T> Func;
		/// <summary>
		/// Runs at the start of every read of Value, before the cache is checked, so it can call
		/// Reset to force a fresh computation.
		/// </summary>
		private MyProc CheckCalc;
		private static readonly TLazyValueTypeTrait LazyValueTypeTrait = new TLazyValueTypeTrait();
		public readonly T NaN;
		public LazyValue(MyFunc<T> func, T NaN) {
			this.Func = func;
			this.NaN = NaN;
			CheckCalc = delegate() { };
			Reset();
		}

		public LazyValue(MyFunc<T> func, T NaN, MyProc checkCalc) {
			this.Func = func;
			this.NaN = NaN;
			CheckCalc = checkCalc;
			Reset();
		}

		public T Value {
			get {
				CheckCalc();
				// Recomputes when nothing is cached or when the cached value is the trait's NaN.
				// With the double trait, a function that returns NaN is called again on every
				// read.
				if (!_Calculated || LazyValueTypeTrait.IsNaN(_Value)) {
					_Value = Func();
					_Calculated = true;
				}
				return _Value;
			}
		}

		public bool IsValueCreated {
			get { return _Calculated; }
		}

		public void Reset() {
			// The trait decides the empty marker: NaN for doubles, default(T) for the other
			// variants.
			LazyValueTypeTrait.SetNaN(ref _Value);
			_Calculated = false;
		}

		public static implicit operator T(LazyValue<T, TLazyValueTypeTrait> lazyValue) {
			return lazyValue.Value;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LazyValueDoubleTrait : LazyValueTypeTrait<double> {
		public bool IsNaN(double value) {
			return double.IsNaN(value);
		}

		public void SetNaN(ref double value) {
			value = double.NaN;
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LazyValueDouble : LazyValue<double, LazyValueDoubleTrait> {
		public LazyValueDouble(MyFunc<double> func) : base(func, double.NaN) {
		}

		public LazyValueDouble(MyFunc<double> func, MyProc checkCalc) : base(func, double.NaN, checkCalc) {
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LazyValueNoNanTrait<T> : LazyValueTypeTrait<T> {
		/// <summary>
		/// Nothing counts as missing, so any result, even default(T), is kept until Reset.
		/// </summary>
		public bool IsNaN(T value) {
			return false;
		}

		public void SetNaN(ref T value) {
			value = default(T);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LazyValue<T> : LazyValue<T, LazyValueNoNanTrait<T>> {
		public LazyValue(MyFunc<T> func, MyProc checkCalc) : base(func, default(T), checkCalc) { }
		public LazyValue(MyFunc<T> func) : base(func, default(T)) { }
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LazyValueInt : LazyValue<int> {
		public LazyValueInt(MyFunc<int> func) : base(func) { }
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class EqualityComparer<T> : IEqualityComparer<T> {
		private Func<T, int> _getHashCode;
		private Func<T, T, bool> _equals;

		public EqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode) {
			_equals = equals;
			_getHashCode = getHashCode;
		}

		public bool Equals(T x, T y) {
			return _equals(x, y);
		}

		public int GetHashCode(T obj) {
			return _getHashCode(obj);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class EqualityByComparer<T, TBy> : IEqualityComparer<T> {
		private Func<T, TBy> _getComparator;

		public EqualityByComparer(Func<T, TBy> getComparator) {
			_getComparator = getComparator;
		}

		public bool Equals(T x, T y) {
			// Two items are equal when their keys are equal, and the key's hash serves as the
			// item's hash, which keeps equality and hashing consistent.
			return _getComparator(x).Equals(_getComparator(y));
		}

		public int GetHashCode(T obj) {
			return _getComparator(obj).GetHashCode();
		}
	}
}
