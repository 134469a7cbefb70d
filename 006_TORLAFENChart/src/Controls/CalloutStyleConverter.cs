using System.ComponentModel;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Offers the callout shapes that Callout keeps (BorderLine, Cloud and Perspective are stored
	/// as Rectangle or Ellipse), with localized names.
	/// </summary>
	public class CalloutStyleConverter : LocalizedEnumConverter
	{
		public CalloutStyleConverter() : base(typeof(CalloutStyle)) { }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new CalloutStyle[] {
				CalloutStyle.SimpleLine, CalloutStyle.Rectangle, CalloutStyle.RoundedRectangle, CalloutStyle.Ellipse });
		}
	}
}
