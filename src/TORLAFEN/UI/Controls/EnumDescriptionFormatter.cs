/*
 * Shows an enum-like value as the text of its Description attribute, found on the field whose name
 * equals the value's ToString(). Otherwise it falls back to the base Format.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
	[Obsolete("Use EnumFormatter")]
	public class EnumDescriptionFormatter<T> : TORLAFEN.UI.View.Formatter<T>
	{
		public override string Format(T item) {
			// get the field
			if (item != null) {
				// A value with no field of that name, such as combined flags, gets null here.
				FieldInfo fi = typeof(T).GetField(item.ToString());
				// get the attribute
				if (fi != null) {
					System.ComponentModel.DescriptionAttribute[] attributes = fi.GetCustomAttributes(
							typeof(System.ComponentModel.DescriptionAttribute), false) as
							System.ComponentModel.DescriptionAttribute[];
							// check we have an attribute
					if (attributes.Length > 0) {
						return attributes[0].Description;
					}
				}
			}
			return base.Format(item);
		}
	}
}
