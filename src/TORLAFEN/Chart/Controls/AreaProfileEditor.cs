/*
 * Owner-drawn combo boxes for choosing how chart lines look. The width picker paints each item as
 * a line of that thickness. The dash picker fills itself with five dash styles and paints each one
 * as a sample line. Both use fixed owner drawing and a drop-down list, so a user can only pick a
 * listed item. The marker-style picker is an empty subclass of the generic enum combo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI.Controls;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using w = System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart.Controls {
	public class ComboBoxMarkerStyle : TORLAFEN.UI.Controls.EnumExtCombo<MarkerStyle> {
	}
	public class ComboBoxWidth :  w.ComboBox{
		private bool _DrawPoint = false;
		public ComboBoxWidth() {
			this.DrawMode = w.DrawMode.OwnerDrawFixed;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}
		/// <summary>
		/// The getter parses the selected item's text, so items must be integer strings. With
		/// nothing selected it reports 1. The setter assigns the number's text, e.g. 3 becomes "3".
		/// </summary>
		public int SelectedWidth {
			get
			{
				if(SelectedItem != null)
					return int.Parse(SelectedItem.ToString());
				else return 1;
			}
			set { SelectedItem = value.ToString(); }
		}
		/// <summary>
		/// Invalidate repaints the control, so items switch between a full-width line and a short
		/// centred segment.
		/// </summary>
		public bool DrawPoint {
			get { return _DrawPoint;}
			set {
				_DrawPoint = value;
				Invalidate();
			}
		}
		protected override void  OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(e.Index > -1) {
				// Item text is parsed as a number. The value is the pen thickness and, in point
				// mode, also the segment length.
				float width = (float)double.Parse(Items[e.Index].ToString());
				Rectangle r = e.Bounds;
				float y = (r.Top + e.Bounds.Bottom) / 2f;
				Pen p = new Pen(ForeColor, width);
				if(DrawPoint) {
					var r0 = e.Bounds;
					// Centres a segment of length width. For bounds 0 to 100 and width 4, x is 48
					// and the line runs from 48 to 52.
					float x = (float)((r0.Left + e.Bounds.Right - width) / 2);
					e.Graphics.DrawLine(p, x, y, x + width, y);
				} else
					e.Graphics.DrawLine(p, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
				p.Dispose();
			}
		}
	}
	class ComboBoxDashStyle: w.ComboBox {
		public ComboBoxDashStyle() {
			this.DrawMode = w.DrawMode.OwnerDrawFixed;
			this.DropDownStyle = ComboBoxStyle.DropDownList;

		}
		protected override void OnCreateControl() {
			base.OnCreateControl();
			// Items are added only at run time. Clear stops duplicates if the control is created
			// again.
			if(!this.DesignMode) {
				this.Items.Clear();
				this.Items.Add(DashStyle.Solid);
				this.Items.Add(DashStyle.Dash);
				this.Items.Add(DashStyle.DashDot);
				this.Items.Add(DashStyle.DashDotDot);
				this.Items.Add(DashStyle.Dot);
			}
		}
		public DashStyle SelectedStyle {
			get 
			{
				// Falls back to Solid when nothing is selected.
				if(SelectedItem != null)
					return (DashStyle)SelectedItem;
				else return DashStyle.Solid;
			}
			set { SelectedItem = value; }
		}
		protected override void  OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(e.Index > -1) {
				DashStyle one = (DashStyle)this.Items[e.Index];
				Rectangle r = e.Bounds;
				float y = (r.Top + e.Bounds.Bottom) / 2f;
				Pen p = new Pen(ForeColor);
				p.DashStyle = one;
				e.Graphics.DrawLine(p, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
				p.Dispose();
			}
		}
	}
}
