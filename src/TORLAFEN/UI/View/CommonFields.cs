/*
 * Builds composable predicates over items for filtering views: field values are compared, combined
 * arithmetically, matched against lists or text, and joined by and, or and not. Composite filters
 * subscribe to their children's FilterChanged events and re-raise them, so a change anywhere in a
 * filter tree reaches its root. FilterList keeps those subscriptions in step with its membership.
 * It disposes children that are removed or replaced.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using BRIRETO.Filtering.Fields;
using TORLAFEN;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
namespace TORLAFEN.UI.View
{
	/// <summary>
	/// Computes a numeric value per item by applying one operator to two child fields, through a
	/// delegate emitted once in the constructor.
	/// </summary>
	public class ArithmeticField<T, NumT> : Field<T, NumT>
	{
		private Field<T, NumT> First, Second;
		private ArithmeticOperation ArithmeticOperation;
        private OperationCallback _operation;
		public ArithmeticField(Field<T, NumT> First, ArithmeticOperation op, Field<T, NumT> Second)
		{
			this.First = First;
			this.Second = Second;
			this.ArithmeticOperation = op;
            SetCallbacks();
		}
		/// <summary>
		/// With no Second field the First value is returned unchanged. Otherwise, for Sub with a =
		/// 7 and b = 3, the delegate returns 4.
		/// </summary>
		public override NumT Get(T item)
		{
            var a = First.Get(item);
            if (Second == null)
                return a;
            var b = Second.Get(item);
            return _operation(a,b);
		}
        ///使用DynamicMethod 来提高效率
        public delegate NumT OperationCallback(NumT num1, NumT num2);
        /// <summary>
        /// Emits a static method that loads both arguments, applies one IL arithmetic opcode and
        /// returns the result. For integer types, Div by zero throws DivideByZeroException, while
        /// for double it yields infinity or NaN.
        /// </summary>
        protected void SetCallbacks()
        {
            var type = typeof(ArithmeticField<T, NumT>);
            DynamicMethod dm = new DynamicMethod("ReadCB", MethodAttributes.Public | MethodAttributes.Static, CallingConventions.Standard, typeof(NumT), new Type[] { typeof(NumT), typeof(NumT) }, type, true);
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            // Add is the fallback for any enum value the switch does not match.
            OpCode op = OpCodes.Add;
            switch (this.ArithmeticOperation)
            {
                case ArithmeticOperation.Add:
                    op = OpCodes.Add;
                    break;
                case ArithmeticOperation.Div:
                    op = OpCodes.Div;
                    break;
                case ArithmeticOperation.Mult:
                    op = OpCodes.Mul;
                    break;
                case ArithmeticOperation.Sub:
                    op = OpCodes.Sub;
                    break;
            }
            il.Emit(op);
            il.Emit(OpCodes.Ret);
            // Built only here, so the operator is fixed for the field's lifetime.
            this._operation = dm.CreateDelegate(typeof(OperationCallback)) as OperationCallback;
        }
        public override string ToString()
        {
            // Renders the enum name, e.g. "a Add b".
            return string.Format("{0} {1} {2}", First, ArithmeticOperation, Second);
        }
    }

	public class MoneyFormatter : Formatter<double>
	{
		public override string Format(double item)
		{
			// 1234.5 formats as "$1,234.50", with the group separator taken from the current
			// culture.
			return item.ToString("$#,0.00");
		}
	}
}

namespace BRIRETO.Filtering.Filters
{
    #region Filters
    /// <summary>
    /// Matches everything. It is the identity for And and the absorbing element for Or.
    /// </summary>
    public class NoFilter<T> : Filter<T>
    {
        public static readonly NoFilter<T> Instance = TORLAFEN.Singleton<NoFilter<T>>.Instance;
        public override bool Test(T item)
        {
            return true;
        }
        public override Filter<T> And(Filter<T> other)
        {
            return other;
        }
        public override Filter<T> Or(Filter<T> other)
        {
            return this;
        }
        public override string ToString()
        {
            return "*";
        }
    }

    /// <summary>
    /// Its text form is the delegate's own ToString, which gives the delegate type name rather than
    /// the condition.
    /// </summary>
    public class PredicateFilter<T> : Filter<T>
    {
        Predicate<T> Predicate;
        public PredicateFilter(Predicate<T> predicate)
        {
            this.Predicate = predicate;
        }
        public override bool Test(T item)
        {
            return Predicate(item);
        }
        public override string ToString()
        {
            return Predicate.ToString();
        }
    }
    public class ListFilter<T> : Filter<T>
    {
        protected List<T> _Values;
        public List<T> Values
        {
            get { return _Values; }
            set
            {
                // Only a different list instance raises FilterChanged. Editing the current list in
                // place raises nothing.
                if (object.ReferenceEquals(_Values, value) == false)
                {
                    _Values = value;
                    RaiseFilterChanged();
                }
            }
        }
        public ListFilter(IEnumerable<T> values)
        {
            // Duplicates are removed on construction. The setter does not repeat this.
            _Values = new List<T>(TORLAFEN.UI.Tools.Unique(values));
        }
        public ListFilter(params T[] values)
            : this((IEnumerable<T>)values)
        {
        }
        public override bool Test(T value)
        {
            // BinarySearch assumes Values is sorted by the default comparer of T. On an unsorted
            // list it can miss values that are present.
            return Values.BinarySearch(value) >= 0;
        }
        public override string ToString()
        {
            var sb = new StringBuilder("in (");
            var delimiter = "";
            foreach (var item in Values)
            {
                // Produces "in (1,2,3)". The delimiter is empty before the first item.
                sb.AppendFormat("{1}{0}", item, delimiter);
                delimiter = ",";
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
    public class SearchFilter<T> : Filter<T>
    {
        string m_Pattern;
        bool m_Anywhere;
        public SearchFilter(string str)
            : this(str, false)
        {
        }
        public SearchFilter(string str, bool anywhere)
        {
            this.m_Pattern = str;
            this.m_Anywhere = anywhere;
        }
        /// <summary>
        /// Null items never match. The comparison ignores case and uses the invariant culture, so
        /// "Apple" starts with "ap".
        /// </summary>
        public override bool Test(T item)
        {
            if (item == null)
                return false;
            if (m_Anywhere)
                return item.ToString().IndexOf(m_Pattern, StringComparison.InvariantCultureIgnoreCase) >= 0;
            return item.ToString().StartsWith(m_Pattern, StringComparison.InvariantCultureIgnoreCase);
        }
        public override string ToString()
        {
            if (m_Anywhere)
                return string.Format("contains '{0}'", m_Pattern);
            return string.Format("starts with '{0}'", m_Pattern);
        }
    }
    /// <summary>
    /// Applies a filter on column values to the value a field extracts from each item. It forwards
    /// the child's change events as its own.
    /// </summary>
    public class FieldFilter<T, ColT> : Filter<T>
    {
        Field<T, ColT> m_Field;
        Filter<ColT> m_Filter;
        public FieldFilter(Field<T, ColT> field, Filter<ColT> filter)
        {
            this.m_Field = field;
            this.m_Filter = filter;
            m_Filter.FilterChanged += new Filter<ColT>.FilterChangedEvent(ChainFilterChanged);
        }
        public override void Dispose()
        {
            m_Filter.Dispose();
            base.Dispose();
        }
        void ChainFilterChanged(Filter<ColT> child)
        {
            RaiseFilterChanged();
        }
        public override bool Test(T item)
        {
            return m_Filter.Test(m_Field[item]);
        }
        public override string ToString()
        {
            return string.Format("{0} {1}", m_Field.Name, m_Filter);
        }

        public override Filter<T> Negate()
        {
            // Negation is pushed into the column filter, and the field is kept.
            return new FieldFilter<T, ColT>(this.m_Field, this.m_Filter.Negate());
        }
    }

	/// <summary>
	/// Compares two fields of the same item. Sign picks &lt;, = or &gt;, and m_Negate inverts the
	/// outcome.
	/// </summary>
	public class FieldComparerFilter<T, ColT> : Filter<T>
	{
		Field<T, ColT> Left, Right;
		IComparer<ColT> m_Comparer;
		int Sign;
		bool m_Negate;
		/// <summary>
		/// Indexed by Sign + 1, plus 3 when negated, so each negation sits three slots after its
		/// plain form.
		/// </summary>
		static string[] signs = new string[] { "<", "=", ">", ">=", "!=", "<=" };
		public FieldComparerFilter(Field<T, ColT> left, Field<T, ColT> right, int sign, bool negate)
			: this(left, right, sign, negate, Comparer<ColT>.Default)
		{
		}
		public FieldComparerFilter(Field<T, ColT> left, Field<T, ColT> right, int sign, bool negate, IComparer<ColT> comparer)
		{
			Left = left;
			Right = right;
			// Normalized to -1, 0 or 1, so a sign of 5 behaves as 1.
			this.Sign = Math.Sign(sign);
			this.m_Negate = negate;
			m_Comparer = comparer;
		}
		public override bool Test(T value)
		{
			// == binds tighter than ^, so the match is computed first and then flipped. With Left
			// 3, Right 5 and Sign -1, the result is true, or false when negated.
			return Math.Sign(m_Comparer.Compare(Left[value], Right[value])) == this.Sign ^ m_Negate;
		}
		/// <summary>
		/// With Sign 0 negated, the index is 0 + 1 + 3 = 4, giving "!=".
		/// </summary>
		public string SignStr { get { return signs[this.Sign + 1 + (m_Negate ? 3 : 0)]; } }
		public override string ToString()
		{
			// With a ThisField on the left, only the sign and the right side are printed, e.g. "<
			// 5".
			if (Left is ThisField<T>)
				return string.Format("{1} {2}", Left, SignStr, Right);
			else
				return string.Format("{0} {1} {2}", Left, SignStr, Right);
		}

		public override Filter<T> Negate()
		{
			return new FieldComparerFilter<T, ColT>(this.Left, this.Right, this.Sign, !this.m_Negate, this.m_Comparer);
		}
	}
	public class NotFilter<T> : Filter<T>
	{
		Filter<T> Op;
		public NotFilter(Filter<T> Filter)
		{
			Op = Filter;
			Op.FilterChanged += ChainFiltersChanged;
		}
		public override void Dispose()
		{
			Op.FilterChanged -= ChainFiltersChanged;
			Op.Dispose();
			base.Dispose();
		}
		public override bool Test(T item)
		{
			return !Op.Test(item);
		}

		public override string ToString()
		{
			return string.Format("!{0}", Op);
		}

		public override Filter<T> Negate()
		{
			// Negating a NotFilter unwraps it and returns the inner filter itself.
			return Op;
		}
	}

	/// <summary>
	/// Each member is subscribed to the owner's ChainFiltersChanged while it is in the list. The
	/// owner is notified, with a null argument, after every add or removal.
	/// </summary>
	public class FilterList<T> : IList<Filter<T>>
	{
		Filter<T> Owner;
        List<Filter<T>> _Filters = new List<Filter<T>>();
		public FilterList(Filter<T> Owner)
		{
			this.Owner = Owner;
		}
		public void AddRange(IEnumerable<Filter<T>> range)
		{
			foreach (var item in range)
				this.Add(item);
		}
		void Subscribe(Filter<T> item)
		{
			item.FilterChanged += Owner.ChainFiltersChanged;
			Owner.ChainFiltersChanged(null);
		}
		/// <summary>
		/// Removal also disposes the filter, so a removed filter must not be reused.
		/// </summary>
		void Unsubscribe(Filter<T> item)
		{
			item.FilterChanged -= Owner.ChainFiltersChanged;
			item.Dispose();
			Owner.ChainFiltersChanged(null);
		}
		#region IList<Filter<T>> Members

		public int IndexOf(Filter<T> item)
		{
			return _Filters.IndexOf(item);
		}

		public void Insert(int index, Filter<T> item)
		{
			_Filters.Insert(index, item);
			Subscribe(item);
		}

		public void RemoveAt(int index)
		{
			var removed = _Filters[index];
			_Filters.RemoveAt(index);
			Unsubscribe(removed);
		}

		public Filter<T> this[int index]
		{
			get
			{
				return _Filters[index];
			}
			set
			{
				// Assigning the same instance is ignored. Otherwise the old filter is unsubscribed
				// and disposed before the new one is subscribed.
				if (!object.ReferenceEquals(_Filters[index], value))
				{
					Unsubscribe(_Filters[index]);
					_Filters[index] = value;
					Subscribe(_Filters[index]);
				}
			}
		}
		#endregion
		#region ICollection<Filter<T>> Members

		public void Add(Filter<T> item)
		{
			_Filters.Add(item);
			Subscribe(item);
		}

		public void Clear()
		{
			// The owner is notified once per item and once more after the list empties.
			foreach (var item in _Filters)
				Unsubscribe(item);
            _Filters.Clear();
			Owner.ChainFiltersChanged(null);
		}

		public bool Contains(Filter<T> item)
		{
			return _Filters.Contains(item);
		}

		public void CopyTo(Filter<T>[] array, int arrayIndex)
		{
			_Filters.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return _Filters.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(Filter<T> item)
		{
			if (_Filters.Remove(item))
			{
				Unsubscribe(item);
				return true;
			}
			return false;
		}

		#endregion

		#region IEnumerable<Filter<T>> Members

		public IEnumerator<Filter<T>> GetEnumerator()
		{
			return _Filters.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Filters.GetEnumerator();
		}

		#endregion

		public string ToString(string delimiter)
		{
			StringBuilder sb = new StringBuilder();
            foreach (var filter in _Filters)
				sb.AppendFormat("{0}({1})", (sb.Length == 0 ? "" : delimiter), filter);
			return sb.ToString();
		}
	}
	public class OrFilter<T> : BoolFilter<T>
	{
		public OrFilter(params Filter<T>[] filters)
			: base(filters)
		{
		}
		public OrFilter(IEnumerable<Filter<T>> filters)
			: base(filters)
		{
		}
		public override Filter<T> Or(Filter<T> other)
		{
			// Builds a new OrFilter from the current Filters. The collection initializer then adds
			// other to the new filter's Filters.
			return new OrFilter<T>(Filters) { Filters = { other } };
		}
		public override bool Test(T item)
		{
			// Stops at the first match, and an empty list yields false.
			foreach (var filter in Filters)
				if (filter.Test(item))
					return true;
			return false;
		}
		public override string ToString()
		{
			return Filters.ToString(" || ");
		}
	}
	public class AndFilter<T> : BoolFilter<T>
	{
		public AndFilter(params Filter<T>[] filters)
			: base(filters)
		{
		}
		public AndFilter(IEnumerable<Filter<T>> filters)
			: base(filters)
		{
		}
		public override Filter<T> And(Filter<T> other)
		{
			return new AndFilter<T>(Filters) { Filters = { other } };
		}
		public override bool Test(T item)
		{
			// Stops at the first failure, and an empty list yields true.
			foreach (var filter in Filters)
				if (!filter.Test(item))
					return false;
			return true;
		}
		public override string ToString()
		{
			return Filters.ToString(" && ");
		}
	}
    #endregion
}
