using System.ComponentModel;
using System.Drawing.Drawing2D;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Offers the line patterns the chart draws (every DashStyle but Custom), with localized names.
	/// </summary>
	public class DashStyleConverter : LocalizedEnumConverter
	{
		public DashStyleConverter() : base(typeof(DashStyle)) { }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new DashStyle[] {
				DashStyle.Solid, DashStyle.Dash, DashStyle.DashDot, DashStyle.DashDotDot, DashStyle.Dot });
		}
	}
}
