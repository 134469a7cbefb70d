/*
 * Contract for a field of T that makes filters from one or many items, wraps itself under a parent
 * field, creates conditions and exposes typed fields.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Fields
{
	public interface IFieldWrapper<T>
	{
		string Title { get; }
		string FullTitle { get; }
		Type Type { get; }
		Filter<T> GetFilter(T item);
		Filter<T> GetFilter(IEnumerable<T> items);
		IFieldWrapper<TParent> GetComposite<TParent>(FieldWrapper<TParent, T> parent);
		Condition<T> CreateCondition(FilterDescription<T> filterDescription);
		Field<T, TValue> GetField<TValue>();
	}
}
