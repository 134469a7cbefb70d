namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Represents one column.
    /// </summary>
    /// <typeparam name="TValue">value type.</typeparam>
    public abstract class Field<T, TValue>
    {
        #region Methods

        public abstract TValue Get(T item);

        /// <summary>
        /// The indexer only forwards to Get and Set, so overrides of those change indexer behaviour
        /// too.
        /// </summary>
        public TValue this[T item]
        {
            get { return Get(item); }
            set { Set(item, value); }
        }

        public virtual void Set(T item, TValue value)
        {
            // Fields are read-only unless a subclass overrides Set.
            throw new System.Exception("Assignment not supported");
        }

        #endregion

        #region Virtual Methods

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        /// <summary>
        /// Chains this field after parent, so the result reads parent[item] and then this field on
        /// that value.
        /// </summary>
        public Field<TParent, TValue> Composite<TParent>(Field<TParent, T> parent)
        {
            return new CompositeField<TParent, T, TValue>(parent, this);
        }

        #region Implicit conversion

        /// <summary>
        /// implicit cast from callback to field.
        /// </summary>
        /// <param name="callback">read callback.</param>
        public static implicit operator Field<T, TValue>(ReadCallback callback)
        {
            return new DelegateField<T, TValue>(callback);
        }

        /// <summary>
        /// implicit cast from callback to field.
        /// </summary>
        /// <param name="func">read callback.</param>
        public static implicit operator Field<T, TValue>(TORLAFEN.Func<T, TValue> func)
        {
            // Wraps func so it fits ReadCallback; a null item never reaches func because
            // DelegateField returns default first.
            return new DelegateField<T, TValue>(t => func(t));
        }

        /// <summary>
        /// implicit cast from string to field.
        /// </summary>
        /// <param name="fieldName">field name.</param>
        public static implicit operator Field<T, TValue>(string fieldName)
        {
            // A string converts implicitly to a member lookup, which throws if the name does not
            // resolve.
            return new DynamicField<T, TValue>(fieldName);
        }

        /// <summary>
        /// implicit conversion to converter
        /// </summary>
        /// <param name="field">the field to convert.</param>
        /// <returns><see cref="System.Converter{TInput,TOutput}"/></returns>
        public static implicit operator System.Converter<T, TValue>(Field<T, TValue> @field)
        {
            return item => field[item];
        }
        #endregion

        #region delegates

        public delegate TValue ReadCallback(T item);

        public delegate void WriteCallback(T item, TValue value);

        #endregion

        #region Static Methods

        /// <summary>
        /// Compose two fields into the new one.
        /// </summary>
        /// <typeparam name="TConnection">connection type.</typeparam>
        /// <param name="outer">first field.</param>
        /// <param name="inner">second field.</param>
        /// <returns>new field made from first two.</returns>
        public static Field<T, TValue> Compose<TConnection>(Field<T, TConnection> outer, Field<TConnection, TValue> inner)
        {
            return new CompositeField<T, TConnection, TValue>(outer, inner);
        }

        #endregion
    }
}
