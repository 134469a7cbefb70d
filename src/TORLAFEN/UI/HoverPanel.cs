/*
 * Makes a panel change its background while the pointer is over it (HoverColor) and while a mouse
 * button is pressed on it (ClickedColor), then go back to its resting colour. The state colours
 * are written to the base property directly, so only assignments through the overridden BackColor
 * change the resting colour kept in _backColor.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	public class HoverPanel : ExtPanel
	{
		private Color _hoverColor = Color.Empty;
		private Color _clickedColor = Color.Empty;
		private Color _backColor;

		public Color HoverColor
		{
			get { return _hoverColor; }
			set { _hoverColor = value; }
		}

		public Color ClickedColor
		{
			get { return _clickedColor; }
			set { _clickedColor = value; }
		}

		/// <summary>
		/// Returns false for Color.Empty and leaves the colour as it is, so OnMouseUp then falls
		/// back to the resting colour.
		/// </summary>
		private bool ApplyBackColor ( Color color )
		{
			if (color == Color.Empty)
				return false;

			if (color != this.BackColor)
				base.BackColor = color;

			return true;
		}

		protected override void OnMouseEnter ( EventArgs e )
		{
			base.OnMouseEnter(e);

			ApplyBackColor( HoverColor );
		}

		protected override void OnMouseLeave ( EventArgs e )
		{
			base.OnMouseLeave(e);

			if (this.BackColor != _backColor)
				this.BackColor = _backColor;
		}

		protected override void OnMouseDown ( MouseEventArgs e )
		{
			base.OnMouseDown(e);

			ApplyBackColor( ClickedColor );
		}

		protected override void OnMouseUp ( MouseEventArgs e )
		{
			base.OnMouseUp(e);

			if (this.BackColor != _backColor)
			{
				Point mousePosition = this.PointToClient( Control.MousePosition );
				if (this.ClientRectangle.Contains( mousePosition ) && ApplyBackColor(HoverColor))
					return;

				this.BackColor = _backColor;
			}
		}

		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				_backColor = value;
				base.BackColor = value;
			}
		}
	}
}
