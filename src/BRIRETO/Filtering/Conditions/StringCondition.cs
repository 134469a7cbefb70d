/*
 * Builds string filters for a field. The chosen operation turns the right-hand text into a value
 * filter, and FieldFilter applies it to the field read from each item. The operations offered are
 * shared singletons, so they match stored ones by reference as well as by Name. StubCondition only
 * carries three strings: field, operation and expression.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
	public class StringCondition<T, TValue>: Condition<T, TValue>
	{
		public abstract class StringOperation: Operation
		{
			public abstract Filter<TValue> GetFilter(string expr);
		}
		public abstract class StringObjectOperation: StringOperation
		{
		}
		public abstract class StringSearchOperation: StringOperation
		{
		}
		public class Contains: StringSearchOperation
		{
			public override string Text { get {return "contains";}}
			public override Filter<TValue> GetFilter(string expr) { return new SearchFilter<TValue>(expr, true); }
		}
		/// <summary>
		/// Inherits the contains search but negates it; its Name stays its own type name, so it is
		/// not equal to Contains.
		/// </summary>
		public class DoesntContain: Contains
		{
			public override string Text { get {return "doesn't contain";}}
			public override Filter<TValue> GetFilter(string expr) { return base.GetFilter(expr).Negate(); }
		}
		public class StartsWith: StringSearchOperation
		{
			public override string Text { get {return "starts with";}}
			public override Filter<TValue> GetFilter(string expr) { return new SearchFilter<TValue>(expr, false); }
		}
		/// <summary>
		/// The trailing underscore keeps the class name apart from object.Equals; Name restores the
		/// plain word that Operation equality compares.
		/// </summary>
		public class Equals_: StringObjectOperation
		{
			public override string Name { get {return "Equals";}}
			public override string Text { get {return "=";}}
			public override Filter<TValue> GetFilter(string expr) { return new StringEqualFilter<TValue>(expr); }
		}
		public class NotEquals_: StringObjectOperation
		{
			public override string Name { get {return "Not Equals";}}
			public override string Text { get {return "!=";}}
			public override Filter<TValue> GetFilter(string expr) { return new StringEqualFilter<TValue>(expr).Negate(); }
		}
		public class OneOf: StringObjectOperation
		{
			public override string Text { get {return "is one of";}}
			public override Filter<TValue> GetFilter(string expr)
			{
				// Comma list with each item trimmed: "a, b ,c" gives a, b and c, while an empty
				// expression gives one empty item.
				var values=expr.Split(',');
				for(int i=0; i<values.Length; i++)
					values[i]=values[i].Trim();
				return new StringListFilter<TValue>(values);
			}
		}

		public override string RightExpression { get; set; } = string.Empty;
		/// <summary>
		/// Stays true unless the three-argument constructor sets it.
		/// </summary>
		public bool AllowEmptyValue { get; } = true;

		public StringCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TValue> field, bool allowEmptyValue): base(fieldProvider, field) {AllowEmptyValue=allowEmptyValue;}
		public StringCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TValue> field): base(fieldProvider, field) {}

		protected override Filter<T> CreateFilter(Field<T, TValue> left)
		{
			// When Operation is not a StringOperation the inner filter is null and is still
			// wrapped.
			var filter=(Operation as StringOperation)?.GetFilter(RightExpression);
			return new FieldFilter<T, TValue>(left, filter);
		}

		public override IEnumerable<Operation> Operations {get {
				return new Operation[]{
					Singleton<Equals_>.Instance,
					Singleton<NotEquals_>.Instance,
					Singleton<Contains>.Instance,
					Singleton<StartsWith>.Instance,
					Singleton<OneOf>.Instance,
					Singleton<DoesntContain>.Instance,
				};
			}}

		public override string ReadableExpression
		{
			get
			{
				// Non-empty text is shown in double quotes; empty text falls back to the base
				// text.
				if(!string.IsNullOrEmpty(RightExpression))
					return "\""+RightExpression+"\"";
				return base.ReadableExpression;
			}
		}
	}

	internal class StubCondition
	{
		public readonly string field;
		public readonly string op;
		public readonly string expr;
		public StubCondition(string field, string op, string expr)
		{
			this.field=field;
			this.op=op;
			this.expr=expr;
		}
	}
}
