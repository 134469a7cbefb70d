/*
 * Pairs a LineProperties stroke with a DateTime to make a chart time line, and defines a list of
 * such lines with its own Changed event. TimeLine inherits color, width, style and Pen caching and
 * adds only Value. TimeLines raises Changed only when OnChanged is called; the List methods do not
 * raise it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.Chart.Details;
namespace TORLAFEN.Chart {
	/// <summary>
	/// Represents a single time value and visual formatting information
	/// </summary>
	[XmlSerializable]
    public class TimeLine : LineProperties {
		private DateTime _Value = DateTime.MinValue;
		public TimeLine() : base(System.Drawing.Color.Black) { }
		public TimeLine(DateTime Value, Color Color, int Width, DashStyle Style) : base(Color, Width, Style) { _Value = Value; }
		/// <summary>
		/// A plain field assignment, so changing Value raises no Changed event.
		/// </summary>
		public DateTime Value { get { return _Value; } set { _Value = value; } }
	}
    ///<summary>
    /// Represents a collection of Time Lines
    ///</summary>
	[Editor(typeof(Controls.TimeLinesEditor), typeof(UITypeEditor))]
	public class TimeLines : List<TimeLine> {
		public event EventHandler Changed;
		internal void OnChanged() {
			if (Changed != null)
				Changed(this, null);
		}
		public override string ToString() {
			return "List of Time Lines";
		}
	}
}
