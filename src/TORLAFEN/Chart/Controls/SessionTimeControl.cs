using System;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Drop-down of SessionTimeEditor: the session type and, for a custom session, its start and
	/// stop times.
	/// </summary>
	public class SessionTimeControl : UserControl
	{
		private readonly TORLAFEN.UI.Controls.EnumExtCombo<SessionTimeType> type = new TORLAFEN.UI.Controls.EnumExtCombo<SessionTimeType> { Dock = DockStyle.Top };
		private readonly DateTimePicker start = new DateTimePicker { Dock = DockStyle.Top, Format = DateTimePickerFormat.Time, ShowUpDown = true };
		private readonly DateTimePicker stop = new DateTimePicker { Dock = DockStyle.Top, Format = DateTimePickerFormat.Time, ShowUpDown = true };
		private readonly SessionTime session;

		public SessionTimeControl(SessionTime value)
		{
			// Works on its own SessionTime built from value, and every read of SessionTime returns
			// that same object.
			session = new SessionTime(value);
			Controls.Add(stop);
			Controls.Add(start);
			Controls.Add(type);
			type.SelectedValue = session.Type;
			// The pickers edit only a time of day. Today's date just carries it.
			start.Value = DateTime.Today + (TimeSpan)session.StartTime;
			stop.Value = DateTime.Today + (TimeSpan)session.StopTime;
			// Start and stop can be edited only for a custom session, both here and when the type
			// changes.
			start.Enabled = stop.Enabled = session.Type == SessionTimeType.Custom;
			type.SelectedValueChanged += (s, e) => start.Enabled = stop.Enabled = type.SelectedValue == SessionTimeType.Custom;
			Height = type.Height + start.Height + stop.Height;
		}

		public SessionTime SessionTime
		{
			get
			{
				// Start and stop are taken only for a custom session. Other types keep the times
				// passed in.
				if (type.SelectedValue == SessionTimeType.Custom)
				{
					session.StartTime = start.Value.TimeOfDay;
					session.StopTime = stop.Value.TimeOfDay;
				}
				session.Type = type.SelectedValue;
				return session;
			}
		}
	}
}
