/*
 * Shifts a date by calendar days and, if the result lands on a weekend, keeps moving in the same
 * direction until it reaches a weekday.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class ExtDateTime {
		public static DateTime AddBusinessDay(DateTime date, int days) {
			if (days == 0)
				return date;

			var sign = Math.Sign(days);
			var result = date.AddDays(days);
			// For example, Friday +1 lands on Saturday and steps forward to Monday, while Monday
			// -1 lands on Sunday and steps back to Friday.
			while (result.DayOfWeek == DayOfWeek.Sunday || result.DayOfWeek == DayOfWeek.Saturday)
				result = result.AddDays(sign);

			return result;
		}
	}
}
