/*
 * Represents a span of time between two DateTime values and answers questions about it. Membership
 * with In is half-open, so End is excluded, while EndIn includes End. Days and BackDays step one
 * calendar day at a time, and Holidays counts weekend days by walking Days. Intersect and Combine
 * build new ranges by comparing tick counts, and ranges sort by Start alone.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN
{
	#region struct Range

	public struct Range: IComparable<Range>
	{
		public readonly DateTime Start;
		public readonly DateTime End;

		public static Range Max { get { return new Range(DateTime.MinValue, DateTime.MaxValue); } }
		/// <summary>
		/// Recomputed on each access: UTC calendar dates from 100 years before now to 100 years
		/// after now.
		/// </summary>
		public static Range Ages { get { return new Range(DateTime.UtcNow.AddYears(-100).Date, DateTime.UtcNow.AddYears(100).Date); } }

		public Range(DateTime start, DateTime end)
		{
			this.Start = start;
			this.End = end;
		}

		public Range(Range source)
		{
			this.Start = source.Start;
			this.End = source.End;
		}

		public IEnumerable<DateTime> BackDays
		{
			get {
				// Goes from End's date down to Start's date, both included, and yields nothing
				// when End.Date is earlier than Start.Date.
				for (DateTime d = End.Date; d >=Start.Date; d-=TimeSpan.FromDays(1))
					yield return d;
			}
		}

		public IEnumerable<DateTime> Days
		{
			get {
				for (DateTime d = Start.Date; d <= End.Date; d+=TimeSpan.FromDays(1))
					yield return d;
			}
		}

		public int Holidays
		{
			// Counts Saturdays and Sundays among Days, so a Monday-to-Sunday range gives 2.
			get{ int cnt=0; Tools.ForEachOrNull(Days, (d) => cnt += d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek==DayOfWeek.Sunday? 1 : 0); return cnt;  }
		}

		public Range(long start, long end)
		{
			this.Start = new DateTime(start);
			this.End = new DateTime(end);
		}

		public Range(DateTime start, TimeSpan interval)
		{
			// A negative interval extends backwards so that Start stays at or before End; for
			// example 10:00 with -2h gives 08:00 to 10:00.
			if (interval.Ticks >= 0) {
				this.Start = start; this.End = start + interval;
			}
			else {
				this.End = start; this.Start = start + interval;
			}
		}

		public bool Valid { get { return unchecked(End >= Start); } }
		public bool In(DateTime moment) { return Start <= moment && moment < End; }
		public bool EndIn(DateTime moment) { return Start <= moment && moment <= End; }
		/// <summary>
		/// Start must fall within range with range.End excluded, but End may equal range.End.
		/// </summary>
		public bool In(Range range) { return range.In(Start) && range.EndIn(End); }
		/// <summary>
		/// Ranges that only touch, such as one ending where the other starts, do not intersect;
		/// IntersectsOrAdjacent accepts them.
		/// </summary>
		public bool Intersects(Range range) { return range.Start < End && Start < range.End; }
		public bool IntersectsOrAdjacent(Range range) { return range.Start <= End && Start <= range.End; }
		public bool Adjacent(Range range) { return Start == range.End || End == range.Start; }
		/// <summary>
		/// For disjoint ranges the result has Start after End, so Valid is false; for example ticks
		/// [1,3] and [5,7] give [5,3].
		/// </summary>
		public Range Intersect(Range range) { return new Range(Math.Max(this.Start.Ticks, range.Start.Ticks), Math.Min(this.End.Ticks, range.End.Ticks)); }
		/// <summary>
		/// The result also covers any gap between the two ranges.
		/// </summary>
		public Range Combine(Range range) {	return new Range(Math.Min(this.Start.Ticks, range.Start.Ticks), Math.Max(this.End.Ticks, range.End.Ticks)); }

		/// <summary>
		/// End is ignored, so ranges with the same Start compare as equal.
		/// </summary>
		public int CompareTo(Range other) { return this.Start.CompareTo(other.Start); }

		public override string ToString()
		{
			return string.Format("{0:R}-{1:R}", Start, End);
		}
	}

	#endregion

}
