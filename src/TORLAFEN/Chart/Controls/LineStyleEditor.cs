/*
 * Paints a preview of a DashStyle property value in a property grid instead of offering an editor:
 * a black line in that dash pattern, drawn across the middle of the value cell.
 */
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart.Controls
{
	internal class LineStyleEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			DashStyle style = (DashStyle)e.Value;
			// Vertical midpoint of the cell; for Top 0 and Bottom 15 the line runs at y 7.5.
			float y = (e.Bounds.Top + e.Bounds.Bottom) / 2f;
			Pen pmain = new Pen(Color.Black);
			try
			{
				pmain.DashStyle = style;

				e.Graphics.DrawLine(pmain, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
			}
			finally
			{
				if (pmain != null)
				{
					pmain.Dispose();
				}
			}
		}
	}
}
