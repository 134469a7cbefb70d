/*
 * Supplies vertical chart lines at fixed times of day as automatic annotations. Get yields an
 * annotation for each time line whose occurrence today falls in the requested range. After
 * Activate, a one-minute timer announces each line through Add once its time today is still ahead.
 * Before that, it fires Remove for the timestamp previously stored in _Last under the same key.
 * Visible gates both paths.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.Chart.Details;
namespace TORLAFEN.Chart {
	public class TimeLineAnnotations : IAutoAnnotationProvider, IDisposable {
		internal const string DateTimeTag = "DateTime";
		/// <summary>
		/// Timer interval in milliseconds: 60000 ms is one minute.
		/// </summary>
		private const int TICK_INTERVAL = 60000;
		private bool _Visible;
		private bool Hooked;
		private HistoryTimeSeries _History;
		/// <summary>
		/// Maps each line's short time text (its ToString("t") form) to the DateTime last announced
		/// for it. Lines with the same hour and minute share one entry.
		/// </summary>
		private Dictionary<string, DateTime> _Last = new Dictionary<string, DateTime>();
		private TimeLines _Times = new TimeLines();
        private Timer m_Timer = new Timer();
		[XmlSerializable, Description("Show/hide time line annotations"), Category("Filter")]
		public bool Visible {
			get { return _Visible; }
			set { if (_Visible != value) { _Visible = value; RaiseChanged(); } }
		}
		public void Dispose() {
			Unhook();
            m_Timer.Dispose();
		}
		/// <summary>
		/// The Hooked flag keeps the Tick handler from being attached twice.
		/// </summary>
		private void Hook() {
			if (!Hooked) {
				m_Timer.Enabled = true;
				m_Timer.Tick += new EventHandler(Timer_Tick);
                m_Timer.Interval = TICK_INTERVAL;
                m_Timer.Start();
				Hooked = true;
			}
		}
		private void Timer_Tick(object sender, EventArgs e) {
			if (Visible == false)
				return; //Ignore if not visible
			foreach (TimeLine timeLine in Times) {
				//Calculate "Today" version... then lookup previous clock time
				DateTime TimeLineOnToday = DateTime.Today.AddHours(timeLine.Value.Hour).AddMinutes(timeLine.Value.Minute);
				string key = timeLine.Value.ToString("t");
				if (_Last.ContainsKey(key) && _Last[key] == TimeLineOnToday)
					continue; //Same time-of-day line!
				// Only times at or after now are announced. At 10:05, a 09:30 line is skipped and
				// a 10:30 line is added. After midnight, the stored date is yesterday's, so the
				// 10:30 entry is removed and re-added for today.
				if (TimeLineOnToday >= DateTime.Now) { //Still correctly on or after current time
					//Time has changed... remove the old one and add a new one in its place
					if (_Last.ContainsKey(key))
						RaiseRemove(_Last[key]);
					//Store the new version of time
					_Last[key] = TimeLineOnToday;
					RaiseAdd(timeLine);
				}
			}
		}
		private void Unhook() {
			if (Hooked) {
				m_Timer.Enabled = false;
				m_Timer.Tick -= new EventHandler(Timer_Tick);
                m_Timer.Stop();
				Hooked = false;
			}
		}
		[DisplayName("Time Lines")]
		[XmlSerializable, Description("Collection of vertical time lines")]
		public TimeLines Times {
			get { return _Times; }
			set {
				// Detaches from the old list first, so only the current list forwards Changed.
				if (_Times != null)
					_Times.Changed -= new EventHandler(TimeLinesChanged);
				_Times = value;
				if (_Times != null)
					_Times.Changed += new EventHandler(TimeLinesChanged);
			}
		}
		private void TimeLinesChanged(object sender, EventArgs e) {
			RaiseChanged();
		}
		/// <summary>
		/// From and To are inclusive, and the test uses today's date only. A 14:00 line is yielded
		/// for 09:00–16:00 today; a range lying wholly on yesterday yields nothing.
		/// </summary>
		public IEnumerable<IAutoAnnotation> Get(DateTime From, DateTime To, Timeframe Timeframe, TimeSpan AlignStart) {
			if (Visible == false)
				yield break;
			foreach (TimeLine timeLine in Times) {
                DateTime TimeLineOnToday = DateTime.Today.Add(timeLine.Value.TimeOfDay);
                if (From <= TimeLineOnToday && TimeLineOnToday <= To)
					yield return new TimeLineAnnotation(this, timeLine);
			}
		}
		[Browsable(false)]
		public IEnumerable<string> TagNames { get { return new string[] { DateTimeTag }; } }
		[Browsable(false)]
		public string Name { get { return "Time  Lines"; } }
		/// <summary>
		/// Returns a fresh provider with no time lines and Visible false.
		/// </summary>
		public IAutoAnnotationProvider Clone() {
			return new TimeLineAnnotations();
		}
		[Browsable(false)]
		public HistoryTimeSeries History { get { return _History; } set { _History = value; } }
		[Browsable(false)]
		public bool MasterOnly { get { return false; } }
		private void RaiseChanged() {
			if (Changed != null)
				Changed(this, null);
		}
		private void RaiseAdd(TimeLine timeLine) {
			Add(new TimeLineAnnotation(this, timeLine));
		}
		/// <summary>
		/// Listeners identify the annotation by the DateTimeTag tag and its timestamp, which
		/// TimeLineAnnotation.GetTag answers.
		/// </summary>
		private void RaiseRemove(DateTime timeStamp) {
			Remove(this, DateTimeTag, timeStamp);
		}
		public event EventHandler Changed;
		public event AddAnnotationEvent Add;
		public event AnnotationEvent Remove;
		public event AnnotationEvent AnnotationChanged;
		public void Activate() {
			Hook();
			// Reassigning the same list unsubscribes and then subscribes, so repeated Activate
			// calls leave exactly one TimeLinesChanged handler attached.
			Times = _Times;
		}
		public void Deactivate() {
			// Leaves _Last intact, so reactivating skips times already announced today.
			Unhook();
		}
	}
	public class TimeLineAnnotation : IAutoAnnotation {
		private TimeLineAnnotations TimeLineAnnotations;
		private TimeLine TimeLine;
		private DateTime _Point;
		public TimeLineAnnotation(TimeLineAnnotations TimeLineAnnotations, TimeLine timeLine) {
			this.TimeLineAnnotations = TimeLineAnnotations;
			this.TimeLine = timeLine;
			// Fixed at construction to today's date plus the line's hour and minute, with seconds
			// dropped.
			this._Point = DateTime.Today.AddHours(timeLine.Value.Hour).AddMinutes(timeLine.Value.Minute);
		}
		public DateTime Point { get { return _Point; } }
		public double Price { get { return 0; } }
		public string Text { get { return string.Empty; } }
		public string Tooltip { get { return string.Empty; } }
		/// <summary>
		/// Returns Point for DateTimeTag, which is the value that RaiseRemove passes; any other
		/// name gives null.
		/// </summary>
		public object GetTag(string Name) { return Name == TimeLineAnnotations.DateTimeTag ? (object)_Point : null; }
		public string AnchorTo { get { return string.Empty; } }
		public Color BackColor { get { return (Color)TimeLine.Color; } }
		public Color ForeColor { get { return (Color)TimeLine.Color; } }
		public DrawingTools.DrawingObject CreateContainer() {
			// An infinite vertical line with the time line's dash style; its color comes through
			// BackColor and ForeColor.
			return new DrawingTools.VerticalLine() { LineMode = DrawingTools.LineMode.Infinite, Style = TimeLine.Style };
		}
		public IAutoAnnotationProvider Provider { get { return TimeLineAnnotations; } }
	}
}
