/*
 * Reads the value of a drawn chart line at a chosen bar, so generated expressions can use a line
 * like a series. The constructor resolves the drawing object by id once and keeps the sub-line
 * number. The indexer turns a back index into that bar's X index and interpolates along the line
 * with Approximate. The implicit double conversion and ==/!= work on the value at the newest bar.
 */
using System;
using TORLAFEN.Chart.DrawingTools;
using System.Drawing;

namespace TORLAFEN.Chart.Expressions
{
    public class LineReference
    {
        private int Subline;
        private ILineProvider Line;
        private ChartProfile Profile;

        public LineReference(ChartProfile Profile, int id)
            : this(Profile, id, 0)
        {

        }

        public LineReference(ChartProfile Profile, int id, int subline)
        {
            this.Profile = Profile;
            this.Subline = subline;
            // An id that does not resolve to an ILineProvider throws here, so a missing line fails
            // when the generated object is built, not during evaluation.
            Line = Profile.FindDrawingObject(id) as ILineProvider;
            if (Line == null)
                throw new Exception("Line #" + id + " is not found");
        }

        public double this[int backindex]
        {
            get
            {
                if (backindex >= 0)
                {
                    // Back index 0 is the newest bar. With 100 bars, backindex 0 gives 99 and 5
                    // gives 94. Backindex 100 or more gives a negative index and falls through to
                    // NaN.
                    int index = Profile.MasterSeries.MainSeries.Count - 1 - backindex;
                    if (index >= 0)
                    {
                        // The list position is replaced by the bar's IndexX, so interpolation runs
                        // in the same X coordinates the line's points use.
                        index = (int)Profile.MasterSeries.MainSeries[index].IndexX;
                        // The rectangle carries both endpoints: Location is the first point and
                        // (Right, Bottom) is the second.
                        RectangleF rect = Line.GetLine(Subline);
                        return Approximate(rect.Location, new PointF(rect.Right, rect.Bottom), index);
                    }
                }
                return double.NaN;
            }
        }

        public static double Approximate(RectangleF rect, int approximate_index)
        {
            return Approximate(new PointF(rect.X, rect.Y), new PointF(rect.Right, rect.Bottom), approximate_index);
        }

        public static double Approximate(PointF pnt1, PointF pnt2, int approximate_index)
        {
            // A horizontal line returns its Y for any index, even when both X values are equal.
            if (TORLAFEN.UI.Tools.EqualDouble(pnt1.Y, pnt2.Y)) return pnt1.Y;

            // X values are truncated to int before the slope is taken. Example: (10, 5) and (20,
            // 25) give slope 2 and offset -15, so index 15 yields 15.
            int p1x = (int)pnt1.X;
            int p2x = (int)pnt2.X;
            // Equal truncated X values mean a vertical segment, which has no single value at an
            // index.
            if (p1x == p2x) return double.NaN;

            double slope  = (pnt2.Y - pnt1.Y) / (p2x - p1x);

            double offset = pnt1.Y - slope * p1x;

            return slope * approximate_index + offset;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The conversion reads back index 0, the newest bar.
        /// </summary>
        public static implicit operator double(LineReference LineRef)
        {
            return LineRef[0];
        }

        public static bool operator ==(LineReference Ref1, LineReference Ref2)
        {
            // Both operands are converted to their current values and compared with the tolerance
            // of EqualDouble, not by reference.
            return TORLAFEN.UI.Tools.EqualDouble((double)Ref1, (double)Ref2);
        }

        public static bool operator !=(LineReference Ref1, LineReference Ref2)
        {
            return !TORLAFEN.UI.Tools.EqualDouble((double)Ref1, (double)Ref2);
        }
    }
}
