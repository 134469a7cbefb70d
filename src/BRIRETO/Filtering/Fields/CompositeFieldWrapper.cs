namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Field from field. Access two times: first of all the first field provides value, and then the second field provides final value.
    /// </summary>
    /// <typeparam name="TParent">holding type.</typeparam>
    /// <typeparam name="T">connection type.</typeparam>
    /// <typeparam name="TValue">value type.</typeparam>
    public class CompositeFieldWrapper<TParent, T, TValue> : FieldWrapper<TParent, TValue>
    {
        #region Fields

        protected readonly FieldWrapper<T, TValue> InnerFieldWrapper;

        protected readonly Field<TParent, T> ParentField;

        #endregion

        #region Construction

        public CompositeFieldWrapper(string title, Field<TParent, T> parentField, FieldWrapper<T, TValue> inner, string parent)
            : base(title, inner.Composite(parentField), parent)
        {
            this.InnerFieldWrapper = inner;
            ParentField = parentField;
        }

        #endregion

        #region Interface

        /// <summary>
        /// Reads through the parent field and then the inner wrapper, so an override of the inner
        /// Get takes effect here.
        /// </summary>
        public override TValue Get(TParent item)
        {
            return InnerFieldWrapper.Get(ParentField[item]);
        }

        #endregion
    }

}
