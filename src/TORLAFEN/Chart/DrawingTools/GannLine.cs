/*
 * Draws one Gann ray from Corner1 that rises PointsPerBar in value per bar. Its helpers take a
 * ratio N1:N2, so subclasses can draw, hit test and measure rays with slope PointsPerBar*N2/N1.
 * Drawing and hit testing compute the ray's second point the same way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using TORLAFEN.UI.Expressions;

namespace TORLAFEN.Chart.DrawingTools;

public class GannLine : Line
{
	private float _PointsPerBar = 1f;

	[XmlSerializable]
	[Browsable(false)]
	public new LineMode LineMode
	{
		// The getter always reports Ray, whatever the setter stored, so drawing and hit testing
		// extend past the second point.
		get
		{
			return LineMode.Ray;
		}
		set
		{
			base.LineMode = value;
		}
	}

	[DisplayName("Point per bar")]
	[XmlSerializable]
	public float PointsPerBar
	{
		get
		{
			return _PointsPerBar;
		}
		set
		{
			if (_PointsPerBar != value)
			{
				_PointsPerBar = value;
				if (Owner != null)
				{
					Owner.Chart.Invalidate();
				}
			}
		}
	}

	protected override CornerType Corners => CornerType.Point;

	protected internal override string Tooltip
	{
		get
		{
			return Title + "\n" + $"{FormatTimestamp(Corner1.IndexPoint.Timestamp)}: {Corner1.Y:f4}";
		}
		set
		{
			base.Tooltip = value;
		}
	}

	public override IEnumerable<ExpressionName> LineNames => new ExpressionName[0];

	protected internal override void Draw(Graphics g)
	{
		DrawGannLine(g, 1, 1);
		DrawCorners(g);
	}

	protected void DrawGannLine(Graphics g, int N1, int N2)
	{
		AxisY axisY = ((AnchoredSeries != null) ? AnchoredSeries.DataSeries.AxisY : Owner.AxisY);
		// The second point is one bar right of Corner1, at Corner1.Y plus PointsPerBar*N2/N1. The
		// float casts keep a ratio such as 1/4 from truncating to zero: PointsPerBar 2, N1 4 and
		// N2 1 give a rise of 0.5. Y maps through the anchored series' axis when there is one, and
		// otherwise through the owner's axis.
		PointF pointF = new PointF(Owner.Chart.AxisX.PositionToPixels(Corner1.IndexX + 1), axisY.ValueToPixels(Corner1.Y + (double)(PointsPerBar * (float)N2 / (float)N1)));
		Draw(g, base.LineStyle.Pen, One, pointF, LineMode);
	}

	public override bool IsTouched(Point Location)
	{
		return IsGannLineTouched(Location, 1, 1);
	}

	protected bool IsGannLineTouched(Point Location, int N1, int N2)
	{
		AxisY axisY = ((AnchoredSeries != null) ? AnchoredSeries.DataSeries.AxisY : Owner.AxisY);
		// This point must match DrawGannLine's, so the hit area follows the drawn ray.
		PointF pointF = new PointF(Owner.Chart.AxisX.PositionToPixels(Corner1.IndexX + 1), axisY.ValueToPixels(Corner1.Y + (double)(PointsPerBar * (float)N2 / (float)N1)));
		return DrawingObject.IsLineTouched(Location, One, pointF, LineMode);
	}

	protected RectangleF GetLine(int N1, int N2)
	{
		// This works in bar-index and value units, not pixels. The rectangle starts at Corner1, is
		// one bar wide and is as tall as the rise per bar.
		PointF pointF = new PointF(Corner1.IndexX, (float)Corner1.Y);
		PointF pointF2 = new PointF(pointF.X + 1f, pointF.Y + (float)(PointsPerBar * (float)N2 / (float)N1));
		return new RectangleF(pointF.X, pointF.Y, pointF2.X - pointF.X, pointF2.Y - pointF.Y);
	}

	public override RectangleF GetLine(int indx)
	{
		// The index is ignored because a single Gann line has only the 1x1 ray.
		return GetLine(1, 1);
	}
}
