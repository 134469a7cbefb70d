namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Field from field. Access two times: first of all the first field provides value, and then the second field provides final value.
    /// </summary>
    /// <typeparam name="T">holding type.</typeparam>
    /// <typeparam name="TConnection">connection type.</typeparam>
    /// <typeparam name="TValue">value type.</typeparam>
    public class CompositeField<T, TConnection, TValue> : Field<T, TValue>
    {
        #region Fields

        private readonly Field<T, TConnection> _outer;
        private readonly Field<TConnection, TValue> _inner;

        #endregion

        #region Construction

        public CompositeField(Field<T, TConnection> outer, Field<TConnection, TValue> inner)
        {
            this._outer = outer;
            this._inner = inner;
        }

        #endregion

        #region Interface

        public override TValue Get(T item)
        {
            // The outer field maps the item to a connection value, and the inner field then reads
            // from that, e.g. order -> customer -> name.
            return _inner[_outer[item]];
        }

        public override void Set(T item, TValue value)
        {
            // Writing goes into the connection object; for a value-type connection the write lands
            // on a copy returned by the outer field.
            _inner[_outer[item]] = value;
        }

        public override string Name
        {
            // Gives a dotted path such as "Customer.Name".
            get { return string.Format("{0}.{1}", _outer.Name, _inner.Name); }
        }

        #endregion
    }
}
