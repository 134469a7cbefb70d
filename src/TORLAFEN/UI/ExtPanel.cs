/*
 * Panel that paints its own border in OnPaintBackground. Rich3d draws a bevel of four
 * gradient-filled trapezoids, FixedSingle draws the selected straight edges, and Fixed3d uses the
 * native 3D border. Each border setter and the BackColor setter calls UpdateAllDrawingParams,
 * which derives light and dark shades from BackColor, rebuilds the gradient brushes and the pen,
 * and invalidates the panel. Resizing rebuilds only the right and bottom brushes, because only
 * their positions depend on the size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	public class ExtPanel : Panel
	{
		public ExtPanel()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		/// <summary>
		/// Толщина границы
		/// </summary>
		public float BorderWidth
		{
			get { return _borderWidth; }
			set
			{
				if ( _borderWidth != value )
				{
					// Widths below 1 are rejected with ArgumentException, and setting the current
					// value again does nothing.
					if ( value < 1)
					{
						throw new ArgumentException();
					}
					_borderWidth = value;
					UpdateAllDrawingParams();
				}
			}
		} private float _borderWidth = 1;

		/// <summary>
		/// Стиль границы
		/// </summary>
		public ExtBorderStyle BorderStyleEx
		{
			get { return _borderStyle; }
			set
			{
				_borderStyle = value;
				// Only Fixed3d uses the native border; Rich3d and FixedSingle are drawn in
				// OnPaintBackground over a borderless panel.
				if ( value == ExtBorderStyle.Fixed3d )
				{
					BorderStyle = BorderStyle.Fixed3D;
				}
				else
				{
					BorderStyle = BorderStyle.None;
				}
				UpdateAllDrawingParams();
			}
		} private ExtBorderStyle _borderStyle;

		/// <summary>
		/// Какие грани следует рендерить в случае
		/// выбора ExtBorderStyle.FixedSingle
		/// </summary>
		public ExtBorderStyleSides BorderStyleSides
		{
			get { return _borderStyleSides; }
			set
			{
				_borderStyleSides = value; UpdateAllDrawingParams();
			}
		} private ExtBorderStyleSides _borderStyleSides;

		/// <summary>
		/// Цвет границы в случае ExtBorderStyle.FixedSingle.
		/// </summary>
		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; UpdateAllDrawingParams(); }
		} private Color _borderColor = Color.Black;

		/// <summary>
		/// Цвет заднего фона
		/// </summary>
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; UpdateAllDrawingParams(); }
		}

		protected void UpdateAllDrawingParams()
		{
			// Colors are updated first because the brushes are built from _light, _dark and
			// _darkDark.
			UpdateColors();

			UpdateFixedSizeBrushes();
			UpdateResizableBrushes();
			UpdatePens();

			this.Invalidate( false );
		}

		private void UpdatePens()
		{
			_singleBorderPen = new Pen( BorderColor, BorderWidth );
		}

		/// <summary>
		/// The right and bottom gradients are anchored one BorderWidth in from those edges. With
		/// Width 100 and BorderWidth 3, the right brush rectangle starts at x 96.9, so the gradient
		/// runs from BackColor to the dark shade across that band.
		/// </summary>
		private void UpdateResizableBrushes()
		{
			// Linear Right
			RectangleF boundingRight = new RectangleF( this.Width - BorderWidth - 0.1f, 0, BorderWidth, BorderWidth );
			_brushRight = new LinearGradientBrush( boundingRight, BackColor, _dark, LinearGradientMode.Horizontal );

			// Linear Bottom
			RectangleF boundingBottom = new RectangleF( 0, this.Height - BorderWidth - 0.1f, BorderWidth, BorderWidth );
			_brushBottom = new LinearGradientBrush( boundingBottom, BackColor, _darkDark, LinearGradientMode.Vertical );
		}

		/// <summary>
		/// The top and left bands start at the origin, so their brushes fade from the light shade
		/// to BackColor over the first BorderWidth pixels and do not depend on size.
		/// </summary>
		private void UpdateFixedSizeBrushes()
		{
			RectangleF boundingRect = new RectangleF( 0, 0, BorderWidth, BorderWidth );

			// Linear Top
			_brushTop = new LinearGradientBrush( boundingRect, _light, BackColor, LinearGradientMode.Vertical );

			// Linear Left
			_brushLeft = new LinearGradientBrush( boundingRect, _light, BackColor, LinearGradientMode.Horizontal );
		}

		private Color _light, _dark, _darkDark;

		private void UpdateColors()
		{
			_light = ControlPaint.LightLight( BackColor );
			_dark = ControlPaint.Dark( BackColor );
			_darkDark = ControlPaint.DarkDark( BackColor );
		}
	
		private LinearGradientBrush _brushTop = null;
		
		private LinearGradientBrush _brushLeft = null;
		
		private LinearGradientBrush _brushRight = null;
		
		private LinearGradientBrush _brushBottom = null;

		private Pen _singleBorderPen = Pens.Black;

		/// <summary>
		/// The brushes are moved before base OnResize runs, so the repaint that ResizeRedraw
		/// triggers already uses the new positions.
		/// </summary>
		protected override void OnResize( EventArgs eventargs )
		{
			UpdateResizableBrushes();
			base.OnResize( eventargs );
		}

		/// <summary>
		/// Takes flat x,y pairs and joins consecutive points. Eight values give four points: the
		/// loop adds three lines, and CloseFigure adds the fourth edge to form a quadrilateral.
		/// </summary>
		private GraphicsPath GetLinearPath( params float[] pts )
		{
			GraphicsPath gp = new GraphicsPath();

			for ( int i = 0; i < pts.Length - 2; i += 2 )
			{
				gp.AddLine( pts[i], pts[i + 1], pts[i + 2], pts[i + 3] );
			}
			gp.CloseFigure();

			return gp;
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
			base.OnPaintBackground( e );

			if ( BorderStyleEx == ExtBorderStyle.Rich3d )
			{
				DrawRichBorder( e.Graphics );
			}

			if ( BorderStyleEx == ExtBorderStyle.FixedSingle )
			{
				DrawSingleborder( e.Graphics );
			}
		}

		/// <summary>
		/// Each flag set in BorderStyleSides draws one edge; the far edges use Width - 1 and Height
		/// - 1 so they land on the last visible column or row.
		/// </summary>
		private void DrawSingleborder( Graphics g )
		{
			if ( ( BorderStyleSides & ExtBorderStyleSides.Top ) == ExtBorderStyleSides.Top )
				g.DrawLine( _singleBorderPen, 0, 0, Width - 1, 0 );
			if ( ( BorderStyleSides & ExtBorderStyleSides.Bottom ) == ExtBorderStyleSides.Bottom )
				g.DrawLine( _singleBorderPen, 0, Height - 1, Width - 1, Height - 1 );
			if ( ( BorderStyleSides & ExtBorderStyleSides.Right ) == ExtBorderStyleSides.Right )
				g.DrawLine( _singleBorderPen, Width - 1, 0, Width - 1, Height - 1 );
			if ( ( BorderStyleSides & ExtBorderStyleSides.Left ) == ExtBorderStyleSides.Left )
				g.DrawLine( _singleBorderPen, 0, 0, 0, Height - 1 );
		}

		private void DrawRichBorder( Graphics g )
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// Right equals Width and Bottom equals Height, so this rectangle extends one pixel
			// past the client area on every side.
			RectangleF rect = new RectangleF( -1, -1, Width + 1, Height + 1);
			float st = BorderWidth;

			// Each side is a trapezoid running from the outer edge inward by st, with slanted ends
			// that meet the neighbouring sides at the corners.
			g.FillPath( _brushTop, GetLinearPath(
				rect.X, rect.Y,
				rect.Right, rect.Top,
				rect.Right - st, rect.Top + st,
				rect.X + st, rect.Y + st
				) );

			g.FillPath( _brushRight, GetLinearPath(
				rect.Right, rect.Top,
				rect.Right, rect.Bottom,
				rect.Right - st, rect.Bottom - st,
				rect.Right - st, rect.Top + st
				) );

			g.FillPath( _brushBottom, GetLinearPath(
				rect.Right, rect.Bottom,
				rect.Left, rect.Bottom,
				rect.Left + st, rect.Bottom - st,
				rect.Right - st, rect.Bottom - st
				) );

			g.FillPath( _brushLeft, GetLinearPath(
				rect.Left, rect.Bottom,
				rect.Left, rect.Top,
				rect.Left + st, rect.Top + st,
				rect.Left + st, rect.Bottom - st
				) );
		}
	}
}
