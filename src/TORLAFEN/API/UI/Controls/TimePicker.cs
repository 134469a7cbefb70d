/*
 * Composite WinForms control for picking an execution time, either as an exact clock time ("at")
 * or as an interval from now ("in"), with a "no value" state. One DateTimePicker holds what the
 * user typed. The flags _Default and _InMode decide how GetValue turns that into a DateTime, and
 * SetValue and SetRelatedValue go the other way. Picker edits flow into
 * ValueOrCheckedStateChanged, which syncs the checkbox with _Default and raises OnValueChanged.
 * UpdateConstraints must follow any bound or mode change so the picker's limits fit the mode.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls
{
	public class TimePicker : System.Windows.Forms.UserControl
	{
		const	int		WH_MOUSE = 7;

		DateTime	_MinimumTime	=	DateTimePicker.MinimumDateTime;
		DateTime	_MaximumTime	=	DateTimePicker.MaximumDateTime;
		/// <summary>
		/// True while no time is chosen: Value then returns DefaultValue and the picker is
		/// unchecked and covered by the hider label.
		/// </summary>
		bool		_Default		=	true;
		/// <summary>
		/// True for interval mode, where only the hour, minute and second of the picker are used as
		/// an offset added to the current moment.
		/// </summary>
		bool		_InMode			=	false;
		/// <summary>
		/// Last value reported through OnValueChanged; it starts equal to the non-cancel
		/// DefaultValue.
		/// </summary>
		DateTime	_oldvalue		=	DateTimePicker.MinimumDateTime;
		/// <summary>
		/// Moment the maximum was last set or slid; UpdateConstraints counts whole days elapsed
		/// since then.
		/// </summary>
		DateTime	_MaxTimeSet		=	DateTime.Now;
		bool		_MaximumTimeSliding	= false;
		bool		_CancelMode		=	false;
		bool		_ShowDate		=	false;

		DateTime DefaultValue
		{
			// Sentinel meaning "no value": the picker's maximum date in cancel mode, otherwise its
			// minimum date.
			get { return _CancelMode ? DateTimePicker.MaximumDateTime : DateTimePicker.MinimumDateTime; }
		}

		[Category("Additional")]
		public event OnValueChangedEvent OnValueChanged;

		[Category("Additional")]
		public DateTime Value
		{
			get
			{
				return GetValue();
			}
			set
			{
				SetValue(value);
			}
		}

		[Category("Additional")]
		public DateTime MinimumTime
		{
			get
			{
				return _MinimumTime;
			}
			set 
			{ 
				SetMinTime(value);
				RefreshControls();
			}
		}

		[Category("Additional")]
		public DateTime MaximumTime
		{
			get { return _MaximumTime; }
			set
			{ 
				SetMaxTime(value);
				RefreshControls();
			}
		}

		[Category("Additional")]
		public bool MaximumTimeSliding
		{
			get { return _MaximumTimeSliding; }
			set
			{ 
				_MaximumTimeSliding = value;
				// Re-applies the current maximum so _MaxTimeSet restarts from now when sliding is
				// switched.
				SetMaxTime(_MaximumTime);
				RefreshControls();
			}
		}

		[Category("Additional")]
		public DateTime UTCMinimumTime
		{
			get { return _MinimumTime.ToUniversalTime(); }
			set 
			{
				MinimumTime = value.ToLocalTime();
			}
		}

		[Category("Additional")]
		public bool CancelMode
		{
			get { return _CancelMode; }
			set { _CancelMode	=	value; }
		}

		[Category("Additional")]
		public bool ShowDate
		{
			get { return _ShowDate; }
			set 
			{ 
				_ShowDate = value; 
				UpdateConstraints();					
				RefreshControls();
			}
		}

		[Category("Additional")]
		public DateTime UTCValue
		{
			get
			{
				return GetUTCValue();
			}
			set
			{
				SetUTCValue(value);
			}
		}


		[Category("Additional")]
		public override string Text 
		{
			get 
			{
				return Strings.ExecutionTimeToText(UTCValue); 
			}
			set 
			{
				// Parsing falls back to DefaultValue and is bounded by MinimumTime; the result
				// goes through SetValue, so sentinels end up in the default state.
				Value = Strings.TextToExecutionTime(value, DefaultValue, MinimumTime);
			}
		}


		[Category("Additional")]
		public DateTime RelatedValue
		{
			get
			{
				return GetRelatedValue();
			}
			set
			{
				SetRelatedValue(value);
			}
		}

	

		public TimePicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			RefreshControls();

			// The date popup and its list are only built the first time the date link is clicked.
			_PopupListBox = new LazyValue<ListBox>(InitPopupListBox);
			_Popup = new LazyValue<ToolStripDropDown>(InitPopup);
		}

		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			// With ShowUpDown on, Up and Down keys step whichever field of the focused picker is
			// selected, so the wheel edits that field instead of scrolling the parent.
			if (dtpTime.Focused)
			{
				if (e.Delta > 0)
				{
					SendKeys.Send("{UP}");
				}
				else
				{
					SendKeys.Send("{DOWN}");
				}
			}
			else
			{
				base.OnMouseWheel(e);
			}
		}

		#region Implementation

		DateTime GetMinTime(DateTime now)
		{
			// Returns the later of the current moment and _MinimumTime; both value paths use it as
			// the earliest allowed time.
			return now > _MinimumTime ? now : _MinimumTime;
		}

		DateTime GetRelatedValue() 
		{
			// Relative values are encoded on the picker's minimum date: that date plus the
			// interval, so callers can store an interval in a DateTime.
			if (_Default) return DefaultValue;
			
			if (_InMode)
			{
				DateTime v = DateTimePicker.MinimumDateTime;
				v = v.AddHours(dtpTime.Value.Hour);
				v = v.AddMinutes(dtpTime.Value.Minute);
				v = v.AddSeconds(dtpTime.Value.Second);
				return v;
			}
			else 
			{
				return Value;
			}
		}

		void SetRelatedValue(DateTime value) 
		{
			// A relative encoding is the picker's minimum date or the next day plus a time of day;
			// the two sentinels themselves are excluded.
			if (
				(value != DateTimePicker.MinimumDateTime) &&
				(value != DateTimePicker.MaximumDateTime) &&
				((value.Date == DateTimePicker.MinimumDateTime.Date) ||
				 (value.Date == DateTimePicker.MinimumDateTime.Date.AddDays(1)))
			) 
			{
				// Moves the encoded offset onto today; e.g. minimum date plus 1 day 00:30 becomes
				// tomorrow 00:30. Only its hour, minute and second are read back.
				value = DateTime.Today.Add(value - DateTimePicker.MinimumDateTime.Date);
				_Default = false;
				_InMode = true;
				dtpTime.Checked = true;
				UpdateConstraints();
				SetControlValue(value);
				RefreshControls();
			}
			else
			{
				if (value != DateTimePicker.MinimumDateTime && value < DateTime.Now)
					value = value.AddDays((DateTime.Now - value).TotalDays + 1);
				SetValue(value);
			}
		}

		void SetControlValue(DateTime value)
		{
			if (!_InMode)
			{
				// Absolute values are clamped to the picker's bounds and, without the date shown,
				// raised to the later of now and the minimum; interval values are written
				// unchanged.
				if (value > dtpTime.MaxDate) value = dtpTime.MaxDate;
				if (value < dtpTime.MinDate) value = dtpTime.MinDate;
				if (!ShowDate)
				{
					var now = DateTime.Now;
					var minTime = GetMinTime(now);
					if (value < minTime)
						value = minTime;
				}
			}
			dtpTime.Value = value;
		}

		DateTime GetUTCValue()
		{
			return Value == DefaultValue ? Value : Value.ToUniversalTime();
		}

		/// <summary>
		/// Turns a stored value into a concrete UTC time: sentinels pass through unchanged, a
		/// relative encoding becomes now plus its hours, minutes and seconds, and an absolute time
		/// more than a minute past is pushed about one day past now.
		/// </summary>
		public static DateTime ConvertRelatedToRealTime(DateTime value)
		{
			if (
				(value != DateTimePicker.MinimumDateTime) &&
				(value != DateTimePicker.MaximumDateTime)
			)
			{
				if (
					(value.Date == DateTimePicker.MinimumDateTime.Date) ||
					(value.Date == DateTimePicker.MinimumDateTime.Date.AddDays(1))
				)
				{
					DateTime now = DateTime.Now;
					now = now.AddHours(value.Hour);
					now = now.AddMinutes(value.Minute);
					value = now.AddSeconds(value.Second);
				}
				else 
				{
					if (value < DateTime.Now.AddMinutes(-1))
						value = value.AddDays((DateTime.Now - value).TotalDays + 1);
				}

				value = value.ToUniversalTime();
			}

			return value;
		}

		void SetUTCValue(DateTime value)
		{
			// The default sentinel is passed on as is so it still matches DefaultValue after the
			// call.
			SetValue(value == DefaultValue ? value : value.ToLocalTime());
		}

		DateTime GetValue()
		{
			DateTime val = DateTime.Now;
			DateTime ret = DefaultValue;

			if (_Default) return ret;

			if (_InMode) 
			{
				// Interval mode: the offset counts from the later of now and the minimum; e.g.
				// minimum 14:00, now 13:00 and 00:30 gives 14:30.
				ret = GetMinTime(DateTime.Now);
				ret = ret.AddHours(dtpTime.Value.Hour);
				ret = ret.AddMinutes(dtpTime.Value.Minute);
				ret = ret.AddSeconds(dtpTime.Value.Second);
			}
			else 
			{
				ret = dtpTime.Value;
			}


			// A time more than a minute before the earliest allowed moment is taken as tomorrow;
			// e.g. 08:00 entered at 09:00 without a date yields tomorrow 08:00.
			if (ret.AddMinutes(1) < GetMinTime(val))
			{
				ret = ret.AddDays(1);
			}	

			return ret;
		}

		void SetValue(DateTime value)
		{
			// Any value at or beyond the picker's extremes counts as "no value", as does the
			// current sentinel; SetValue always leaves interval mode.
			_Default = ((value == DefaultValue) || (value >= DateTimePicker.MaximumDateTime) || (value <= DateTimePicker.MinimumDateTime));
			_InMode = false;
			if (!_Default)
			{
				SetControlValue(value);
			}
			RefreshControls();
		}

		void FireOnValueChanged()
		{
			if (OnValueChanged != null)
				OnValueChanged();
		}

		#endregion

		#region Controls

		void RefreshControls()
		{
			lbMode.Visible = !_Default;
			dtpTime.Checked = !_Default;
			hider.Visible = _Default;
			lbMode.Text = Resources.Localize(_InMode ? "in:" : "at:");
			if (_Default)
			{
				// Quoted literal, so the picker shows only this word instead of a time.
				dtpTime.CustomFormat = "' default'";
			}
			else
			{
				// The quoted blanks pad the front of the field's text; interval mode shows the
				// offset with h, m and s units, absolute mode shows the culture's long time.
				dtpTime.CustomFormat = "'      '" + (_InMode ? "HH 'h' mm 'm' ss 's'" : CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
			}

			lbDate.BringToFront();
			// The date link is only meaningful for an absolute time with ShowDate on.
			lbDate.Visible = !_Default && !_InMode && ShowDate;
		}

		private void lbMode_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			_InMode = !_InMode;
			UpdateConstraints();
			if (_InMode)
			{
				// Switching modes seeds a starting value: a one-minute interval, or the earliest
				// allowed absolute time.
				SetControlValue(DateTime.Today.AddMinutes(1));
			}
			else
			{
				SetControlValue(GetMinTime(DateTime.Now));
			}
			dtpTime.Focus();

			RefreshControls();
			ShowModeSwitchHint();
		}

		bool _suppressValueChanged	= false;
		bool _showSwitchHint = false;

		void UpdateConstraints()
		{
			// Changing MinDate/MaxDate can raise the picker's ValueChanged; the flag makes
			// dtpTime_ValueChanged ignore it, and the single reconcile call after the finally
			// handles it once.
			_suppressValueChanged = true;
			bool chk = dtpTime.Checked;
			try
			{
				if (!_InMode && ShowDate)
				{
					if (_MaximumTimeSliding)
					{
						var now = DateTime.Now;
						// This reduces to whole days elapsed since _MaxTimeSet; e.g. set Monday
						// 10:00 and checked Wednesday 11:00 gives 2, so the maximum moves two days
						// later.
						int days = (int)((_MaximumTime - _MaxTimeSet).TotalDays - (_MaximumTime - now).TotalDays);
						if (days > 0)
						{
							_MaxTimeSet = now;
							_MaximumTime = MaximumTime.AddDays(days);
						}
					}
					dtpTime.MaxDate = _MaximumTime;
					dtpTime.MinDate = _MinimumTime;
				}
				else
				{
					// Time-only and interval entries need the full picker range, because the date
					// part of the picker does not carry the real date there.
					dtpTime.MinDate = DateTimePicker.MinimumDateTime;
					dtpTime.MaxDate = DateTimePicker.MaximumDateTime;
				}

				// Restores the checkbox state saved before the bounds were changed.
				if (dtpTime.Checked != chk)
				{
					dtpTime.Checked = chk;
				}
			}
			finally
			{
				_suppressValueChanged = false;
			}
			ValueOrCheckedStateChanged();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			HideToolTip();
			toolTipSwitch.Hide(this);
			toolTipSwitch.RemoveAll();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed (e);
			HideToolTip();
			toolTipSwitch.Hide(this);
			toolTipSwitch.RemoveAll();
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			if (!Visible) return;
			if (Disposing)
			{
				timer.Enabled = false;
				return;
			}
			
			if (dtpTime.Focused && !_Default)
			{
				string tt = "";

				// The tooltip tells the user the resolved moment when it isn't visible: the date
				// if it is not today and the date link is hidden, and in interval mode the
				// resulting clock time.
				if (Value.Date != DateTime.Today && !ShowDate)
					tt = Value.Date.ToShortDateString();

				if (_InMode)
					tt += (tt == "" ? "" : " ") + Value.ToLongTimeString();

				if (tt != "")
					ShowToolTip(tt);
				else
					HideToolTip();
			}
			else
				HideToolTip();

			// Polled here as well as on ValueChanged: a checkbox that disagrees with _Default is
			// reconciled on the next tick.
			if (_Default == dtpTime.Checked)
			{
				ValueOrCheckedStateChanged();
			}

			// The mode-switch hint is kept only while the mouse is over the mode link.
			if (!_showSwitchHint)
			{
				toolTipSwitch.Hide(this);
				toolTipSwitch.RemoveAll();
			}
		}

		void HideToolTip()
		{
			toolTip.Hide(this);
			toolTip.RemoveAll();
		}

		void ShowToolTip(string tt)
		{
			toolTip.Show(tt, this, lbMode.Right, -Height, 100000);
		}

		private void TimePicker_Load(object sender, System.EventArgs e)
		{
			if (!DesignMode) timer.Enabled = true;
		}

		void ShowModeSwitchHint()
		{
			if (_showSwitchHint)
			{
				string msg = "";
				if (_InMode)
				{
					msg = "in time interval\nclick for exact time";
				}
				else
				{
					msg = "at exact time\nclick for time interval";
				}
				toolTipSwitch.Show(Resources.Localize(msg), this, lbMode.Left, Height + 15, 100000);
			}
		}

		private void llMode_MouseEnter(object sender, System.EventArgs e)
		{
			_showSwitchHint = true;
			ShowModeSwitchHint();
		}

		private void llMode_MouseLeave(object sender, System.EventArgs e)
		{
			_showSwitchHint = false;
		}
		#endregion

		private void dtpTime_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Typing i switches to interval mode and a to exact-time mode; each only acts when not
			// already in that mode.
			if((e.KeyChar=='i' || e.KeyChar=='I') && !_InMode)
				lbMode_LinkClicked(null,null);
			if((e.KeyChar=='a' || e.KeyChar=='A') && _InMode)
				lbMode_LinkClicked(null,null);
		}

		private void SetMaxTime(DateTime maxTime)
		{
			// Capped at the picker's maximum; _MaxTimeSet becomes the base for sliding.
			if (maxTime > DateTimePicker.MaximumDateTime) maxTime = DateTimePicker.MaximumDateTime;
			_MaximumTime = maxTime;
			_MaxTimeSet = DateTime.Now;
			UpdateConstraints();
		}

		private void SetMinTime(DateTime minTime)
		{
			if (minTime < DateTimePicker.MinimumDateTime) minTime = DateTimePicker.MinimumDateTime;
			_MinimumTime = minTime;
			// If the new minimum is within one second of the maximum or past it, the maximum is
			// raised to match.
			if (_MinimumTime > (_MaximumTime - TimeSpan.FromSeconds(1))) _MaximumTime = _MinimumTime;
			UpdateConstraints();
			// In absolute time-only mode the current value is rewritten so SetControlValue lifts
			// it to the new minimum.
			if (!(_InMode || ShowDate || _Default)) SetControlValue(Value);
		}

		private void llDate_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			FillDays(_PopupListBox);
			_Popup.Value.Show(lbDate.PointToScreen(new Point(0,0)));
		}
		
		ToolStripDropDown InitPopup()
		{
			var dd = new ToolStripDropDown();
			dd.Margin = Padding.Empty;
			dd.Padding = Padding.Empty;
			
			var host = new ToolStripControlHost(_PopupListBox);
			host.Margin = new Padding(0, -1, 0, -2);
			host.Padding = Padding.Empty;
			dd.Items.Add(host);

			return dd;
		}

		ListBox InitPopupListBox()
		{
			var lb = new ListBox();
			lb.FormattingEnabled = true;
			lb.Format += (s, ee) => ee.Value = FormatDate((DateTime)ee.ListItem);
			lb.KeyDown += (s, ee) =>
			{
				if (ee.KeyCode == Keys.Return || ee.KeyCode == Keys.Space) DateSelected();
			};
			lb.Click += (s, ee) => DateSelected();
			lb.MouseMove += (s, ee) =>
			{
				var i = lb.IndexFromPoint(ee.Location);
				if (i != -1) lb.SelectedIndex = i;
			};
			return lb;
		}

		void DateSelected()
		{
			if (_PopupListBox.Value.SelectedItem == null) return;
			// Keeps the current time of day and replaces only the date; the Value setter then
			// clamps it.
			Value = ((DateTime)_PopupListBox.Value.SelectedItem).Date + Value.TimeOfDay;
			_Popup.Value.Hide();
		}

		void FillDays(ListBox lb)
		{
			int d = 0;
			lb.Items.Clear();
			// Stops at seven entries.
			while (lb.Items.Count < 7)
			{
				var dt = DateTime.Now.AddDays(d);
				// Only days for which APITools.IsTradingDay returns true are listed, starting with
				// today.
				if (APITools.IsTradingDay(dt)) lb.Items.Add(dt);
				d++;
			}
		}

		string FormatDate(DateTime dt)
		{
			// Leading blanks pad the label text the same way for all three forms.
			return dt.Date == DateTime.Now.Date ? " today" : 
				dt.Date == DateTime.Now.AddDays(1).Date ? " tomorrow" : 
				dt.Date.ToString("ddd, MMM dd");
		}

		private void dtpTime_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_suppressValueChanged)
				ValueOrCheckedStateChanged();
		}

		void ValueOrCheckedStateChanged()
		{
			// The date link text follows the picker on every change, even while it is hidden.
			lbDate.Text = FormatDate(dtpTime.Value.Date);
			bool wasDefault = _Default;
			// A checkbox that disagrees with _Default means the user toggled it; checking seeds
			// the same starting value as a mode switch.
			if (_Default == dtpTime.Checked)
			{
				_Default = !dtpTime.Checked;
				if (!_Default)
				{
					if (_InMode)
						SetControlValue(DateTime.Today.AddMinutes(1));
					else
						SetControlValue(GetMinTime(DateTime.Now));
				}
				RefreshControls();
				if (!_Default)
					dtpTime.Focus();
			}

			var v = Value;
			bool valueChanged = (v != _oldvalue);

			// Fires when the value differs from the last reported one or when the control enters
			// or leaves the default state.
			if (valueChanged || wasDefault != _Default)
			{
				FireOnValueChanged();
				if (valueChanged) _oldvalue = v;
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Handlers get no arguments and must read Value, UTCValue or RelatedValue themselves.
		/// </summary>
		public delegate void OnValueChangedEvent(); 
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimePicker));
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.lbMode = new System.Windows.Forms.LinkLabel();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipSwitch = new System.Windows.Forms.ToolTip(this.components);
			this.lbDate = new System.Windows.Forms.LinkLabel();
			this.hider = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// dtpTime
			// 
			resources.ApplyResources(this.dtpTime, "dtpTime");
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowCheckBox = true;
			this.dtpTime.ShowUpDown = true;
			this.dtpTime.ValueChanged += new System.EventHandler(this.dtpTime_ValueChanged);
			this.dtpTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dtpTime_KeyPress);
			// 
			// lbMode
			// 
			resources.ApplyResources(this.lbMode, "lbMode");
			this.lbMode.BackColor = System.Drawing.SystemColors.Window;
			this.lbMode.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.lbMode.Name = "lbMode";
			this.lbMode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbMode_LinkClicked);
			this.lbMode.MouseEnter += new System.EventHandler(this.llMode_MouseEnter);
			this.lbMode.MouseLeave += new System.EventHandler(this.llMode_MouseLeave);
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways = true;
			// 
			// toolTipSwitch
			// 
			this.toolTipSwitch.AutoPopDelay = 5000000;
			this.toolTipSwitch.InitialDelay = 10;
			this.toolTipSwitch.ReshowDelay = 10;
			this.toolTipSwitch.ShowAlways = true;
			// 
			// lbDate
			// 
			resources.ApplyResources(this.lbDate, "lbDate");
			this.lbDate.BackColor = System.Drawing.SystemColors.Window;
			this.lbDate.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.lbDate.Name = "lbDate";
			this.lbDate.TabStop = true;
			this.lbDate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDate_LinkClicked);
			// 
			// hider
			// 
			resources.ApplyResources(this.hider, "hider");
			this.hider.BackColor = System.Drawing.SystemColors.Window;
			this.hider.Name = "hider";
			// 
			// TimePicker
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.hider);
			this.Controls.Add(this.lbDate);
			this.Controls.Add(this.lbMode);
			this.Controls.Add(this.dtpTime);
			this.MaximumSize = new System.Drawing.Size(284, 20);
			this.MinimumSize = new System.Drawing.Size(134, 20);
			this.Name = "TimePicker";
			this.Load += new System.EventHandler(this.TimePicker_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.DateTimePicker dtpTime;
		private System.Windows.Forms.LinkLabel lbMode;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ToolTip toolTipSwitch;
		private System.Windows.Forms.LinkLabel lbDate;
		/// <summary>
		/// Label shown over the picker while no value is chosen.
		/// </summary>
		private System.Windows.Forms.Label hider;
		private readonly LazyValue<ListBox> _PopupListBox;
		private readonly LazyValue<ToolStripDropDown> _Popup;
	}
}
