using System.Drawing;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Colour and width of one point; empty colour and zero width mean the series' own. An
    /// external colour, while set, is shown in place of the point's own colour.
    /// </summary>
    public class DataPointStyle
    {
        /// <summary>
        /// Style handed out for series that keep no styles of their own.
        /// </summary>
        public static readonly DataPointStyle Stub = new DataPointStyle();

        private Color _Color = Color.Empty;
        public ExternalColoring ExternalColor;
        public int Width;

        public Color Color
        {
            get { return ExternalColor.Color != Color.Empty ? ExternalColor.Color : _Color; }
            set { _Color = value; }
        }
    }
}
