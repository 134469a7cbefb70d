using System.Drawing;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// A piece of text drawn in its own color (a part of a runner's label).
    /// </summary>
    public class ColoredText
    {
        public readonly string Text;
        public readonly Color Color;

        public ColoredText(string text, Color color)
        {
            Text = text;
            Color = color;
        }
    }
}
