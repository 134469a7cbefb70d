/*
 * A line tool that reports anchors as required and passes every drag to the base Line unchanged.
 */
using System.Drawing.Design;
using TORLAFEN.UI;

using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.DrawingTools
{
	public class AnchoredLine : Line
	{
		protected internal override bool AnchorsRequired
		{
			get { return true; }
		}

		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			base.Drag(deltaX, deltaY, _TouchedObjectCorner);
		}
	}
}
