using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Edits a Schedule: once at a date and time, or repeated from a start date (every so many
    /// hours and minutes, every so many days, on chosen week days, or on a day of the month), with
    /// an optional stop time. ScheduleChanged is raised on every edit.
    /// </summary>
    public class Scheduler : UserControl
    {
        /// <summary>
        /// Holds the schedule last set; GetSchedule keeps from it every field the controls do not
        /// show.
        /// </summary>
        private Schedule _schedule = new Schedule();

        private readonly GroupBox gbSchedule = new GroupBox();
        private readonly RadioButton rbOnce = new RadioButton();
        private readonly RadioButton rbRepeat = new RadioButton();
        private readonly DateTimePicker dtpOnceDate = new DateTimePicker();
        private readonly EnumExtCombo<ScheduleKind> cbKind = new EnumExtCombo<ScheduleKind>();
        private readonly DateTimePicker dtpStartDate = new DateTimePicker();
        private readonly DateTimePicker dtpStartTime = new DateTimePicker();
        private readonly Label lbEvery = new Label();
        private readonly NumericUpDown numPeriodItems = new NumericUpDown();
        private readonly Label lbPeriodItems = new Label();
        private readonly NumericUpDown numPeriodMinutes = new NumericUpDown();
        private readonly Label lbPeriodMinutes = new Label();
        private readonly WeekDaySelector weekDays = new WeekDaySelector();
        private readonly NumericUpDown numMonthDay = new NumericUpDown();
        private readonly CheckBox chkStopTime = new CheckBox();
        private readonly DateTimePicker dtpStopTime = new DateTimePicker();
        private bool _loading;

        public event EventHandler ScheduleChanged;

        public Scheduler()
        {
            InitializeComponent();
            SetSchedule(_schedule);
        }

        [DefaultValue("")]
        public string Caption
        {
            get { return gbSchedule.Text; }
            set { gbSchedule.Text = value; }
        }

        /// <summary>
        /// The kind a new repeated schedule starts with.
        /// </summary>
        [DefaultValue(ScheduleKind.Daily)]
        public ScheduleKind InitialScheduleKind
        {
            get { return _initialScheduleKind; }
            set
            {
                _initialScheduleKind = value;
                // Changes the current selection at once, and raises ScheduleChanged if the kind
                // differs; a later SetSchedule replaces it.
                cbKind.SelectedValue = value;
            }
        }
        private ScheduleKind _initialScheduleKind = ScheduleKind.Daily;

        [DefaultValue(true)]
        public bool ShowStopTime
        {
            get { return _showStopTime; }
            set
            {
                _showStopTime = value;
                chkStopTime.Visible = dtpStopTime.Visible = value;
            }
        }
        private bool _showStopTime = true;

        public bool IsValid
        {
            get { return GetSchedule().IsValid; }
        }

        public void SetSchedule(Schedule schedule)
        {
            // Cloned so edits never change the caller's object; GetSchedule clones again.
            _schedule = (Schedule)schedule.Clone();
            // Suppresses OnEdited while the controls are filled, so ScheduleChanged is not raised
            // once per field; UpdateControls runs once afterwards.
            _loading = true;
            try
            {
                rbOnce.Checked = _schedule.IsOnceRunSchedule;
                rbRepeat.Checked = !_schedule.IsOnceRunSchedule;
                // DateTimePicker rejects dates outside its own range, so these are clamped first.
                dtpOnceDate.Value = Clamp(_schedule.OnceDate);
                cbKind.SelectedValue = _schedule.ScheduleKind;
                dtpStartDate.Value = Clamp(_schedule.StartDate);
                dtpStartTime.Value = Clamp(_schedule.StartTime);
                // NumericUpDown rejects values outside Minimum..Maximum. Stored values are clamped
                // instead, and the clamped value is what GetSchedule returns: PeriodMinutes 75
                // comes back as 59, MonthDay 0 as 1.
                numPeriodItems.Value = Math.Max(numPeriodItems.Minimum, Math.Min(numPeriodItems.Maximum, _schedule.PeriodItems));
                numPeriodMinutes.Value = Math.Max(numPeriodMinutes.Minimum, Math.Min(numPeriodMinutes.Maximum, _schedule.PeriodMinutes));
                weekDays.SetPattern(_schedule.ActiveWeekDays);
                numMonthDay.Value = Math.Max(numMonthDay.Minimum, Math.Min(numMonthDay.Maximum, _schedule.MonthDay));
                chkStopTime.Checked = _schedule.UseStopTime;
                dtpStopTime.Value = Clamp(_schedule.StopTime);
            }
            finally
            {
                _loading = false;
            }
            UpdateControls();
        }

        /// <summary>
        /// The schedule as edited; what the controls do not show is kept from the one set.
        /// </summary>
        public Schedule GetSchedule()
        {
            Schedule schedule = (Schedule)_schedule.Clone();
            schedule.IsOnceRunSchedule = rbOnce.Checked;
            // Only the date part is kept here; StartTime keeps the picker's whole value.
            schedule.OnceDate = dtpOnceDate.Value.Date;
            schedule.ScheduleKind = cbKind.SelectedValue;
            schedule.StartDate = dtpStartDate.Value.Date;
            schedule.StartTime = dtpStartTime.Value;
            schedule.PeriodItems = (int)numPeriodItems.Value;
            schedule.PeriodMinutes = (int)numPeriodMinutes.Value;
            schedule.ActiveWeekDays = weekDays.SelectedWeekdaysPattern;
            // Always set, whatever the kind; a month day is only edited as a concrete day.
            schedule.IsConcreteMonthDaySchedule = true;
            schedule.MonthDay = (int)numMonthDay.Value;
            // A hidden stop time never applies, even if its box was left checked.
            schedule.UseStopTime = ShowStopTime && chkStopTime.Checked;
            schedule.StopTime = dtpStopTime.Value;
            return schedule;
        }

        private static DateTime Clamp(DateTime value)
        {
            if (value < DateTimePicker.MinimumDateTime) return DateTimePicker.MinimumDateTime;
            if (value > DateTimePicker.MaximumDateTime) return DateTimePicker.MaximumDateTime;
            return value;
        }

        private void UpdateControls()
        {
            bool repeat = rbRepeat.Checked;
            ScheduleKind kind = cbKind.SelectedValue;
            dtpOnceDate.Enabled = !repeat;
            cbKind.Enabled = dtpStartDate.Enabled = repeat;
            // Daily reuses the item count as days; Period uses it as hours, plus minutes.
            numPeriodItems.Visible = lbEvery.Visible = lbPeriodItems.Visible = kind == ScheduleKind.Period || kind == ScheduleKind.Daily;
            numPeriodMinutes.Visible = lbPeriodMinutes.Visible = kind == ScheduleKind.Period;
            lbPeriodItems.Text = Resources.Localize(kind == ScheduleKind.Period ? "hours" : "days");
            weekDays.Visible = kind == ScheduleKind.Weekly;
            numMonthDay.Visible = kind == ScheduleKind.Monthly;
            // For a once schedule these stay visible but disabled.
            numPeriodItems.Enabled = numPeriodMinutes.Enabled = weekDays.Enabled = numMonthDay.Enabled = repeat;
            // Follows the checkbox alone, whether the schedule repeats or not.
            dtpStopTime.Enabled = chkStopTime.Checked;
        }

        private void OnEdited(object sender, EventArgs e)
        {
            if (_loading)
                return;
            UpdateControls();
            ScheduleChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            gbSchedule.Dock = DockStyle.Fill;
            rbOnce.Text = Resources.Localize("Once on");
            rbOnce.Location = new Point(8, 20);
            rbOnce.AutoSize = true;
            dtpOnceDate.Format = DateTimePickerFormat.Short;
            dtpOnceDate.Location = new Point(100, 18);
            dtpOnceDate.Width = 100;
            rbRepeat.Text = Resources.Localize("Repeat");
            rbRepeat.Location = new Point(8, 46);
            rbRepeat.AutoSize = true;
            cbKind.Location = new Point(100, 44);
            cbKind.Width = 100;
            dtpStartDate.Format = DateTimePickerFormat.Short;
            dtpStartDate.Location = new Point(206, 44);
            dtpStartDate.Width = 100;
            dtpStartTime.Format = DateTimePickerFormat.Time;
            dtpStartTime.ShowUpDown = true;
            dtpStartTime.Location = new Point(206, 18);
            dtpStartTime.Width = 100;
            lbEvery.Text = Resources.Localize("Every");
            lbEvery.Location = new Point(24, 74);
            lbEvery.AutoSize = true;
            numPeriodItems.Location = new Point(100, 72);
            numPeriodItems.Width = 50;
            numPeriodItems.Maximum = 1000;
            lbPeriodItems.Location = new Point(154, 74);
            lbPeriodItems.AutoSize = true;
            numPeriodMinutes.Location = new Point(206, 72);
            numPeriodMinutes.Width = 50;
            numPeriodMinutes.Maximum = 59;
            lbPeriodMinutes.Text = Resources.Localize("minutes");
            lbPeriodMinutes.Location = new Point(260, 74);
            lbPeriodMinutes.AutoSize = true;
            weekDays.Location = new Point(24, 70);
            weekDays.Size = new Size(300, 50);
            numMonthDay.Location = new Point(100, 72);
            numMonthDay.Width = 50;
            numMonthDay.Minimum = 1;
            numMonthDay.Maximum = 31;
            chkStopTime.Text = Resources.Localize("Stop at");
            chkStopTime.Location = new Point(8, 124);
            chkStopTime.AutoSize = true;
            dtpStopTime.Format = DateTimePickerFormat.Time;
            dtpStopTime.ShowUpDown = true;
            dtpStopTime.Location = new Point(100, 122);
            dtpStopTime.Width = 100;
            gbSchedule.Controls.AddRange(new Control[] { rbOnce, dtpOnceDate, rbRepeat, cbKind, dtpStartDate, dtpStartTime, lbEvery, numPeriodItems, lbPeriodItems, numPeriodMinutes, lbPeriodMinutes, weekDays, numMonthDay, chkStopTime, dtpStopTime });
            Controls.Add(gbSchedule);
            Size = new Size(330, 156);

            rbOnce.CheckedChanged += OnEdited;
            rbRepeat.CheckedChanged += OnEdited;
            dtpOnceDate.ValueChanged += OnEdited;
            cbKind.SelectedIndexChanged += OnEdited;
            dtpStartDate.ValueChanged += OnEdited;
            dtpStartTime.ValueChanged += OnEdited;
            numPeriodItems.ValueChanged += OnEdited;
            numPeriodMinutes.ValueChanged += OnEdited;
            weekDays.PatternChanged += OnEdited;
            numMonthDay.ValueChanged += OnEdited;
            chkStopTime.CheckedChanged += OnEdited;
            dtpStopTime.ValueChanged += OnEdited;
            ResumeLayout(false);
        }
    }
}
