using System.ComponentModel;
using System.Drawing.Drawing2D;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Offers the line caps a pen can draw by itself (every LineCap but Custom and the mask), with
	/// localized names.
	/// </summary>
	public class LineCapConverter : LocalizedEnumConverter
	{
		public LineCapConverter() : base(typeof(LineCap)) { }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new LineCap[] {
				LineCap.Flat, LineCap.Square, LineCap.Round, LineCap.Triangle, LineCap.NoAnchor,
				LineCap.SquareAnchor, LineCap.RoundAnchor, LineCap.DiamondAnchor, LineCap.ArrowAnchor });
		}
	}
}
