using System.Drawing;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// A colour laid on a point by a colouring indicator; IncludeBody paints candle bodies too.
    /// </summary>
    public struct ExternalColoring
    {
        public readonly Color Color;
        public readonly bool IncludeBody;

        public ExternalColoring(Color Color, bool IncludeBody)
        {
            this.Color = Color;
            this.IncludeBody = IncludeBody;
        }

        public static implicit operator Color(ExternalColoring ec)
        {
            return ec.Color;
        }

        public static explicit operator ExternalColoring(Color color)
        {
            return new ExternalColoring(color, false);
        }
    }
}
