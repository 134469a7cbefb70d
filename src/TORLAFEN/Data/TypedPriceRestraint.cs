/*
 * Price restraint built from a restraint type, a set of subscription groups it applies to, and a
 * limit Value. GetKey keys it so that a PriceRestraints container holds one instance per type and
 * group. Validate maps the request's subscription type to a group; when that group overlaps the
 * applicable flags, it checks Amount, the day window or Interval against Value, and otherwise the
 * request passes. Create and ToRecord convert from and to PriceRestraintRec.
 */
using System;
using TORLAFEN.Protocol;

namespace TORLAFEN.Data
{
	public class TypedPriceRestraint : PriceRestraint
	{
		private readonly GroupType _applicableType;
		private readonly RestraintType _type;
		public int Value;
		
		public TypedPriceRestraint(RestraintType type, GroupType applicableType, int value)
		{
			_type = type;
			_applicableType = applicableType;
			Value = value;
		}

		public override string Key
		{
			get { return GetKey(_type, _applicableType); }
		}

		public static TypedPriceRestraint Create(PriceRestraintRec restraintRec)
		{
			return new TypedPriceRestraint(restraintRec.Type, restraintRec.ApplicableType, restraintRec.Value);
		}

		/// <summary>
		/// Any subscription type not listed maps to GroupType.None.
		/// </summary>
		static GroupType GetGroupType(SubscriptionType type)
		{
			switch (type)
			{
				case SubscriptionType.Tick: return GroupType.Ticks;
				case SubscriptionType.TickBar:
				case SubscriptionType.VolumeBar:
				case SubscriptionType.RangeBar:
				case SubscriptionType.SecondBar:
				case SubscriptionType.MomentumBar:
					return GroupType.TickBased;
				case SubscriptionType.Bar: return GroupType.IntraDay;
				case SubscriptionType.DayBar:
				case SubscriptionType.WeeklyBar:
				case SubscriptionType.MonthlyBar:
					return GroupType.DayBased;
				case SubscriptionType.NLineBreakBar: return GroupType.Aggregated;
				default:
					return GroupType.None;
			}
		}

		public override bool Validate(PriceRequest item)
		{
			// The bitwise test treats _applicableType as a set of flags; for example, IntraDay
			// combined with DayBased matches both Bar and DayBar requests.
			if ((GetGroupType(item.Type) & _applicableType) > 0)
			{
				switch (_type)
				{
					case RestraintType.Amount:
						return item.Amount <= Value;
					case RestraintType.Days:
						// A count-based request (Amount above zero) is treated as reaching back to
						// DateTime.MinValue, while a date-range request uses its own start. It
						// passes if that range touches the range GetLimitedRange returns for
						// today's UTC date and Value.
						DateTime startDate = item.Amount > 0 ? DateTime.MinValue : item.StartDate;
						Range limitedRange = Tools.GetLimitedRange(DateTime.UtcNow.Date, Value);
						return limitedRange.IntersectsOrAdjacent(new Range(startDate, item.EndDate));
					case RestraintType.BackprocessItems:
						// This case compares Interval, not Amount; a restraint type not matched
						// here lets the request pass.
						return item.Interval <= Value;
				}
			}
			return true;
		}

        public override PriceRestraintRec ToRecord()
        {
	        return new PriceRestraintRec { ApplicableType = _applicableType, Type = _type, Value = Value };
        }

		static public string GetKey(RestraintType type, GroupType applicableType)
		{
			// Example: RestraintType.Amount with GroupType.DayBased gives the key DayBased_Amount.
			return string.Format("{0}_{1}", applicableType, type);
		}
	}
}
