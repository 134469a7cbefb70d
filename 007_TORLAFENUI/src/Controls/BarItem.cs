using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
	/// <summary>
	/// One cell of a BarView: a header over a value, sized to fit the wider of the two.
	/// </summary>
	public class BarItem : Control
	{
		private string _header = string.Empty;
		private string _value = string.Empty;
		private Color _valueColor = SystemColors.ControlText;
		private Font _headerFont = Control.DefaultFont;
		private Font _valueFont = new Font(Control.DefaultFont, FontStyle.Bold);

		public BarItem()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			UpdateSize();
		}

		public string Header
		{
			get { return _header; }
			set { _header = value ?? string.Empty; UpdateSize(); }
		}

		public string Value
		{
			get { return _value; }
			set { _value = value ?? string.Empty; UpdateSize(); }
		}

		public Color ValueColor
		{
			get { return _valueColor; }
			set { _valueColor = value; Invalidate(); }
		}

		public Font HeaderFont
		{
			get { return _headerFont; }
			set { _headerFont = value; UpdateSize(); }
		}

		public Font ValueFont
		{
			get { return _valueFont; }
			set { _valueFont = value; UpdateSize(); }
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			UpdateSize();
		}

		private void UpdateSize()
		{
			var h = TextRenderer.MeasureText(_header, _headerFont);
			var v = TextRenderer.MeasureText(_value, _valueFont);
			Size = new Size(Math.Max(h.Width, v.Width) + Padding.Horizontal, h.Height + v.Height + Padding.Vertical);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var h = TextRenderer.MeasureText(_header, _headerFont);
			TextRenderer.DrawText(e.Graphics, _header, _headerFont, new Point(Padding.Left, Padding.Top), ForeColor);
			TextRenderer.DrawText(e.Graphics, _value, _valueFont, new Point(Padding.Left, Padding.Top + h.Height), _valueColor);
		}
	}
}
