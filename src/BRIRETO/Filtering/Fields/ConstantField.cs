/*
 * Field that returns the same stored value for every item and shows that value as its name.
 */
namespace BRIRETO.Filtering.Fields
{
    public class ConstantField<T, TValue> : Field<T, TValue>
    {
        #region Fields

        private readonly TValue _value;

        #endregion

        #region Construction

        public ConstantField() : this(default(TValue)) { }

        public ConstantField(TValue value)
        {
            _value = value;
        }

        #endregion

        #region Interface

        public override TValue Get(T item)
        {
            return _value;
        }

        public override string Name
        {
            // A null value gives an empty name, because string.Format prints null arguments as
            // empty text.
            get { return string.Format("{0}", _value); }
        }

        #endregion
    }
}
