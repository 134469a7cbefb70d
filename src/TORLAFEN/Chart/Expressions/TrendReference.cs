/*
 * Reads a trend drawing's value at a bar for generated expressions. The constructor resolves the
 * Trend by id and stores which level to read. The indexer builds a segment from the trend's two
 * corners and shifts it up or down by Delta for the Up and Down levels. It then interpolates with
 * LineReference.Approximate at the bar position. Any other level uses the corners unshifted.
 */
using System;
using TORLAFEN.Chart.DrawingTools;
using System.Drawing;

namespace TORLAFEN.Chart.Expressions
{
    public class TrendReference
    {
        private Trend Trend;
        private TrendLevel TrendLevel;
        private ChartProfile Profile;

        public TrendReference(ChartProfile Profile, int id, TrendLevel TrendLevel)
        {
            this.TrendLevel = TrendLevel;
            this.Profile = Profile;
            // An id that does not resolve to a Trend throws, so the failure surfaces when the
            // generated object is constructed.
            Trend = Profile.FindDrawingObject(id) as Trend;
            if (Trend == null)
                throw new Exception("Trend #" + id + " is not found");
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public double this[int backindex]
        {
            get
            {
                // X comes from each corner's IndexX and Y from its value. Both are cast to float
                // because PointF stores floats.
                PointF p1 = new PointF((float)Trend.Corner1.IndexX, (float)Trend.Corner1.Y);
                PointF p2 = new PointF((float)Trend.Corner2.IndexX, (float)Trend.Corner2.Y);

                if (TrendLevel == TrendLevel.Up)
                {
                    // Example: corners at Y 10 and 20 with Delta 3 become 13 and 23 for Up, and 7
                    // and 17 for Down.
                    p1.Y += (float)Trend.Delta;
                    p2.Y += (float)Trend.Delta;
                }
                else if (TrendLevel == TrendLevel.Down)
                {
                    p1.Y -= (float)Trend.Delta;
                    p2.Y -= (float)Trend.Delta;
                }

                // The list position Count-1-backindex is passed directly as the X index, without
                // mapping through the bar's IndexX. With 100 bars, backindex 0 gives 99. A
                // backindex past the start gives a negative index, which is still extrapolated
                // along the line.
                return LineReference.Approximate(p1, p2, Profile.MasterSeries.MainSeries.Count - 1 - backindex);
            }
        }

        public static implicit operator double(TrendReference TrendRef)
        {
            return TrendRef[0];
        }

        public static bool operator ==(TrendReference Ref1, TrendReference Ref2)
        {
            return TORLAFEN.UI.Tools.EqualDouble((double)Ref1, (double)Ref2);
        }

        public static bool operator !=(TrendReference Ref1, TrendReference Ref2)
        {
            return !TORLAFEN.UI.Tools.EqualDouble((double)Ref1, (double)Ref2);
        }
    }
}
