/*
 * A modal dialog that edits a TimeRange in place. The constructor keeps the caller's object,
 * OnLoad copies its fields into the controls, and OnClosing copies the controls back only when the
 * dialog closes with OK. Two modes are offered: a weekday pattern with daily start and end times,
 * or one span from a start weekday and time to an end weekday and time. The radio buttons pick the
 * mode and enable its group box. Reset refills the controls from a new default TimeRange.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    public class TimeRangeEditor : DialogBase
    {
        /// <summary>
        /// The edited object is the caller's own reference, so after an OK close the caller sees
        /// the changes without copying anything back.
        /// </summary>
        private TimeRange _timeRange;


        /// <summary>
        /// A null argument is replaced by a default TimeRange, so the TimeRange property is never
        /// null.
        /// </summary>
        public TimeRangeEditor(TimeRange timeRange)
        {
            InitializeComponent();

            _timeRange = timeRange;
            if (_timeRange == null)
            {
                _timeRange = new TimeRange();
            }
        }

        /// <summary>
        /// On OK the edits are written into the passed object itself. With null, the new instance
        /// is not returned and the result is lost.
        /// </summary>
        public static Boolean EditTimeRange(TimeRange timeRange)
        {
            using (TimeRangeEditor dlg = new TimeRangeEditor(timeRange))
            {
                // The using block disposes the dialog after ShowDialog returns, so the edits
                // survive only in the passed TimeRange.
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Returns the constructor's argument, or the default made for null, which holds the edits
        /// once the dialog closes with OK.
        /// </summary>
        public TimeRange TimeRange
        {
            get
            {
                return _timeRange;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitControls(_timeRange);
        }
        
        private void InitControls(TimeRange timeRange)
        {
            weekDaySelector.SetPattern(timeRange.WeekDays);
            // Only the time of day is kept, shown on today's date: a stored start of 09:30 on any
            // date shows as today 09:30.
            dtpTimeFrom.Value = DateTime.Today + timeRange.DailyStartTime.TimeOfDay;
            dtpTimeTo.Value = DateTime.Today + timeRange.DailyEndTime.TimeOfDay;

            rbSingleRange.Checked = timeRange.IsSingleRange;
            rbOnDays.Checked = !rbSingleRange.Checked;
            // CheckedChanged fires only when the value changes, so the group enabling is applied
            // here directly.
            rbRangeType_CheckedChanged(null, null);

            cbWeekdayFrom.SelectedValue = timeRange.WeekStartDay;
            cbWeekdayTo.SelectedValue = timeRange.WeekEndDay;

            dtpWeekTimeFrom.Value = DateTime.Today + timeRange.WeeklyStartTime.TimeOfDay;
            dtpWeekTimeTo.Value= DateTime.Today + timeRange.WeeklyEndTime.TimeOfDay;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Any result other than OK leaves _timeRange untouched.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }

            // Both modes' fields are saved, whichever is selected.
            _timeRange.WeekDays = weekDaySelector.SelectedWeekdaysPattern;
            // Unspecified kind keeps the stored times free of a time zone. Only their time of day
            // is read back.
            _timeRange.DailyStartTime = DateTime.SpecifyKind(dtpTimeFrom.Value, DateTimeKind.Unspecified);
            _timeRange.DailyEndTime = DateTime.SpecifyKind(dtpTimeTo.Value, DateTimeKind.Unspecified);

            // Records which mode was active, since the fields of both modes are stored regardless.
            _timeRange.IsSingleRange = rbSingleRange.Checked;
            _timeRange.WeeklyStartTime = DateTime.SpecifyKind(dtpWeekTimeFrom.Value, DateTimeKind.Unspecified);
            _timeRange.WeeklyEndTime = DateTime.SpecifyKind(dtpWeekTimeTo.Value, DateTimeKind.Unspecified);
            _timeRange.WeekStartDay = cbWeekdayFrom.SelectedValue;
            _timeRange.WeekEndDay = cbWeekdayTo.SelectedValue;
        }

        private void btReset_Click(object sender, EventArgs e)
        {
            // Reset changes the controls only. _timeRange changes on closing with OK.
            InitControls(new TimeRange());
        }

        private void rbRangeType_CheckedChanged(object sender, EventArgs e)
        {
            // Both arguments are ignored, so InitControls can call this with nulls. InitControls
            // sets the radio buttons to opposite values, so one group is enabled and the other
            // disabled.
            gbOnDays.Enabled = rbOnDays.Checked;
            gbSingleRange.Enabled = rbSingleRange.Checked;
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required designer variable.
        private IContainer components = null;
        private Button btOk;
        private Button btCancel;
        private WeekDaySelector weekDaySelector;
        private GroupBox gbOnDays;
        private Label label2;
        private Label lbFrom;
        private DateTimePicker dtpTimeTo;
        private DateTimePicker dtpTimeFrom;
        private Button btReset;
        private GroupBox gbSingleRange;
        private DateTimePicker dtpWeekTimeTo;
        private Label label1;
        private Label label3;
        private DateTimePicker dtpWeekTimeFrom;
        private RadioButton rbSingleRange;
        private RadioButton rbOnDays;
        private WeekDayCombo cbWeekdayTo;
        private WeekDayCombo cbWeekdayFrom;

        /// <summary>
        /// Text and layout come from the form's resources through ApplyResources. btOk and btCancel
        /// set DialogResult, which OnClosing reads, and they are also the Accept and Cancel
        /// buttons, so Enter and Esc close the dialog the same way. Both radio buttons share one
        /// CheckedChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeRangeEditor));
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.gbOnDays = new System.Windows.Forms.GroupBox();
            this.dtpTimeTo = new System.Windows.Forms.DateTimePicker();
            this.weekDaySelector = new WeekDaySelector();
            this.label2 = new System.Windows.Forms.Label();
            this.lbFrom = new System.Windows.Forms.Label();
            this.dtpTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.btReset = new System.Windows.Forms.Button();
            this.gbSingleRange = new System.Windows.Forms.GroupBox();
            this.cbWeekdayTo = new WeekDayCombo();
            this.cbWeekdayFrom = new WeekDayCombo();
            this.dtpWeekTimeTo = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpWeekTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.rbSingleRange = new System.Windows.Forms.RadioButton();
            this.rbOnDays = new System.Windows.Forms.RadioButton();
            this.gbOnDays.SuspendLayout();
            this.gbSingleRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // gbOnDays
            // 
            this.gbOnDays.Controls.Add(this.dtpTimeTo);
            this.gbOnDays.Controls.Add(this.weekDaySelector);
            this.gbOnDays.Controls.Add(this.label2);
            this.gbOnDays.Controls.Add(this.lbFrom);
            this.gbOnDays.Controls.Add(this.dtpTimeFrom);
            resources.ApplyResources(this.gbOnDays, "gbOnDays");
            this.gbOnDays.Name = "gbOnDays";
            this.gbOnDays.TabStop = false;
            // 
            // dtpTimeTo
            // 
            this.dtpTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpTimeTo, "dtpTimeTo");
            this.dtpTimeTo.Name = "dtpTimeTo";
            this.dtpTimeTo.ShowUpDown = true;
            // 
            // weekDaySelector
            // 
            resources.ApplyResources(this.weekDaySelector, "weekDaySelector");
            this.weekDaySelector.Name = "weekDaySelector";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lbFrom
            // 
            resources.ApplyResources(this.lbFrom, "lbFrom");
            this.lbFrom.Name = "lbFrom";
            // 
            // dtpTimeFrom
            // 
            this.dtpTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpTimeFrom, "dtpTimeFrom");
            this.dtpTimeFrom.Name = "dtpTimeFrom";
            this.dtpTimeFrom.ShowUpDown = true;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // gbSingleRange
            // 
            this.gbSingleRange.Controls.Add(this.cbWeekdayTo);
            this.gbSingleRange.Controls.Add(this.cbWeekdayFrom);
            this.gbSingleRange.Controls.Add(this.dtpWeekTimeTo);
            this.gbSingleRange.Controls.Add(this.label1);
            this.gbSingleRange.Controls.Add(this.label3);
            this.gbSingleRange.Controls.Add(this.dtpWeekTimeFrom);
            resources.ApplyResources(this.gbSingleRange, "gbSingleRange");
            this.gbSingleRange.Name = "gbSingleRange";
            this.gbSingleRange.TabStop = false;
            // 
            // cbWeekdayTo
            // 
            this.cbWeekdayTo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbWeekdayTo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbWeekdayTo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbWeekdayTo.DropDownHeight = 150;
            this.cbWeekdayTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeekdayTo.FormattingEnabled = true;
            resources.ApplyResources(this.cbWeekdayTo, "cbWeekdayTo");
            this.cbWeekdayTo.Name = "cbWeekdayTo";
            this.cbWeekdayTo.SelectedValue = System.DayOfWeek.Sunday;
            // 
            // cbWeekdayFrom
            // 
            this.cbWeekdayFrom.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbWeekdayFrom.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbWeekdayFrom.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbWeekdayFrom.DropDownHeight = 150;
            this.cbWeekdayFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeekdayFrom.FormattingEnabled = true;
            resources.ApplyResources(this.cbWeekdayFrom, "cbWeekdayFrom");
            this.cbWeekdayFrom.Name = "cbWeekdayFrom";
            this.cbWeekdayFrom.SelectedValue = System.DayOfWeek.Sunday;
            // 
            // dtpWeekTimeTo
            // 
            this.dtpWeekTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpWeekTimeTo, "dtpWeekTimeTo");
            this.dtpWeekTimeTo.Name = "dtpWeekTimeTo";
            this.dtpWeekTimeTo.ShowUpDown = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // dtpWeekTimeFrom
            // 
            this.dtpWeekTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpWeekTimeFrom, "dtpWeekTimeFrom");
            this.dtpWeekTimeFrom.Name = "dtpWeekTimeFrom";
            this.dtpWeekTimeFrom.ShowUpDown = true;
            // 
            // rbSingleRange
            // 
            resources.ApplyResources(this.rbSingleRange, "rbSingleRange");
            this.rbSingleRange.Name = "rbSingleRange";
            this.rbSingleRange.UseVisualStyleBackColor = true;
            this.rbSingleRange.CheckedChanged += new System.EventHandler(this.rbRangeType_CheckedChanged);
            // 
            // rbOnDays
            // 
            resources.ApplyResources(this.rbOnDays, "rbOnDays");
            this.rbOnDays.Name = "rbOnDays";
            this.rbOnDays.UseVisualStyleBackColor = true;
            this.rbOnDays.CheckedChanged += new System.EventHandler(this.rbRangeType_CheckedChanged);
            // 
            // TimeRangeEditor
            // 
            this.AcceptButton = this.btOk;
            this.CancelButton = this.btCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rbOnDays);
            this.Controls.Add(this.rbSingleRange);
            this.Controls.Add(this.gbSingleRange);
            this.Controls.Add(this.btReset);
            this.Controls.Add(this.gbOnDays);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Name = "TimeRangeEditor";
            this.gbOnDays.ResumeLayout(false);
            this.gbOnDays.PerformLayout();
            this.gbSingleRange.ResumeLayout(false);
            this.gbSingleRange.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
