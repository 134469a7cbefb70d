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

        private readonly Dictionary<Type, Func<System.Windows.Forms.Control>> _stringDesigners = new Dictionary<Type, Func<System.Windows.Forms.Control>>();
        private readonly Dictionary<Type, List<object>> _excludedEnums = new Dictionary<Type, List<object>>();

        /// <summary>
        /// A condition on values of TValue is edited with a TDesigner control (its text is the
        /// expression) in place of a plain text box; a combo box of its own gets the values to
        /// choose from.
        /// </summary>
        public void RegisterStringDesigner<TValue, TDesigner>(IEnumerable<TValue> values = null) where TDesigner : System.Windows.Forms.Control, new()
        {
            _stringDesigners[typeof(TValue)] = () =>
            {
                var designer = new TDesigner();
                var combo = designer as System.Windows.Forms.ComboBox;
                if (values != null && combo != null && combo.Items.Count == 0)
                    foreach (TValue value in values)
                        combo.Items.Add(value.ToString());
                return designer;
            };
        }

        /// <summary>
        /// The control that edits conditions on values of the type, or null for plain text.
        /// </summary>
        public System.Windows.Forms.Control CreateStringDesigner(Type valueType)
        {
            Func<System.Windows.Forms.Control> create;
            return _stringDesigners.TryGetValue(valueType, out create) ? create() : null;
        }

        /// <summary>
        /// Values of the enum that conditions do not offer.
        /// </summary>
        public void RegisterExcludedEnum<TEnum>(IEnumerable<TEnum> values)
        {
            List<object> excluded;
            if (!_excludedEnums.TryGetValue(typeof(TEnum), out excluded))
                _excludedEnums[typeof(TEnum)] = excluded = new List<object>();
            foreach (TEnum value in values)
                excluded.Add(value);
        }

        /// <summary>
        /// The values of the enum a condition offers: each value once, the excluded ones left out.
        /// </summary>
        public IEnumerable<object> GetEnumValues(Type enumType)
        {
            List<object> excluded;
            _excludedEnums.TryGetValue(enumType, out excluded);
            var values = new List<object>();
            foreach (object value in Enum.GetValues(enumType))
                if (!values.Contains(value) && (excluded == null || !excluded.Contains(value)))
                    values.Add(value);
            return values;
        }
    }
}
