using System;
using System.ComponentModel;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools
{
	/// <summary>
	/// Offers only the callout styles that are kept; the others are mapped away on setting.
	/// </summary>
	public class CalloutStyleConverter : LocalizedEnumConverter
	{
		public CalloutStyleConverter(Type type)
			: base(type)
		{
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new CalloutStyle[] { CalloutStyle.SimpleLine, CalloutStyle.Rectangle, CalloutStyle.RoundedRectangle, CalloutStyle.Ellipse });
		}
	}
}
