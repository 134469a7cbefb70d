using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// A drop-down of the days of the week, Sunday first, by their names in the current culture.
    /// </summary>
    public class WeekDayCombo : EnumExtCombo<DayOfWeek>
    {
        private class DayNameFormatter : Formatter<DayOfWeek>
        {
            public override string Format(DayOfWeek item)
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(item);
            }
        }

        public WeekDayCombo() : base(new DayNameFormatter())
        {
        }
    }

    /// <summary>
    /// Seven check boxes, one a day of the week (Sunday first); the pattern is a BitArray
    /// indexed by DayOfWeek, as TimeRange and Schedule keep their week days.
    /// </summary>
    public class WeekDaySelector : UserControl
    {
        private readonly CheckBox[] _days = new CheckBox[7];

        public event EventHandler PatternChanged;

        public WeekDaySelector()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true };
            for (int i = 0; i < 7; i++)
            {
                _days[i] = new CheckBox
                {
                    AutoSize = true,
                    Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)i),
                    Checked = true
                };
                _days[i].CheckedChanged += (s, e) => PatternChanged?.Invoke(this, EventArgs.Empty);
                panel.Controls.Add(_days[i]);
            }
            Controls.Add(panel);
        }

        public void SetPattern(BitArray pattern)
        {
            for (int i = 0; i < 7; i++)
                _days[i].Checked = pattern != null && i < pattern.Count && pattern[i];
        }

        public BitArray SelectedWeekdaysPattern
        {
            get
            {
                BitArray pattern = new BitArray(7);
                for (int i = 0; i < 7; i++)
                    pattern[i] = _days[i].Checked;
                return pattern;
            }
        }
    }
}
