/*
 * Bundles the area, graphics surface and paint stage for a custom paint call; all three are fixed
 * at construction in readonly fields.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using TORLAFEN.Chart.Dialogs;

namespace TORLAFEN.Chart.Details
{
    public class CustomPaintArgs
    {
        public readonly Area Area;
        public readonly Graphics Graphics;
        public readonly PaintStage Stage;

        public CustomPaintArgs(Area Area, Graphics Graphics, PaintStage Stage)
        {
            this.Area = Area;
            this.Graphics = Graphics;
            this.Stage = Stage;
        }
    }
}
