/*
 * Serializable strike bounds. In accepts prices strictly inside the bounds or equal to either one
 * per Tools.EqualDouble.
 */
using TORLAFEN.Data;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class StrikeRange
    {
        [Tag(1)] public double Min;
        [Tag(2)] public double Max;

        /// <summary>
        /// Builds a new instance on each access, so editing the returned value never affects later
        /// defaults.
        /// </summary>
        public static StrikeRange Default
        {
            get { return new StrikeRange {Min = double.MinValue, Max = double.MaxValue}; }
        }

        public bool In(double strikePrice)
        {
            return (Min < strikePrice || Tools.EqualDouble(strikePrice, Min)) &&
                   (strikePrice < Max || Tools.EqualDouble(strikePrice, Max));
        }
    }
}
