using System;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Limits of a numeric property; a missing limit is null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ValueRangeAttribute : Attribute
	{
		public double? Min, Max;

		public ValueRangeAttribute()
		{
		}

		public ValueRangeAttribute(double min, double max)
		{
			Min = min;
			Max = max;
		}
	}
}
