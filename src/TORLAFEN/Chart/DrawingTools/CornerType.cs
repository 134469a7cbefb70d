/*
 * The kinds of corner; One is an alias with the same value as Point.
 */
namespace TORLAFEN.Chart.DrawingTools
{
    public enum CornerType
    {
        None,
        Point,
        Line,
        Rectangle,
        One = Point
    }
}
