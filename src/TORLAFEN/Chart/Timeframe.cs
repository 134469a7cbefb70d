/*
 * Bar size as a Unit and Size. Size is kept at 1 or more by every constructor and by the setter.
 * Tick timeframes may be volume-based, shown as "Contracts". Minutes comes from UnitMinutes and is
 * 0 for ticks and range. ToString and Parse map to and from text, and Equals, GetHashCode and
 * CompareTo handle ticks, range and time units separately.
 */
using System;

using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.Chart
{
	public struct Timeframe : IComparable<Timeframe>
	{
		private const string QtyMeasure = "Contracts";
		[XmlSerializable()]
		public BarUnit Unit;
		private int _Size;
		[XmlSerializable()]
		public bool IsVolumeBased;
		public Timeframe(BarUnit Unit, int Size)
		{
			// A Size of 0 or less becomes 1.
			_Size = Math.Max(1, Size);
			IsVolumeBased = false;
			this.Unit = Unit;
		}

		public Timeframe(SubscriptionType SubscriptionType, int Size)
		{
			_Size = Math.Max(1, Size);
			Unit = BarUnit.Minutes;
			IsVolumeBased = false;
			// Tick and TickBar give plain ticks, VolumeBar gives volume ticks, RangeBar gives
			// range, and any other type keeps Minutes.
			switch (SubscriptionType)
			{
				case SubscriptionType.Tick:
				case SubscriptionType.TickBar:
					Unit = BarUnit.Ticks;
					IsVolumeBased = false;
					break;
				case SubscriptionType.VolumeBar:
					Unit = BarUnit.Ticks;
					IsVolumeBased = true;
					break;
				case SubscriptionType.RangeBar:
					Unit = BarUnit.Range;
					break;
			}
		}

		public Timeframe(bool IsVolumeBased, int Size)
		{
			_Size = Math.Max(1, Size);
			this.IsVolumeBased = IsVolumeBased;
			Unit = BarUnit.Ticks;
		}

		[XmlSerializable()]
		public int Size
		{
			get { return _Size; }
			set
			{
				_Size = Math.Max(1, value);
			}
		}

		/// <summary>
		/// E.g. 4 hours give 240 minutes; ticks and range give 0, so IsDaily is false for them.
		/// </summary>
		public int Minutes { get { return Size * UnitMinutes(Unit); } }
		public TimeSpan TimeSpan { get { return TimeSpan.FromMinutes(Minutes); } }
		public bool IsDaily { get { return Minutes >= 1440; } }
		public override string ToString()
		{
			// Examples: 500 volume ticks give "500 Contracts", 1 tick "Ticks", 7 days "Week", 10
			// range "10 pips". Time units under 720 minutes print as minutes, so 4 h gives "240
			// min", while 12 h gives "12 h".
			switch (Unit)
			{
				case BarUnit.Ticks:
					if (IsVolumeBased)
					{
						return string.Format("{0} {1}", Size, QtyMeasure);
					}
					else
					{
						if (Size < 2)
						{
							return "Ticks";
						}
						else
						{
							return string.Format("{0} Ticks", Size);
						}
					}
				case BarUnit.Days:
					if (Size == 1)
					{
						return "Day";
					}
					else if (Size == 7)
					{
						return "Week";
					}
					else if (Size == 31)
					{
						return "Month";
					}
					else
					{
						return string.Format("{0} Days", Size);
					}
				case BarUnit.Range:
					return Size + " pips";
				default:
					if (Minutes < 720)
					{
						return string.Format("{0} {1}", Minutes, UnitAlias(BarUnit.Minutes));
					}
					else
					{
						return string.Format("{0} {1}", Size, UnitAlias(Unit));
					}
			}
		}

		#region Comparison interface

		public override bool Equals(object obj)
		{
			if (!(obj is Timeframe))
				return false;
			Timeframe target = (Timeframe) obj;
			if ((Unit == BarUnit.Ticks) && (target.Unit == BarUnit.Ticks))
			{
				return (target.Size == Size && (IsVolumeBased == target.IsVolumeBased));
			}
			if ((Unit == BarUnit.Range) && (target.Unit == BarUnit.Range))
			{
				return target.Size == Size;
			}
			// Different units still match on equal positive minutes, so 60 min equals 1 h.
			return ((target.Minutes > 0 && target.Minutes == Minutes) || (target.Size == Size && target.Unit == Unit));
		}

		public static bool operator !=(Timeframe one, Timeframe two)
		{
			// object.Equals boxes both values and uses the Equals override.
			return !(object.Equals(one, two));
		}

		public static bool operator ==(Timeframe one, Timeframe two)
		{
			return object.Equals(one, two);
		}

		/// <summary>
		/// Time units hash by total minutes, so 60 min and 1 h, which are equal, hash alike;
		/// ticks and range hash from the text.
		/// </summary>
		public override int GetHashCode()
		{
			if (Minutes > 0)
				return Minutes.GetHashCode();
			return this.ToString().GetHashCode();
		}

		#endregion

		public static Timeframe Parse(string value)
		{
			Timeframe timeframe;
			timeframe = new Timeframe();
			// Text before the first space is the size (int.Parse throws on non-numbers), and the
			// rest is the unit, compared case-insensitively. "240 min" gives 240 minutes and "Day"
			// gives 1 day. Size is set through the property, so it is at least 1.
			int delimiter = value.IndexOf(" ");
			if (delimiter == -1)
			{
				timeframe.Size = 1;
			}
			else
			{
				timeframe.Size = int.Parse(value.Substring(0, delimiter));
				value = value.Substring(delimiter + 1);
			}
			value = value.ToUpper();
			if (value == QtyMeasure.ToUpper())
			{
				timeframe.IsVolumeBased = true;
				timeframe.Unit = BarUnit.Ticks;
			}
			else
			{
				// Unit aliases are tried before the "daily"/"day"/"days" and "ticks" words.
				foreach (BarUnit unit in Enum<BarUnit>.GetValues())
				{
					if (UnitAlias(unit).ToUpper() == value)
					{
						timeframe.Unit = unit;
						return timeframe;
					}
				}
				if (value.ToLower() == "daily" || value.ToLower() == "day" || value.ToLower() == "days")
				{
					timeframe.Unit = BarUnit.Days;
				}
				else if (value.ToLower() == "ticks")
				{
					timeframe.Unit = BarUnit.Ticks;
				}
			}
			return timeframe;
		}

		public static string UnitAlias(BarUnit Unit)
		{
			switch (Unit)
			{
				case BarUnit.Ticks:
					return "tks";
				case BarUnit.Minutes:
					return "min";
				case BarUnit.Hours:
					return "h";
				case BarUnit.Days:
					return "d";
				case BarUnit.Range:
					return "pips";
			}
			// Units without an alias give an empty string.
			return string.Empty;
		}

		public static int UnitMinutes(BarUnit Unit)
		{
			switch (Unit)
			{
				case BarUnit.Ticks:
				case BarUnit.Range:
					return 0;
				case BarUnit.Minutes:
					return 1;
				case BarUnit.Hours:
					return 60;
				case BarUnit.Days:
					return 1440;
			}
			// Units not listed count as one minute.
			return 1;
		}

		public static Timeframe FromMinutes(int Minutes)
		{
			// Zero minutes gives ticks, whose size becomes 1 through the clamp; 90 gives 90 min.
			if (Minutes == 0)
				return new Timeframe(BarUnit.Ticks, 0);
			return new Timeframe(BarUnit.Minutes, Minutes);
		}

		public static Timeframe FromTimeSpan(TimeSpan ts)
		{
			// Fractional minutes are truncated: 90.9 becomes 90.
			return Timeframe.FromMinutes((int)ts.TotalMinutes);
		}

		/// <summary>
		/// One tick, minute sizes from 1 to 30, 1 and 4 hours, then one day.
		/// </summary>
		public static Timeframe[] StandardValues = new Timeframe[]{new Timeframe(false,1),
			new Timeframe(BarUnit.Minutes,1),new Timeframe(BarUnit.Minutes,2),
			new Timeframe(BarUnit.Minutes,3),
			new Timeframe(BarUnit.Minutes,4),
			new Timeframe(BarUnit.Minutes,5),new Timeframe(BarUnit.Minutes,10),
			new Timeframe(BarUnit.Minutes,15),new Timeframe(BarUnit.Minutes,20),
			new Timeframe(BarUnit.Minutes,30),new Timeframe(BarUnit.Hours,1),
			new Timeframe(BarUnit.Hours,4),new Timeframe(BarUnit.Days,1)};

		#region IComparable Members

		public int CompareTo(Timeframe other)
		{
			// Range sorts by size, and plain ticks come before volume ticks before sizes are
			// compared. Two non-tick units compare by minutes, so range (0 minutes) sorts before
			// any time unit. A tick against a non-tick compares the Unit enum values.
			if ((Unit == BarUnit.Range) && (other.Unit == BarUnit.Range))
			{
				return Size.CompareTo(other.Size);
			}
			if ((Unit == BarUnit.Ticks) && (other.Unit == BarUnit.Ticks))
			{
				if (IsVolumeBased != other.IsVolumeBased)
				{
					return IsVolumeBased.CompareTo(other.IsVolumeBased);
				}
				return Size.CompareTo(other.Size);
			}
			if (Unit != BarUnit.Ticks && other.Unit != BarUnit.Ticks)
			{
				return Minutes.CompareTo(other.Minutes);
			}
			return Unit.CompareTo(other.Unit);
		}

		#endregion
	}
}
