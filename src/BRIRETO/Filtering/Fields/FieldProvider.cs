/*
 * Holds the list of field wrappers available for an item type. It finds a wrapper by trimmed full
 * title, or by exact value type, and casts a found wrapper to a typed field.
 */
namespace BRIRETO.Filtering.Fields
{
    public class FieldProvider<T>
    {
        #region Fields

        protected System.Collections.Generic.List<IFieldWrapper<T>> Fields = new System.Collections.Generic.List<IFieldWrapper<T>>();

        #endregion

        /// <summary>
        /// Exposes the live list, so changes made through it affect every lookup.
        /// </summary>
        public System.Collections.Generic.IList<IFieldWrapper<T>> All { get { return Fields; } }

        #region Construction

        public FieldProvider(params System.Collections.Generic.IEnumerable<IFieldWrapper<T>>[] views)
        {
            foreach (var view in views)
            {
                Add(view);
            }
        }

        public void Add(System.Collections.Generic.IEnumerable<IFieldWrapper<T>> fieldHolders)
        {
            Fields.AddRange(fieldHolders);
        }

        #endregion

        #region Interface

        /// <summary>
        /// find a field by its name.
        /// </summary>
        public virtual IFieldWrapper<T> this[string title]
        {
            get
            {
                // Leading and trailing spaces are ignored on both sides, so " Age " finds "Age".
                // The first match wins, no match gives null, and a null title throws.
                return Fields.Find(column => column.FullTitle.Trim() == title.Trim());
            }
        }

        public virtual Field<T, TValue> FindField<TValue>(string title)
        {
            // Returns null when the value type differs. A missing title fails here because the
            // indexer returned null.
            return this[title].GetField<TValue>();
        }

        public IFieldWrapper<T> FindField(string title)
        {
            return this[title];
        }

        public IFieldWrapper<T> First
        {
            get
            {
                // Throws when the provider holds no fields.
                return Fields[0];
            }
        }

        public System.Collections.Generic.IEnumerable<IFieldWrapper<T>> OfValueType(System.Type type)
        {
            foreach (var field in Fields)
            {
                // A null type yields every field. Otherwise types must match exactly, so an int?
                // field is not returned for int.
                if (type != null && field.Type != type)
                    continue;

                yield return field;
            }
        }

        #endregion
    }
}
