/*
 * Models a trading-session window as a start and stop time of day and uses it to test whether bars
 * and timestamps fall inside the session, to filter bar lists and to tell whether two timestamps
 * belong to the same session. Type picks the mode: TwentyFourHour passes everything, ContractSetup
 * takes its times from the contract info after shifting them through the ApplyTimeZone delegate,
 * and Custom keeps whatever times were set. The Type, StartTime and StopTime setters raise Changed
 * only when the value really differs. SessionTimes keeps one last-used session per base symbol,
 * hands out new SessionTime objects on Find and overwrites the stored entry on Update.
 */
namespace TORLAFEN.Chart.Details {
	using TORLAFEN.Chart.Controls;
	using TORLAFEN.Chart.Indicators;
	using TORLAFEN.UI;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;

	[TypeConverter(typeof(SessionTimeConverter)), 
	Editor(typeof(SessionTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class SessionTime {
		GeneralContractInfo _ContractInfo;
		SessionTimeType _Type;
		StoredTimeSpan _StartTime = new StoredTimeSpan();
		StoredTimeSpan _StopTime = new StoredTimeSpan();
		/// <summary>
		/// The default delegate returns its argument unchanged, and every time-of-day comparison
		/// below passes through this delegate.
		/// </summary>
		ApplyTimeZone _ApplyTimeZone = new ApplyTimeZone(InternalApplyTimeZone);

		EventHandler _Changed;

		public SessionTime() {
		}
		public SessionTime(SessionTimeType Type) {
			this.Type = Type;
		}
		/// <summary>
		/// Fields are assigned directly for the contract and the type, so the Type setter's side
		/// effects (zeroing times, SetContractTime) do not run during the copy.
		/// </summary>
		public SessionTime(SessionTime SessionTime) {
			this._ContractInfo = SessionTime.ContractInfo;
			this._Type = SessionTime.Type;
			this.StartTime = SessionTime.StartTime;
			this.StopTime = SessionTime.StopTime;
		}

		internal GeneralContractInfo ContractInfo {
			get {
				return this._ContractInfo;
			}
			set {
				this._ContractInfo = value;
				// For Custom or TwentyFourHour the contract info is only stored, and the current
				// times stay as they are.
				if (this._ContractInfo != null && ((Type == SessionTimeType.ContractSetup))) {
					SetContractTime();
				}
			}
		}

		void SetContractTime() {
			if (this._ContractInfo != null) {
				// The contract span is added to today's date, shifted and reduced to time of day,
				// so a shift past midnight wraps: if the delegate adds two hours, a 23:00 start
				// becomes 01:00.
				StartTime = (StoredTimeSpan)ApplyTimeZone(DateTime.Today.Add(this.ContractInfo.StartTime)).TimeOfDay;
				StopTime = (StoredTimeSpan)ApplyTimeZone(DateTime.Today.Add(this.ContractInfo.StopTime)).TimeOfDay;
			}
		}

		/// <summary>
		/// A bar passes only when both its open time and its close timestamp lie inside the window;
		/// a close of DateTime.MaxValue skips the close test.
		/// </summary>
		public bool Check(Bar bar) {
			SessionTimeType type = this.Type;
			if (type == SessionTimeType.TwentyFourHour) return true;
			return
				(bar.CloseTimestamp == DateTime.MaxValue || Inside(bar.CloseTimestamp)) &&
				Inside(bar.Time);
		}

		public static string TimeSpanToStr(TimeSpan ts) {
			// Adding the span to DateTime.MinValue lets the culture's short-time pattern "t"
			// format it; whole days are dropped, so 25:30 prints like 1:30.
			return (DateTime.MinValue + ts).ToString("t");
		}
		public override string ToString() {
			string s = TimeSpanToStr((TimeSpan)this.StartTime) + "-" + TimeSpanToStr((TimeSpan)this.StopTime);
			switch (Type) {
				case SessionTimeType.TwentyFourHour:
					return "24 hours";
				case SessionTimeType.ContractSetup:
					if (this.ContractInfo != null)
						return s + " (Contract Setup)";
					return "Contract Setup";
				case SessionTimeType.Custom:
					return s;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Built with the default constructor, so Type is the enum's zero value and both times are
		/// fresh StoredTimeSpan objects.
		/// </summary>
		public static readonly SessionTime FullTime = new SessionTime();

		public static bool Inside(TimeSpan Start, TimeSpan Stop, System.DateTime dtCheck) {
			// Equal start and stop mean the whole day.
			if (Start == Stop) return true;

			TimeSpan tsCheck = dtCheck.TimeOfDay;
			// A stop of 00:00 is read as 24:00, so 09:00-00:00 is handled as 09:00-24:00 in the
			// non-wrapping branch.
			if (Stop.TotalMinutes == 0) Stop = TimeSpan.FromHours(24);

			// Both ends are inclusive. When Start is later than Stop the window wraps midnight:
			// 22:00-06:00 accepts 23:00 and 05:00 but rejects 12:00.
			if (Start < Stop)
				return (Start <= tsCheck) && (tsCheck <= Stop);
			else
				return (Start <= tsCheck) || (tsCheck <= Stop);
		}

		#region Implementation

		[XmlSerializable]
		public SessionTimeType Type {
			get { return this._Type; }
			set {
				if (this._Type != value) {
					this._Type = value;
					// Switching to TwentyFourHour zeroes both times, and Custom keeps the previous
					// times. Changed can fire once per changed time and once more for the type.
					switch (this._Type) {
						case SessionTimeType.TwentyFourHour:
							StartTime = (StoredTimeSpan)TimeSpan.FromHours(0);
							StopTime = (StoredTimeSpan)TimeSpan.FromHours(0);
							break;
						case SessionTimeType.ContractSetup:
							SetContractTime();
							break;
					}
					if (_Changed != null) _Changed(this, null);
				}
			}
		}

		public event System.EventHandler Changed {
			// Synchronized accessors lock on the instance while handlers are added or removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this._Changed += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this._Changed -= value;
			}
		}

		public bool Is24hours {
			get {
				// Custom times that are equal under StoredTimeSpan's == also count as a full day.
				return Type == SessionTimeType.TwentyFourHour ||
				    StartTime == StopTime;
			}
		}

		[XmlSerializable]
		public StoredTimeSpan StartTime {
			get { return this._StartTime; }
			set {
				if (this._StartTime != value) {
					this._StartTime = value;
					if (_Changed != null) _Changed(this, null);
				}
			}
		}

		[XmlSerializable]
		public StoredTimeSpan StopTime {
			get { return this._StopTime; }
			set {
				if (this._StopTime != value) {
					this._StopTime = value;
					if (_Changed != null) _Changed(this, null);
				}
			}
		}
		#endregion

		internal BarList Filter(BarList list) {
			// A full-day session returns the same list instance. Otherwise a new list holds the
			// bars that pass Check, in their original order.
			if (this.Is24hours) return list;
			BarList res = new BarList();
			foreach (Bar bar in list) {
				if (Check(bar))
					res.Add(bar);
			}
			return res;
		}

		internal ApplyTimeZone ApplyTimeZone {
			get { return this._ApplyTimeZone; }
			set {
				if (this._ApplyTimeZone != value) {
					this._ApplyTimeZone = value;
					// Replacing the delegate recomputes the contract times, so ContractSetup times
					// follow the new shift.
					if (Type == SessionTimeType.ContractSetup)
						SetContractTime();
				}
			}
		}

		public bool IsSameSession(DateTime dtYesterday, DateTime dateTime) {
			dtYesterday = ApplyTimeZone(dtYesterday);
			dateTime = ApplyTimeZone(dateTime);
			if (Type == SessionTimeType.TwentyFourHour) {
				return dtYesterday.Date == dateTime.Date;
			}
			// Each stamp is mapped to the date on which its session began, and StopTime plays no
			// part. With a start of 18:00, Monday 20:00 and Tuesday 10:00 both map to Monday and
			// give true, while Tuesday 19:00 maps to Tuesday.
			if ((TimeSpan)this.StartTime <= dtYesterday.TimeOfDay)
				dtYesterday = dtYesterday.Date;
			else dtYesterday = dtYesterday.Date.AddDays(-1);
			if ((TimeSpan)this.StartTime <= dateTime.TimeOfDay)
				dateTime = dateTime.Date;
			else dateTime = dateTime.Date.AddDays(-1);
			return dtYesterday == dateTime;
		}

		public bool Inside(DateTime dtCheck) {
			// Only the checked time is shifted; the stored start and stop are used as they are.
			return Inside((TimeSpan)this.StartTime, (TimeSpan)this.StopTime, ApplyTimeZone(dtCheck));
		}

		static DateTime InternalApplyTimeZone(DateTime dt) {
			return dt;
		}

		#region object implementation
		public override bool Equals(object obj) {
			SessionTime ss = obj as SessionTime;
			if (ss != null && Type == ss.Type) {
				// TwentyFourHour sessions are equal whatever their stored times.
				if (Type == SessionTimeType.TwentyFourHour) return true;
				return StartTime == ss.StartTime && StopTime == ss.StopTime;
			}
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
		#endregion
	}

	public class LastUsedSessionTime : SessionTime {
		[XmlSerializable]
		public string BaseSymbol = string.Empty;

		public LastUsedSessionTime() {
		}
	}

	public class SessionTimes {
		[XmlSerializable]
		public List<LastUsedSessionTime> List = new List<LastUsedSessionTime>();
		
		LastUsedSessionTime FindRaw(string BaseSymbol) {
			foreach (LastUsedSessionTime lus in List) 
				if (lus.BaseSymbol == BaseSymbol) return lus;
			return null;
		}
		/// <summary>
		/// The caller gets a new SessionTime built from the stored entry, so changing its Type does
		/// not touch the list. An unknown symbol gives a default session.
		/// </summary>
		public SessionTime Find(string BaseSymbol) {
			LastUsedSessionTime lut = FindRaw(BaseSymbol);
			if (lut != null)
				return new SessionTime(lut);

			return new SessionTime();
		}
		public void Update(string BaseSymbol, SessionTime Session) {
			LastUsedSessionTime lut = FindRaw(BaseSymbol);
			// Symbols are matched with string ==, which is case-sensitive.
			if (lut == null) {
				lut = new LastUsedSessionTime();
				lut.BaseSymbol = BaseSymbol;
				List.Add(lut);
			}
			// Type is set before the times because switching the entry to TwentyFourHour zeroes
			// its times, and the following lines then overwrite them with the session's own.
			lut.Type = Session.Type;
			lut.StartTime = Session.StartTime;
			lut.StopTime = Session.StopTime;
		}
	}
}
