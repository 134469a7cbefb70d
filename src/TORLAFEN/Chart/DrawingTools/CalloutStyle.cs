/*
 * The shapes a callout drawing can take.
 */
namespace TORLAFEN.Chart.DrawingTools
{
    public enum CalloutStyle
    {
        SimpleLine,
        BorderLine,
        Cloud,
        Rectangle,
        RoundedRectangle,
        Ellipse,
        Perspective
    }
}
