/*
 * Shows a drawing object as a list-view row: the object's title, then its first corner's formatted
 * time and Y value.
 */
using System.Windows.Forms;

namespace TORLAFEN.Chart.Dialogs
{
    class DrawingListViewItem : ListViewItem
    {
        public TORLAFEN.Chart.DrawingTools.DrawingObject DrawingObject;

        public DrawingListViewItem(TORLAFEN.Chart.DrawingTools.DrawingObject DrawingObject):base()
        {
            this.DrawingObject = DrawingObject;
            Text = DrawingObject.Title;
            // Both sub-items format through the object's Owner area and chart, so the object must
            // already be placed in an area.
            SubItems.Add(DrawingObject.FormatTimestamp(DrawingObject.Corner1.X));
            SubItems.Add(DrawingObject.Owner.AxisY.Format(DrawingObject.Corner1.Y, true));
        }
    }
}
