using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// The columns of a view as the fields that filter conditions are made on.
    /// </summary>
    public class ColumnProvider<T> : FieldProvider<T>
    {
        public ColumnProvider(ExtView<T> view)
            : base(view.Columns)
        {
        }

        public IEnumerable<IColumn<T>> Columns
        {
            get
            {
                foreach (var @field in All)
                    if (@field is IColumn<T>)
                        yield return (IColumn<T>)@field;
            }
        }

        public IColumn<T> FindColumn(string title)
        {
            return this[title] as IColumn<T>;
        }

        /// <summary>
        /// The accessible columns whose values are of the given type, or all of them for null.
        /// </summary>
        public IEnumerable<IColumn<T>> GetColumns(Type valueType)
        {
            foreach (var field in OfValueType(valueType))
            {
                var column = field as IColumn<T>;
                if (column != null && column.Accessible)
                    yield return column;
            }
        }
    }

    /// <summary>
    /// The column providers that filters of each item type are made with.
    /// </summary>
    public class FilterConfig
    {
        public static readonly FilterConfig Instance = new FilterConfig();

        private readonly Dictionary<Type, object> _providers = new Dictionary<Type, object>();

        public void RegisterColumnProvider<T>(ExtView<T> view)
        {
            _providers[typeof(T)] = new ColumnProvider<T>(view);
        }

        public ColumnProvider<T> GetColumnProvider<T>()
        {
            object provider;
            return _providers.TryGetValue(typeof(T), out provider) ? (ColumnProvider<T>)provider : null;
        }

        /// <summary>
        /// A condition of its own for the column, or null when the column takes the plain one of
        /// its value type.
        /// </summary>
        public ICondition<T> CreateCustomCondition<T, TValue>(ColumnProvider<T> provider, Column<T, TValue> column)
        {
            return null;
        }

        private readonly Dictionary<Type, object> _filters = new Dictionary<Type, object>();

        /// <summary>
        /// The saved filters of the item type, shared by every list of it.
        /// </summary>
        public BRIRETO.Filtering.FilterDescriptions.FilterDescriptionList<T> GetFilters<T>()
        {
            object filters;
            if (!_filters.TryGetValue(typeof(T), out filters))
                _filters[typeof(T)] = filters = new BRIRETO.Filtering.FilterDescriptions.FilterDescriptionList<T>();
            return (BRIRETO.Filtering.FilterDescriptions.FilterDescriptionList<T>)filters;
        }
    }
}
