/*
 * Untyped view of a field wrapper, so wrappers with different value types can sit in one list and
 * still give filters, composites, conditions and typed fields.
 */
using System;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Fields
{
    public interface IFieldWrapper<T>
    {
        string FullTitle { get; }

        Type Type { get; }

        Filter<T> GetFilter(T item);

        Filter<T> GetFilter(System.Collections.Generic.IEnumerable<T> items);

        IFieldWrapper<TParent> GetComposite<TParent>(FieldWrapper<TParent, T> parent);

        Conditions.Condition<T> CreateCondition(FilterDescription<T> filterDescription);

        Field<T, TValue> GetField<TValue>();
    }
}
