/*
 * Gives a field a title and a parent prefix, so it can be listed, looked up and filtered by name.
 * Reads pass through to the wrapped field. GetComposite re-roots the wrapper under a parent field,
 * which lets nested members be addressed from an outer item type. CreateCondition hands the
 * wrapper's value type to a FilterDescription, so the matching condition is built without a cast.
 */
using System;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using TORLAFEN;

namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Stores method how to get value from an object, can be used for displaying it as a column.
    /// </summary>    
    public class FieldWrapper<T, TValue> : Field<T, TValue>, IFieldWrapper<T>
    {
        #region Variables

        protected readonly Field<T, TValue> Field;

        #endregion

        #region Construction 

        public FieldWrapper(string title, Field<T, TValue> field) : this(title, field, string.Empty)
        {
        }

        public FieldWrapper(string title, TORLAFEN.Func<T, TValue> field) : this(title, field, string.Empty)
        {
        }

        /// <summary>
        /// The cast goes through the implicit conversion, which wraps the function in a
        /// DelegateField.
        /// </summary>
        public FieldWrapper(string title, TORLAFEN.Func<T, TValue> field, string parent) : this(title, (Field<T, TValue>)field, parent)
        {
        }

        public FieldWrapper(string title, Field<T, TValue> field, string parent)
        {
            this.Title = title;
            this.Parent = parent;
            Field = field;
        }

        #endregion

        #region Interface

        public override TValue Get(T item)
        {
            return Field.Get(item);
        }

        public string Title { get; }

        public string Parent { get; }

        /// <summary>
        /// Joined with no separator; the parent is expected to carry its own dot, so "Order." and
        /// "Date" give "Order.Date".
        /// </summary>
        public string FullTitle { get { return Parent + Title; } }

        public override string Name
        {
            get { return FullTitle; }
        }

        public Type Type
        {
            get { return typeof(TValue); }
        }

        #endregion

        public Filter<T> GetFilter(T item)
        {
            // Relies on a conversion from the item's value to Filter<TValue>.
            return new FieldFilter<T, TValue>(this, (Filter<TValue>)Get(item));
        }

        public Filter<T> GetFilter(System.Collections.Generic.IEnumerable<T> items)
        {
            // Matches items whose value equals the value of any item in the collection.
            return new FieldFilter<T, TValue>(this, new ListFilter<TValue>(TORLAFEN.Tools.Select(items, this.Get)));
        }

        #region Implicit Conversion

        public virtual IFieldWrapper<TParent> GetComposite<TParent>(FieldWrapper<TParent, T> parent)
        {
            // A wrapper of the item itself collapses to the parent's own field under this title,
            // instead of nesting.
            if (Field is ThisField<T>)
                return new FieldWrapper<TParent, T>(Title, parent.Field, parent.Parent);

            // The prefix grows by the parent's title: parent "Customer", an empty Parent and title
            // "Name" give "Customer.Name".
            return new CompositeFieldWrapper<TParent, T, TValue>(Title, parent.Field, this, parent.Title + "." + Parent);
        }

        public virtual Condition<T> CreateCondition(FilterDescription<T> filterDescription)
        {
            // The FilterDescription receives TValue as a type argument, so it can pick the
            // condition type for this field.
            return filterDescription.CreateCondition<TValue>(this);
        }

        #endregion

        public virtual Field<T, TValue1> GetField<TValue1>()
        {
            // Exact type match only; an int wrapper asked for long returns null.
            if (typeof(TValue1) != typeof(TValue))
                return null;

            return (Field<T, TValue1>)(object)this;
        }
    }
}
