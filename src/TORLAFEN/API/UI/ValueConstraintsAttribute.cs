/*
 * Records a minimum, a maximum and an optional default integer on a field or property. The
 * attribute only stores these values; checking them is left to whatever code reads it.
 */
using System;

namespace TORLAFEN.API.UI
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ValueConstraintsAttribute : Attribute
	{
		public int MinValue { get; private set; }
		public int MaxValue { get; private set; }
		public int? DefaultValue { get; private set; }
		public ValueConstraintsAttribute(int minValue, int maxValue, int defaultValue)
		{
			MinValue = minValue;
			MaxValue = maxValue;
			DefaultValue = defaultValue;
		}
		/// <summary>
		/// With this constructor DefaultValue stays null, so readers can tell that no default was
		/// given.
		/// </summary>
		public ValueConstraintsAttribute(int minValue, int maxValue)
		{
			MinValue = minValue;
			MaxValue = maxValue;
			DefaultValue = null;
		}
	}
}
