/*
 * Draws a Gann fan as a set of rays that all start at Corner1. The first group rises PointsPerBar
 * divided by 1 to CountN1 per bar, and the second group rises PointsPerBar times 1 to CountN2 per
 * bar. Each ray goes through the base class's ratio-based drawing, hit testing and geometry
 * helpers.
 */
using System.ComponentModel;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools;

public class GannFans : GannLine
{
	private int _CountN1 = 4;

	private int _CountN2 = 4;

	[XmlSerializable]
	[DisplayName("n X 1")]
	public int CountN1
	{
		get
		{
			return _CountN1;
		}
		set
		{
			// Unchanged and negative values are ignored. A count of zero leaves that group of rays
			// empty. Any accepted change repaints the chart when the fan has an owner.
			if (_CountN1 != value && value > -1)
			{
				_CountN1 = value;
				if (Owner != null)
				{
					Owner.Chart.Invalidate();
				}
			}
		}
	}

	[DisplayName("1 X n")]
	[XmlSerializable]
	public int CountN2
	{
		get
		{
			return _CountN2;
		}
		set
		{
			if (_CountN2 != value && value > -1)
			{
				_CountN2 = value;
				if (Owner != null)
				{
					Owner.Chart.Invalidate();
				}
			}
		}
	}

	protected internal override void Draw(Graphics g)
	{
		// The 1x1 ray belongs to both loops, so it is drawn twice.
		for (int i = 1; i <= CountN1; i++)
		{
			DrawGannLine(g, i, 1);
		}
		for (int i = 1; i <= CountN2; i++)
		{
			DrawGannLine(g, 1, i);
		}
		// The corners are drawn after the rays, so they appear on top of them.
		DrawCorners(g);
	}

	public override bool IsTouched(Point Location)
	{
		for (int i = 1; i <= CountN1; i++)
		{
			if (IsGannLineTouched(Location, i, 1))
			{
				return true;
			}
		}
		for (int i = 1; i <= CountN2; i++)
		{
			if (IsGannLineTouched(Location, 1, i))
			{
				return true;
			}
		}
		return false;
	}

	public override RectangleF GetLine(int indx)
	{
		// Indexes run over the first group and then the second, skipping the repeated 1x1 ray.
		// With CountN1 = 4, indexes 0 to 3 give 1x1 to 4x1, and index 4 gives 4 - 4 + 2 = 2, which
		// is 1x2.
		if (indx < CountN1)
		{
			return GetLine(indx + 1, 1);
		}
		return GetLine(1, indx - CountN1 + 2);
	}
}
