/*
 * Wraps a numeric sequence read by bar index in either storage order, with bar 0 in back order
 * being the value that Value reads and writes. Arithmetic and comparison operators compute nothing
 * at once; they build FunctionalSeries or ConstFunctionalSeries objects that pair the operands
 * with a two-argument delegate and a display format such as "{0} + {1}". Comparison and logic
 * results are series of 1 and 0, which the bool conversion turns back into truth tests. Subclasses
 * supply storage, length, styles, timestamps and text.
 */
using System;

namespace TORLAFEN.Chart.BaseSeries
{

	/// <summary>
	/// 序列，本质是对 a[0, SeriesOrder] 的封装
	/// </summary>
	public abstract class Series
	{
		#region Functional Series Common Operation Delegate Objects

		/// <summary>
		/// Each comparison delegate is created on first use and cached here, so every series of one
		/// comparison kind shares a single delegate instance.
		/// </summary>
		private static FunctionalSeries.OperationDelegate funSeriesMore;	//大于
		private static FunctionalSeries.OperationDelegate funSeriesMoreConst;	//大于常数
		private static FunctionalSeries.OperationDelegate funSeriesLess;	//小于
		private static FunctionalSeries.OperationDelegate funSeriesLessConst;	//小于常数
		private static FunctionalSeries.OperationDelegate funSeriesMoreEqual;	//大于等于
		private static FunctionalSeries.OperationDelegate funSeriesLessEqual;	//小于等于
		private static FunctionalSeries.OperationDelegate funSeriesAnd;		//与
		private static FunctionalSeries.OperationDelegate funSeriesOr;		//或

		#endregion

		/// <summary>
		/// Subclasses hold the values; SeriesOrder picks whether Index counts from the start of
		/// storage or back from its end.
		/// </summary>
		public abstract double this[int Index, SeriesOrder SeriesOrder] {
			get; set;
		}

		/// <summary>
		/// Each read builds a new OffsetSeries around this series.
		/// </summary>
		public Series this[int Offset] {
			get { return new OffsetSeries(this, Offset); }
		}

		public double Value {
			get { return this[0, SeriesOrder.Back]; }
			set { this[0, SeriesOrder.Back] = value; }
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		//取得实际(存储)下标, Bar = 0, SeriesOrder = Back
		//如果子Series有不一样的顺序，override ToDirectIndex方法
		protected internal virtual int ToDirectIndex(int Bar, SeriesOrder SeriesOrder)
		{
			// Direct order uses the bar as the storage index unchanged.
			if (SeriesOrder == SeriesOrder.Direct) {
				return Bar;
			}
			else {
				// Back order counts from the end: with Length 10, bar 0 maps to 9 and bar 3 to 6,
				// while bar 12 gives -3 and is clamped to 0.
				return Math.Max(0, Length - 1 - Bar);
			}
		}


		/// <summary>
		/// A point counts as empty when its stored value is NaN.
		/// </summary>
		public virtual bool IsEmpty(int PointDirectIndex)
		{
			return double.IsNaN(this[PointDirectIndex, SeriesOrder.Direct]);
		}


		//返回序列的长度
		public abstract int Length {
			get;
		}

		public abstract PointStyles PointStyles {
			get;
		}

		public abstract ITimeArr Timestamps {
			get;
		}

		public abstract string Text { get; }

		#region 隐式/显式转换运算符

		/// <summary>
		/// True means the current value is not equal to 0 as judged by UI.Tools.EqualDouble, so a
		/// comparison series reads true when its value is 1.
		/// </summary>
		public static implicit operator bool(Series x)
		{
			return !UI.Tools.EqualDouble(x.Value, 0);
		}

		/// <summary>
		/// The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
		/// </summary>
		public static explicit operator int(Series x)
		{
			return (int)x.Value;
		}

		#endregion

		#region 系列之间的运算符

		public static Series operator - (Series s1, Series s2)
		{
			return new FunctionalSeries(s1, s2, (v1, v2) => v1 - v2, "{0} - {1}");
		}

		public static Series operator + (Series s1, Series s2)
		{
			return new FunctionalSeries(s1, s2, (v1, v2) => v1 + v2, "{0} + {1}");
		}

		public static Series operator * (Series s1, Series s2)
		{
			return new FunctionalSeries(s1, s2, (v1, v2) => v1 * v2, "{0} * {1}");
		}

		public static Series operator / (Series arr1, Series arr2)
		{
			// Division follows double rules, so a zero divisor yields infinity or NaN rather than
			// an exception.
			return new FunctionalSeries(arr1, arr2, (v1, v2) => v1 / v2, "{0} / {1}");
		}

		#endregion

		#region 系列与常数的运算符 s = this, value = v

		public static Series operator - (Series s, double value)
		{
			return new ConstFunctionalSeries(s, value, (v1, v2) => v1 - v2, "{0} - {1}");
		}

		public static Series operator + (Series s, double value)
		{
			return new ConstFunctionalSeries(s, value, (v1, v2) => v1 + v2, "{0} + {1}");
		}

		public static Series operator * (Series s, double value)
		{
			return new ConstFunctionalSeries(s, value, (v1, v2) => v1 * v2, "{0} * {1}");
		}

		public static Series operator / (Series s, double value)
		{
			return new ConstFunctionalSeries(s, value, (v1, v2) => v1 / v2, "{0} / {1}");
		}

		#endregion

		#region 与左右常数的转换 e.g. (double) s => (int) s => (s) 0.0

		public static implicit operator double (Series s)
		{
			return s.Value;
		}

		/// <summary>
		/// Both casts wrap the number in a ConstSeries so it can be combined with other series.
		/// </summary>
		public static explicit operator Series(double value)
		{
			return new ConstSeries(value);
		}

		public static explicit operator Series(int value)
		{
			return new ConstSeries(value);
		}

		#endregion

		#region 系列比较的运算符(序列之间的比较和序列与常数之间的比较)


		public static Series operator > (Series s1, Series s2)
		{
			Series s = s1;
			// The ?? assignment builds the delegate only while the cached field is still null.
			return new FunctionalSeries(s, s2, funSeriesMore ?? (funSeriesMore = (v1, v2) =>
				(v1 > v2) ? 1 : 0), "{0} > {1}");
		}

		public static Series operator > (Series s1, double s2)
		{
			Series s = s1;
			return new ConstFunctionalSeries(s, s2, funSeriesMoreConst ?? (funSeriesMoreConst = (v1, v2) =>
				(v1 > v2) ? 1 : 0), "{0} > {1}");
		}


		public static Series operator < (Series arr1, Series arr2)
		{
			Series s = arr1;
			return new FunctionalSeries(s, arr2, funSeriesLess ?? (funSeriesLess = (v1, v2) =>
				(v1 < v2) ? 1 : 0), "{0} < {1}");
		}

		public static Series operator < (Series arr1, double arr2)
		{
			Series s = arr1;
			return new ConstFunctionalSeries(s, arr2, funSeriesLessConst ?? (funSeriesLessConst = (v1, v2) =>
				(v1 < v2) ? 1 : 0), "{0} < {1}");
		}

		public static Series operator >= (Series s1, Series s2)
		{
			Series s = s1;
			return new FunctionalSeries(s, s2, funSeriesMoreEqual ?? (funSeriesMoreEqual = (v1, v2) =>
				(v1 >= v2) ? 1 : 0), "{0} >= {1}");
		}

		public static Series operator <= (Series s1, Series s2)
		{
			Series s = s1;
			return new FunctionalSeries(s, s2, funSeriesLessEqual ?? (funSeriesLessEqual = (v1, v2) =>
				(v1 <= v2) ? 1 : 0), "{0} <= {1}");
		}

		public static Series operator & (Series s1, Series s2)
		{
			Series s = s1;
			// Any nonzero operand counts as true; the result is 1 only when both operand values
			// are nonzero.
			return new FunctionalSeries(s, s2, funSeriesAnd ?? (funSeriesAnd = (v1, v2) =>
				(!UI.Tools.EqualDouble(v1, 0) && !UI.Tools.EqualDouble(v2, 0)) ? 1 : 0), "{0} & {1}");
		}

		public static Series operator | (Series s1, Series s2)
		{
			Series s = s1;
			// Gives 1 when at least one operand value is nonzero, otherwise 0.
			return new FunctionalSeries(s, s2, funSeriesOr ?? (funSeriesOr = (v1, v2) =>
				(!UI.Tools.EqualDouble(v1, 0) || !UI.Tools.EqualDouble(v2, 0)) ? 1 : 0), "{0} | {1}");
		}

		#endregion
	}

}
