using System;
using System.Drawing;

namespace TORLAFEN.Chart.Details
{
	/// <summary>
	/// Provides properties for getting and changing the Cursor.
	/// </summary>
	/// <remarks>Because the Cursor is the same for all areas and depends only on <see cref="AxisX"/>, then the class is outside Area.
	/// <para>Except, of course. the positioning of the cursor and methods of drawing</para>
	/// </remarks>
	public class CursorX
	{
		/// <summary> The container with which the work takes place </summary>
		private readonly ChartControl ChartControl;
		private int _Position;

		internal CursorX(ChartControl ChartControl)
		{
			this.ChartControl = ChartControl;
		}

		/// <summary>Gets the LineProperties cursor.</summary>
		/// <value>The line settings </value>
		public LineProperties Style
		{
			get { return ChartControl.CurrentProfile.Cursor; }
		}

		/// <summary>Gets a value indicating whether cursor is visible. </summary>
		/// <value>True if the cursor is visible</value>
		/// <remarks>
		/// The cursor is visible when the CrosshairOnMouse value is &quot;hidden&quot;
		/// or when the cursor is in the visible range
		/// </remarks>
		public bool Visible
		{
			// Hidden crosshair mode counts as visible even when the position is off the axis.
			get { return AxisX.Inside(Position)||ChartControl.CrosshairOnMouse==CrosshairOnMouse.Hidden; }
		}

		/// <summary>Gets or sets the horizontal position of the cursor. </summary>
		/// <value>The position of the cursor </value>
		/// <remarks>
		/// If the CrosshairOnMouse is Free, then the action causes
		/// redrawing the entire working area
		/// </remarks>
		public int Position
		{
			get { return _Position; }
			set
			{
				// Only a change to a position inside the visible X range is stored; any other
				// value is ignored, so the cursor never points outside the axis.
				if (_Position != value && AxisX.Inside(value))
				{
					_Position = value;
					// Subscribers are told before the redraw is queued, so they see the new
					// position first.
					if (PositionChanged != null) PositionChanged(this, EventArgs.Empty);
					// In Free mode the whole working area is redrawn; otherwise only this control
					// is invalidated.
					if(ChartControl.CrosshairOnMouse==CrosshairOnMouse.Free)
						ChartControl.InvalidateAll();
					else
						ChartControl.Invalidate();
				}
			}
		}

		private AxisX AxisX
		{
			get { return ChartControl.AxisX; }
		}

		internal void Draw(Graphics g)
		{
			// Draw skips an off-range position, which can still happen while Visible reports true
			// in Hidden mode.
			if (AxisX.Inside(Position))
			{
				float Pixel = AxisX.PositionToPixels(Position);
				g.DrawLine(Style.Pen, Pixel, 0, Pixel, ChartControl.WorkingArea.Height);
			}
		}

		public event EventHandler PositionChanged;
	}

	/// <summary>Class that provides a cursor </summary>
	public class CursorY
	{
		/// <summary>The area in which work </summary>
		private readonly Area Area;
		private double _Position;

		internal CursorY(Area Area)
		{
			this.Area = Area;
		}

		private ChartControl ChartControl
		{
			get { return Area.Chart; }
		}

		/// <summary>Gets the LineProperties cursor.</summary>
		/// <value>The line settings </value>
		public LineProperties Style
		{
			get { return ChartControl.CurrentProfile.Cursor; }
		}

		/// <summary>Gets or sets the horizontal position of the cursor. </summary>
		/// <value>The position of the cursor </value>
		/// <remarks>
		/// If the CrosshairOnMouse is Free, then the action causes
		/// redrawing the entire working area
		/// </remarks>
		public double Position
		{
			get { return _Position; }
			set
			{
				// Values outside the Y axis range are dropped without notice, and unlike CursorX
				// no PositionChanged event is raised.
				if (_Position != value && AxisY.Inside(value))
				{
					_Position = value;
					// Both Free and StickyClick redraw the whole working area here, while CursorX
					// does so only for Free.
					if (ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.Free ||
						ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyClick)
						ChartControl.InvalidateAll();
					else
						ChartControl.Invalidate();
				}
			}
		}

		private AxisY AxisY
		{
			get { return Area.AxisY; }
		}

		internal void Draw(Graphics g)
		{
			Draw(g, ChartControl.WorkingArea.Width);
		}

		/// <summary>
		/// The width is passed in so the line can be drawn across a surface other than the working
		/// area.
		/// </summary>
		public void Draw(Graphics g, float width)
		{
			if (AxisY.Inside(Position))
			{
				var P1 = AxisY.ValueToPixels(Position);
				g.DrawLine(Style.Pen, 0, P1, width, P1);
			}
		}
	}
}
