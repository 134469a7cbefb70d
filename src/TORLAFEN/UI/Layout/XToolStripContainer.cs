using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// Name from VS2005. 
	/// ToolStripContainer with a Join
	/// </summary>
	public class XToolStripContainer: ToolStripContainer {
		public XToolStripContainer() {
		}
		
		/// <summary>
		/// Puts the ToolStrip in the nearest dock we have. The new tool strip container
		/// simply drops the tool strip on the ContainerControl rather than joining it.
		/// so this method does the join.
		/// </summary>
		/// <param name="toolStrip"></param>
		/// <param name="screenLocation"></param>
		internal void Join(ToolStrip toolStrip, Point screenLocation) {
			System.Windows.Forms.ToolStripPanel best, second;
			// Converts the strip's bounds to container client coordinates so they can be compared
			// with the panel locations.
			Rectangle rc = toolStrip.Parent.RectangleToScreen(toolStrip.Bounds);
			rc = RectangleToClient(rc);
			// Vertical strips go on the left or right panel and horizontal ones on top or bottom.
			// Whichever panel edge is closer to the strip's top-left corner wins.
			if (toolStrip.Orientation == Orientation.Vertical) {
				best = LeftToolStripPanel;
				second = RightToolStripPanel;
				// For example, strip X=30, left X=0, right X=800 gives 30 < 770, so it joins the
				// left panel. Ties go to the right.
				if (Math.Abs(best.Location.X - rc.Location.X) < Math.Abs(second.Location.X - rc.Location.X))
					best.Join(toolStrip, best.PointToClient(screenLocation));
				else 
					second.Join(toolStrip, second.PointToClient(screenLocation));
			}
			else {
				best = TopToolStripPanel;
				second = BottomToolStripPanel;
				if (Math.Abs(best.Location.Y - rc.Location.Y) < Math.Abs(second.Location.Y - rc.Location.Y))
					best.Join(toolStrip, best.PointToClient(screenLocation));
				else
					second.Join(toolStrip, second.PointToClient(screenLocation));
			}
		}
	}
}
