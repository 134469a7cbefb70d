/*
 * Wraps a TimeSpan so XML serialization stores it as text through AsString. Implicit conversions
 * in both directions and comparisons against TimeSpan let it stand in for a TimeSpan.
 */
using System;
using System.Xml.Serialization;

using TORLAFEN.UI;

namespace TORLAFEN.Chart.Details
{
	public class StoredTimeSpan
	{
		public TimeSpan Value;

		public StoredTimeSpan()
		{
		}

		public StoredTimeSpan(TimeSpan Value)
		{
			this.Value = Value;
		}

		[XmlText]
		[XmlSerializable()]
		public string AsString
		{
			get { return Value.ToString(); }
			// If the text does not parse, TryParse leaves Value as TimeSpan.Zero.
			set { TimeSpan.TryParse(value, out Value); }
		}

		public static implicit operator StoredTimeSpan(TimeSpan Value)
		{
			return new StoredTimeSpan(Value);
		}

		public static implicit operator TimeSpan(StoredTimeSpan Value)
		{
			return Value.Value;
		}

		public static bool operator <(StoredTimeSpan ts1, TimeSpan ts2)
		{
			return ts1.Value < ts2;
		}

		public static bool operator >(StoredTimeSpan ts1, TimeSpan ts2)
		{
			return ts1.Value > ts2;
		}
	}
}
