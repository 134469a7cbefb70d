/*
 * Binds one advised DDE value to a column and writes the column's text for an item into it on each
 * Refresh.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;
using System;

namespace TORLAFEN.DDE.Tables
{
    internal class TableCell<T>
    {
        private readonly AdvisedValue _advisedValue;
        private readonly IColumn<T> _column;
        private readonly bool _rawValue;

        public TableCell(AdvisedValue advisedValue, IColumn<T> column, bool rawValue) {
            _advisedValue = advisedValue;
            _column = column;
            _rawValue = rawValue;
        }

        public void Refresh(T item) {
            if (item == null)
            {
                // An empty row shows 0 for numeric-like value types and a space otherwise. An int
                // column gives 0, while enum, DateTime, TimeSpan and reference-type columns give a
                // space.
                _advisedValue.Data = _column.Type.IsValueType
                    && !_column.Type.IsEnum
                    && _column.Type != typeof(TimeSpan) && _column.Type != typeof(DateTime)
                    ? "0" : " ";
            }
            else
            {
                // Raw double values skip the column's string formatting and are written with
                // DDECulture. If there is no such field, the normal path runs.
                if (_rawValue && _column.Type == typeof(double))
                {
                    var field = _column.GetField<double>();
                    if (field != null)
                    {
                        _advisedValue.Data = field.Get(item).ToString(Manager.DDECulture);
                        return;
                    }
                }
                _advisedValue.Data = Manager.CultureConvert(_column.GetString(item));
            }
        }
        public override bool Equals(object obj) {
            if (base.Equals(obj))
            {
                return true;
            }
            // Equality depends only on the AdvisedValue, so table Remove can match a stored cell
            // against a new one built from the same value.
            var that = obj as TableCell<T>;
            return that != null && _advisedValue.Equals(that._advisedValue);
        }
        public override int GetHashCode() {
            return _advisedValue.GetHashCode();
        }
    }
}
