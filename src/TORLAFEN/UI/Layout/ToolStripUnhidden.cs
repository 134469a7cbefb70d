/*
 * Base toolbar that undoes drags into another container. OnBeginDrag records the starting panel,
 * this strip's location and the location of every strip in that panel's rows. OnEndDrag, if the
 * strip ended in a panel of a different container, rejoins the starting panel and moves each
 * recorded strip back to its saved point. ToString returns the toolbar text.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    public class ToolStripUnhidden : System.Windows.Forms.ToolStrip
    {

        List<KeyValuePair<System.Windows.Forms.ToolStrip, Point>> StartState = new List<KeyValuePair<System.Windows.Forms.ToolStrip, Point>>();

        Point StartDragPoint;
        ToolStripPanel StartDragPanel;

        protected override void OnBeginDrag(EventArgs e)
        {
            base.OnBeginDrag(e);

            StartDragPoint = this.Location;
            StartDragPanel = this.Parent as ToolStripPanel;

            this.StartState.Clear();
            foreach (ToolStripPanelRow tspr in this.StartDragPanel.Rows)
            {
                foreach (System.Windows.Forms.ToolStrip ts in tspr.Controls)
                {
                    StartState.Add(new KeyValuePair<System.Windows.Forms.ToolStrip, Point>(ts, ts.Location));
                }
            }
        }

        protected override void OnEndDrag(EventArgs e)
        {
            base.OnEndDrag(e);

            // Compares containers rather than panels, so moves between panels of the same
            // container are kept.
            if(!ReferenceEquals(StartDragPanel.Parent, this.Parent.Parent))
            {
                StartDragPanel.Join(this, StartDragPoint);

                foreach (KeyValuePair<System.Windows.Forms.ToolStrip, Point> oldPoint in StartState)
                {
                    oldPoint.Key.Location = oldPoint.Value;
                }
            }
        }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
