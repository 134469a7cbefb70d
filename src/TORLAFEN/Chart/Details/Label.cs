/*
 * Text labels drawn at a value on a vertical axis. Label keeps the text and an abstract Draw.
 * LabelY turns its Position into a pixel row through the axis. It puts the main text on the axis's
 * own side and the panel text, pnlText, on the opposite side when the axis shows values. Both
 * texts go through the static DrawLabel, which can also be called with an extra offset. WriteXml
 * saves only Position and Text.
 */
using System.Drawing;
using System.Xml;

namespace TORLAFEN.Chart.Details
{
	public abstract class Label
	{
		/// <summary>Gets the label text </summary>
		/// <value>The label text </value>
		public readonly string Text = string.Empty;

		protected Label(string Text)
		{
			this.Text = Text;
		}

		/// <summary>Draws label </summary>
		/// <param name="g">The GDI+ graphics surface </param>
		/// <remarks>At the time the CurrentArea match panel</remarks>
		internal abstract void Draw(Graphics g);
	}

	public class LabelY : Label
	{
		public readonly double Position;
		private readonly AxisY Axis;
		public readonly string pnlText;

		internal LabelY(AxisY Axis, double Position, string Text, string pnlText)
			: base(Text)
		{
			this.Position = Position;
			this.Axis = Axis;
			this.pnlText = pnlText;
		}

		internal override void Draw(Graphics g)
		{
			using (Brush B = new SolidBrush(Axis.FontColor))
			{
				if (!string.IsNullOrEmpty(Text))
					DrawLabel(g, Text, Axis, B, Position, Axis.AxisType, PointF.Empty);

				if (!string.IsNullOrEmpty(pnlText))
				{
					AxisType at = Axis.AxisType;
					if (Axis.ValuesVisible)
						at = Axis.AxisType == AxisType.Left ? AxisType.Right : AxisType.Left;
					DrawLabel(g, pnlText, Axis, B, Position, at, PointF.Empty);
				}
			}
		
		}

		internal static void DrawLabel(Graphics g, string Text, AxisY Axis, Brush Brush, double Position, AxisType AxisType, PointF Offset)
		{
			var Coordinate = Axis.ValueToPixels(Position);
			// The label is skipped if its row is above the area or at or below PhisicalHeight. The
			// Offset is added only after this check, so it can push text past the edge.
			if (Coordinate < 0 || Coordinate >= Axis.Area.PhisicalHeight) return;
			Coordinate += Offset.Y;
			if (AxisType == AxisType.Right)
			{
				g.DrawString(Text, Axis.Font, Brush, new PointF(1 + Offset.X, Coordinate));
			}
			else
			{
				SizeF size = g.MeasureString(Text, Axis.Font);
				// Left-side text is right-aligned against the label column: x = CommonLabelWidth -
				// text width - 1 + Offset.X. For example, a width of 60 and text 40 wide give x =
				// 19.
				g.DrawString(Text, Axis.Font, Brush, new PointF(Axis.CommonLabelWidth - size.Width - 1 + Offset.X, Coordinate));
			}
		}

		internal void WriteXml(XmlWriter xtw)
		{
			xtw.WriteStartElement("label");
			try
			{
				// double.ToString() formats Position with the current culture.
				xtw.WriteAttributeString("Position", Position.ToString());
				xtw.WriteAttributeString("Text", Text);
			}
			finally
			{
				xtw.WriteEndElement();
			}
		}
	}
}
