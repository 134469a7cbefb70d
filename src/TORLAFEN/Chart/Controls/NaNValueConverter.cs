/*
 * Property-grid converters in which "Auto" stands for an automatic setting: NaN for doubles and 0
 * for integer time intervals. Both read "Auto" in any letter case and display the special value as
 * "Auto". Both offer that value as the single suggestion while still accepting typed numbers.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace TORLAFEN.Chart.Controls {
	public class DoubleNanValueConverter: DoubleConverter {
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
				object value) {
			if(value is string) {
				string str = (string)value;
				// The comparison ignores case under the invariant culture, so "auto" and "AUTO"
				// both give NaN. Any other text goes to DoubleConverter.
				if(string.Compare(str, "Auto", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return double.NaN;
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			// The cast requires a boxed double.
			double doubleValue = (double)value;
			if(destinationType == typeof(string) && double.IsNaN(doubleValue))
				return "Auto";
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			return new StandardValuesCollection(new ArrayList(){double.NaN});
		}

		/// <summary>
		/// The list is not exclusive, so the suggestion sits beside free numeric input.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return false;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}
	}
	public class TimeIntervalValueConverter: Int32Converter {
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
		object value) {
			if(value is string) {
				string str = (string)value;
				// "Auto" in any case maps to 0.
				if(string.Compare(str, "Auto", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return 0;
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			// Only 0 is shown as "Auto". Other integers use the base formatting.
			double doubleValue = (int)value;
			if(destinationType == typeof(string) && doubleValue == 0)
				return "Auto";
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			return new StandardValuesCollection(new ArrayList(){0});
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return false;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}
	}
}
