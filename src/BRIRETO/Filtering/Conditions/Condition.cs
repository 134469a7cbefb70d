/*
 * Gives the base types for filter conditions: a field, an operation and a right-hand expression
 * that turn into a Filter<T>. Condition<T> holds the FieldProvider used to look fields up by
 * title, and it defines identity and display through ToString. Condition<T, TValue> binds one
 * typed FieldWrapper, which GetFilter hands to the subclass's CreateFilter as the left side.
 * SetDefaultValue reads that field from a prototype item and feeds the value through the
 * subclass's RightExpression setter.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
    public abstract class Condition<T> : ICondition<T>
    {
        #region Construction

        internal protected FieldProvider<T> FieldProvider;

        protected Condition(FieldProvider<T> fieldProvider)
        {
            FieldProvider = fieldProvider;
        }

        #endregion

        #region Abstract Members

        public abstract IEnumerable<Operation> Operations { get; }

        public abstract Filter<T> GetFilter();

        public abstract string Field { get; }

        public abstract string RightExpression { get; set; }
        #endregion

        #region Virtual Members

        public virtual string ReadableExpression
        {
            get
            {
                return RightExpression;
            }
        }

        #endregion

        #region Methods

        public abstract void SetDefaultValue(T prototype);

        public abstract IEnumerable<IFieldWrapper<T>> GetOneTypeFieldHolders(bool includeThis);



        #endregion

        #region IOperation

        /// <summary>
        /// Two conditions are equal when their ToString text matches, for example two separate "Age
        /// is 5" conditions. Operation must be set first, since ToString reads Operation.Text.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ToString() == (obj != null ? obj.ToString() : null);
        }

        /// <summary>
        /// Uses the same text as Equals, so equal conditions give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public virtual Operation Operation { get; set; }

        public virtual Field<T, TValue> GetField<TValue>(string fieldName)
        {
            // Returns null when the field with this title has a value type other than TValue. A
            // title that no field has makes the provider's indexer return null, and the call then
            // fails.
            return FieldProvider.FindField<TValue>(fieldName);
        }

        public override string ToString()
        {
            // For a field "Age", operation text "is" and an empty expression this yields "Age is
            // <Empty>".
            return string.Format("{0} {1} {2}", Field, Operation.Text, string.IsNullOrEmpty(ReadableExpression) ? "<Empty>" : ReadableExpression);
        }
        #endregion
    }

    /// <summary>
    /// Represents simple filter with two parameters.
    /// </summary>
    public abstract class Condition<T, TValue> : Condition<T>
    {
        #region Construction

        protected abstract Filter<T> CreateFilter(Field<T, TValue> left);

        protected Condition(FieldProvider<T> fieldProvider, FieldWrapper<T, TValue> fieldholder):
            base(fieldProvider)
        {
            FieldWrapper = fieldholder;
        }


        #endregion

        #region Methods

        /// <summary>
        /// The wrapper is itself a Field&lt;T, TValue&gt;, so it serves directly as the left side.
        /// </summary>
        public override Filter<T> GetFilter()
        {
            return CreateFilter(FieldWrapper);
        }

        public override string Field
        {
            get
            {
                return FieldWrapper.FullTitle;
            }
        }


        public override IEnumerable<IFieldWrapper<T>> GetOneTypeFieldHolders(bool includeThis)
        {
            // Gathers every field of the provider whose value type is exactly TValue, this
            // condition's own field included.
            var result = new List<IFieldWrapper<T>>(FieldProvider.OfValueType(typeof(TValue)));

            // Removes this condition's own wrapper, so only the other fields of the same type
            // remain.
            if (!includeThis)
                result.Remove(FieldWrapper);

            return result;
        }

        public override void SetDefaultValue(T prototype)
        {
            // A null prototype, or a null value read from it, leaves the right expression
            // unchanged.
            if (prototype == null)
                return;

            var value = FieldWrapper.Get(prototype);

            if (value == null)
                return;

            // The value goes through the subclass's RightExpression parser, so the text form has
            // to be one that the parser reads back.
            RightExpression = value.ToString();
        }

        #endregion

        #region Auto-generated

        /// <summary>
        /// Set once by the constructor and used as the left side of every filter built here.
        /// </summary>
        public FieldWrapper<T, TValue> FieldWrapper { get; private set; }
        #endregion
    }
}
