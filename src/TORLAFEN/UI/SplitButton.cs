using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A button with a drop-down arrow on its right: a click on the arrow opens DropDownMenu
	/// under the button, a click elsewhere is an ordinary click.
	/// </summary>
	public class SplitButton : Button
	{
		private const int ArrowWidth = 16;

		[DefaultValue(null)]
		public ContextMenuStrip DropDownMenu { get; set; }

		/// <summary>Raised before DropDownMenu opens, so its items can be filled.</summary>
		public event System.EventHandler DropDownOpening;

		public SplitButton()
		{
			Padding = new Padding(0, 0, ArrowWidth, 0);
		}

		private bool OnArrow(Point p)
		{
			return p.X >= Width - ArrowWidth;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && DropDownMenu != null && OnArrow(e.Location))
			{
				DropDownOpening?.Invoke(this, System.EventArgs.Empty);
				DropDownMenu.Show(this, new Point(0, Height));
				return;
			}
			base.OnMouseDown(e);
		}

		protected override void OnClick(System.EventArgs e)
		{
			if (DropDownMenu != null && OnArrow(PointToClient(Cursor.Position)))
				return;
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			int x = Width - ArrowWidth;
			int y = Height / 2 - 1;
			Graphics g = pevent.Graphics;
			using (Pen pen = new Pen(SystemColors.ControlDark))
				g.DrawLine(pen, x, 4, x, Height - 5);
			Point[] arrow = { new Point(x + 4, y), new Point(x + 12, y), new Point(x + 8, y + 4) };
			using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				g.FillPolygon(brush, arrow);
		}
	}
}
