/*
 * Keeps one FieldProvider for each item type, keyed by the type's full name, and hands it back by
 * type. A shared instance is available, but the public constructor also allows separate factories.
 */
namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Factory creates all needed fields.
    /// </summary>
    public class FieldFactory
    {
        #region Singleton

        public static readonly FieldFactory Instance = new FieldFactory();
        #endregion

        #region Constructor

        public FieldFactory()
        {
        }

        #endregion

        #region Members

        /// <summary>
        /// Wraps an operator in braces, so "+" becomes "{+}".
        /// </summary>
        public const string ArithmeticOperationFormat = "{{{0}}}";

        public static string[] ArithmeticOperationText = { "+", "-", "*", "/" };

        /// <summary>
        /// Stored as object because the providers have different generic types, and each is cast
        /// back on lookup.
        /// </summary>
        private readonly System.Collections.Generic.SortedList<string, object> _fieldHolderProviders = new System.Collections.Generic.SortedList<string, object>();

        #endregion

        #region Methods

        public void RegisterFieldProvider<T>(FieldProvider<T> provider)
        {
            string key = typeof(T).FullName;

            // The first provider registered for a type wins, and later ones are ignored. Types
            // without a full name, such as open generic parameters, are skipped.
            if (key == null || _fieldHolderProviders.ContainsKey(key))
                return;

            _fieldHolderProviders.Add(key, provider);
        }

        public virtual FieldProvider<T> GetFieldProvider<T>()
        {
            string key = typeof(T).FullName;

            // Returns null when nothing is registered for T.
            if (key != null && _fieldHolderProviders.ContainsKey(key))
                return _fieldHolderProviders[key] as FieldProvider<T>;

            return null;
        }

        #endregion
    }
}
