/*
 * Declares three trend levels and a contract that returns a rectangle for an index and lists
 * expression names.
 */
using System.Drawing;
using TORLAFEN.UI.Expressions;

namespace TORLAFEN.Chart.Expressions
{
    public enum TrendLevel : int { Up, Center, Down };
    public interface ILineProvider
    {
        RectangleF GetLine(int indx);
        System.Collections.Generic.IEnumerable<ExpressionName> LineNames { get; }
    }
}
