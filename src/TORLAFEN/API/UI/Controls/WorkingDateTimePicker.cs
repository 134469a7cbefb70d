/*
 * Date picker whose Value skips weekends: a Saturday or Sunday set in code or picked by the user
 * moves forward to the next Monday, and ValueChanged fires only when that adjusted value changes.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    public class WorkingDateTimePicker : DateTimePicker
    {
        private DateTime value;

        public WorkingDateTimePicker()
        {
            this.value = base.Value;
        }

        public new DateTime Value
        {
            get { return this.value; }
            set { this.UpdateValue(value); }
        }

        private void UpdateValue(DateTime value)
        {
            var adjusted = AdjustValue(value);

            // Setting base.Value raises OnValueChanged, which calls back here with the adjusted
            // date; that second pass finds the values equal and stores the date through SetValue.
            if (base.Value != adjusted)
            {
                base.Value = adjusted;
                return;
            }

            this.SetValue(adjusted);
        }

        private static DateTime AdjustValue(DateTime value)
        {
            // Steps forward a day at a time; a Saturday becomes Sunday and then Monday, and a
            // weekday is returned unchanged.
            for (; value.DayOfWeek == DayOfWeek.Saturday || value.DayOfWeek == DayOfWeek.Sunday; value = value.AddDays(1));

            return value;
        }

        private void SetValue(DateTime value)
        {
            if (this.value != value)
            {
                this.value = value;
                base.OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does not call the base, so listeners see ValueChanged only from SetValue.
        /// </summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            this.UpdateValue(base.Value);
        }
    }
}
