using System;

namespace TORLAFEN.UI.View
{
	/// <summary>
	/// An expiration month (year * 100 + month, as contracts carry it) as its month letter and year
	/// digit; e.g. 202403 gives "H4". A contract without one gives an empty text.
	/// </summary>
	public class ExpirationMonthFormatter : Formatter<int>
	{
		public static readonly ExpirationMonthFormatter Instance = new ExpirationMonthFormatter();

		public override string Format(int item)
		{
			return TORLAFEN.Data.Contract.GetMonthYear(item);
		}
	}

	/// <summary>
	/// A time of day as hours and minutes, e.g. 08:30; seconds are shown only when there are any.
	/// </summary>
	public class TimespanFormatter : Formatter<TimeSpan>
	{
		public static readonly TimespanFormatter Instance = new TimespanFormatter();

		public override string Format(TimeSpan item)
		{
			return item.Seconds != 0 ? item.ToString(@"hh\:mm\:ss") : item.ToString(@"hh\:mm");
		}
	}
}
