using System.Drawing;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart
{
    /// <summary>
    /// Grid lines, daily separators, tick marks and the axis labels' font and colour.
    /// </summary>
    [XmlSerializable]
    public class GridSettings
    {
        public bool ShowHorizontal = true;
        public bool ShowVertical = true;
        public bool VisibleGrid = true;
        public bool VisibleTickMarks = true;
        public LineProperties Grid = new LineProperties(Color.LightGray);
        public LineProperties DailySeparator = new LineProperties(Color.Gray);
        public LineProperties TickMarks = new LineProperties(Color.Black);
        public StoredColor LabelColor = Color.Black;
        public StoredFont LabelFont = new StoredFont();
    }
}
