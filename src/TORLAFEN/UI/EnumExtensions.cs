using System;
using System.ComponentModel;

namespace TORLAFEN.UI
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The value's Description attribute, or its name when it has none.
		/// </summary>
		public static string ToDescriptionString(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			var attributes = field != null ? (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false) : new DescriptionAttribute[0];
			return attributes.Length > 0 ? attributes[0].Description : value.ToString();
		}
	}
}
