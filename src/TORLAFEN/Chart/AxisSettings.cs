using TORLAFEN.UI;

namespace TORLAFEN.Chart
{
    /// <summary>
    /// Fixed bounds and label interval of a Y axis; NaN leaves each to the automatic scale.
    /// </summary>
    [XmlSerializable]
    public class AxisSettings
    {
        public double LowerBound = double.NaN;
        public double UpperBound = double.NaN;
        public double Interval = double.NaN;
    }
}
