/*
 * Edits DateTime values through a short-format DateTimePicker: CreateControl builds the picker,
 * InitializeEditor loads a value clamped into the picker's own date range, and Parse reads it back
 * with the time of day cut off.
 */
using System;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using System.Windows.Forms;
using TORLAFEN.Utils;

namespace TORLAFEN.UI.View
{
    public class DateEditorStyle : EditorStyle<DateTime>
    {
        #region IEnumEditor<DateTime> Members

        public Control CreateControl()
        {
            return new DateTimePicker()
            {
                Format = DateTimePickerFormat.Short
            };
        }

        public DateTime Parse(Control editor)
        {
            return GetControl(editor).Value.Date;
        }

        public void InitializeEditor(Control editor, DateTime value)
        {
            DateTimePicker picker = GetControl(editor);
            // The value is clamped to MinDate..MaxDate before it is assigned, because the picker
            // rejects out-of-range values with an exception. Only the date part is kept.
            picker.Value = Max(Min(value, picker.MaxDate), picker.MinDate).Date;
        }

        private DateTime Min(DateTime x, DateTime y)
        {
            return (x < y) ? x : y;
        }

        private DateTime Max(DateTime x, DateTime y)
        {
            return (x > y) ? x : y;
        }

        #endregion

        private DateTimePicker GetControl(Control control)
        {
            DateTimePicker d = (control as DateTimePicker);
            if (!(control is DateTimePicker))
            {
                throw new Exception("Wrong editor");
            }
            return d;
        }
    }
}
