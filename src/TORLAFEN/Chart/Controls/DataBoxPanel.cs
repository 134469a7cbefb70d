/*
 * A movable panel that shows a chart cursor's name/value pairs in a grid of columns, sizes itself
 * to fit the text and keeps itself inside its parent. Setting CursorData or CountColumns repaints
 * it at once. OnPaint fills the chart's background colour, draws a header strip, then DrawData
 * measures the pairs, resizes the panel and draws each name and value right-aligned in its column.
 * A left-button drag moves the panel, and SetClippedBounds limits both drags and resizes to the
 * parent's client area.
 */
#region Using
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;

#endregion

namespace TORLAFEN.Chart.Controls {
	/// <summary>
	/// Summary description for DataBoxPanel.
	/// </summary>
	internal class DataBoxPanel : System.Windows.Forms.UserControl {
		#region Variables
		/// <summary>
		/// Read on every paint for the background colour and the DataBoxShowOHLC profile flag, so
		/// it must be assigned before the panel is first painted.
		/// </summary>
		internal ChartControl chart;
		private NamedDataPairs _CursorData = null;
		/// <summary>
		/// Only the CountColumns setter changes this, and it refuses values below 1, so DrawData
		/// can divide by it.
		/// </summary>
		private int _CountColumns = 2;

		/// <summary>
		/// Mouse position in screen coordinates at the left-button press; StartDragCorner keeps the
		/// panel's Location from that moment.
		/// </summary>
		private System.Drawing.Point StartDrag = new Point();
		private System.Drawing.Point StartDragCorner = new Point();
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region Construction
		public DataBoxPanel() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public DataBoxPanel( IContainer container ) {
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add( this );

			InitializeComponent();
		}
		#endregion Construction

		#region Properties
		public NamedDataPairs CursorData { 
			get {
				return _CursorData;
			}
			set {
				_CursorData = value;
				// A null value is allowed; OnPaint then draws only the background and header.
				Refresh();
			}
		}
		#endregion

		#region painting
		private void DrawHeader( System.Drawing.Graphics g ) {
			using(Pen pen = new Pen(Color.FromKnownColor(KnownColor.ActiveCaption))) {
				pen.Width = 3;
				Point[] points = new Point[] {
					new Point(0,0)
					, new Point(Width,0)
					, new Point(Width,3)
					, new Point(0,3)
				};
				g.DrawLines(pen,points);
			}
		}
		public int CountColumns {
			get {
				return _CountColumns;
			}
			set {
				// Zero, negative or unchanged values are ignored and cause no repaint.
				if (value>0 && value != _CountColumns) {
					_CountColumns = value;
					Refresh();
				}
			}
		}
		/// <summary>
		/// Both passes must apply the same filter so that each pair lands in the same column in
		/// each pass; the first only measures and the second draws.
		/// </summary>
		private void DrawData(Graphics g) {
			float[] maxWidth1 = new float[CountColumns];
			float[] maxWidth2 = new float[CountColumns];
			float height = 0f;

			int countShown = 0;
			float totalWidth = 0f;
			for(int i=0;i<CountColumns;i++) {
				maxWidth1[i]=0f;
				maxWidth2[i]=0f;
			}
			for(int i=0;i<CursorData.Count;i++) {
				if (CursorData[i] is SeriesNamedDataPair) {
					SeriesNamedDataPair pair = CursorData[i] as SeriesNamedDataPair;
					if (!chart.CurrentProfile.DataBoxShowOHLC && pair.TimeSeries is HistoryTimeSeries) continue;

					SizeF size = g.MeasureString(CursorData[i].Name,this.Font);
					float width = size.Width;
					height = size.Height;

					// With 2 columns, shown pairs 0, 2 and 4 fall in column 0 and pairs 1, 3 and 5
					// in column 1.
					int index = countShown % CountColumns;

					maxWidth1[index] = Math.Max(maxWidth1[index],width);

					size = g.MeasureString(CursorData[i].Formatted,this.Font);
					width = size.Width;
					maxWidth2[index] = Math.Max(maxWidth2[index],width);

					// Holds only the widest value text; it is used just to detect that every value
					// is empty.
					totalWidth = Math.Max(totalWidth, width);
					countShown++;
				}
			}
			// Nothing to show, so the panel shrinks to 5 pixels high, enough for the header strip.
			if (countShown == 0 || totalWidth == 0f) {
				Height = 5;
				return;
			}
			// Calculate the columns widths
			float all = 0f;
			for(int i=0;i<CountColumns;i++) {
				float c = maxWidth1[i]+maxWidth2[i];
				if (c==0f) continue;
				all += c + 6;
			}

			this.Width = (int)Math.Max(20, all);
			// The row count rounds up: 5 pairs in 2 columns give 2+1=3 rows, and with a text
			// height of 13 the panel becomes max(20, 15*3+8)=53 pixels high.
			this.Height = (int)Math.Max(20, (height+2)*(countShown/CountColumns+((countShown%CountColumns)==0?0:1))+8);
			// A new size can push the panel past the parent's edge, so its position is clipped
			// again.
			SetClippedBounds(this.Bounds);

			countShown = 0;
			float x=0f;

			for(int i=0;i<CursorData.Count;i++) {
				if (CursorData[i] is SeriesNamedDataPair) {
					SeriesNamedDataPair pair = CursorData[i] as SeriesNamedDataPair;
					if (!chart.CurrentProfile.DataBoxShowOHLC && pair.TimeSeries is HistoryTimeSeries) continue;
					if ((countShown % CountColumns) == 0) {
						x = 0f;
					}
					using(Brush brush = new SolidBrush(CursorData[i].Color)) {
						int index = countShown % CountColumns;
						int line = countShown / CountColumns;

						float width = g.MeasureString(CursorData[i].Name,this.Font).Width;
						// The name is right-aligned against the widest name in its column by
						// adding the unused width to x.
						g.DrawString(CursorData[i].Name, this.Font, brush, x + 2 + maxWidth1[index] - width, (2+height)*line + 6);
						width = g.MeasureString(CursorData[i].Formatted,this.Font).Width;
						g.DrawString(CursorData[i].Formatted, this.Font, brush, x + 4 + maxWidth1[index] + maxWidth2[index] - width, (2+height)*line + 6);

						countShown++;
						// go to the next x cell
						x+=maxWidth1[index]+maxWidth2[index]+5;
					}
				}
			}
		}
		protected override void OnPaint(PaintEventArgs e) {
			// Keeps the control's own BackColor in step with the chart on each paint.
			BackColor = chart.BackColor;
			try {
				using(Brush back = new SolidBrush(chart.BackColor)) {
					e.Graphics.FillRectangle(back, ClientRectangle);
				}
				DrawHeader(e.Graphics);
				if (CursorData != null) {
					DrawData(e.Graphics);
				}
			} catch (AccessViolationException) {
				// so who cares we just stop
			}
		}
		#endregion painting

		#region Mouse Events

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown (e);
			if (e.Button == MouseButtons.Left) {
				// Screen coordinates are used because the panel moves during the drag, which would
				// shift client coordinates from one event to the next.
				StartDrag = PointToScreen(e.Location);
				StartDragCorner = Location;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove (e);
			if (e.Button == MouseButtons.Left) {
				Point current = PointToScreen(e.Location);
				Point diff = new Point( current.X - StartDrag.X
										, current.Y - StartDrag.Y);
				// The new location is the starting corner plus the mouse's movement since the
				// press, with the size kept.
				Rectangle newBounds = new Rectangle(
					new Point(StartDragCorner.X + diff.X
							, StartDragCorner.Y + diff.Y)
					, Size );
				SetClippedBounds(newBounds);
			}
		}
		#endregion Mouse Events

		private void SetClippedBounds(Rectangle newBounds) {
			if (Parent.Visible) {
				// The right edge is checked before the left, so a panel wider than its parent ends
				// at X=0. With a parent 300 wide, X 250 and width 100, Right is 350 and X becomes
				// 200.
				if (newBounds.Right > Parent.ClientSize.Width) {
					newBounds.X = newBounds.X + (Parent.ClientSize.Width - newBounds.Right);
				}
				if (newBounds.Left < 0) {
					newBounds.X = 0;
				}
				if (newBounds.Bottom > Parent.ClientSize.Height) {
					newBounds.Y = newBounds.Y + (Parent.ClientSize.Height - newBounds.Bottom);
				}
				if (newBounds.Top < 0) {
					newBounds.Y = 0;
				}
				AnchorStyles anchor = AnchorStyles.None;
				// The panel is anchored to the nearer edge on each axis, so it keeps its distance
				// from that edge when the parent resizes.
				if (newBounds.Top < Parent.ClientSize.Height - newBounds.Bottom) {
					anchor |= AnchorStyles.Top;
				} else {
					anchor |= AnchorStyles.Bottom;
				}
				if (newBounds.Left < Parent.ClientSize.Width - newBounds.Right) {
					anchor |= AnchorStyles.Left;
				} else {
					anchor |= AnchorStyles.Right;
				}
				this.Bounds = newBounds;
				this.Anchor = anchor;
			} else {
				this.Bounds = newBounds;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// DataBoxPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.Name = "DataBoxPanel";
			this.Size = new System.Drawing.Size(100, 10);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
