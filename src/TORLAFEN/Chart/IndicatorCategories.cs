/*
 * Indicator category names, plus a static switch for custom indicators.
 */
namespace TORLAFEN.Chart
{
    public static class IndicatorCategories
    {
        public const string Volatility = "Volatility";
        public const string Channels = "Channels";
        public const string MovingAverages = "Moving Averages";
        public const string Oscillator = "Oscillator";
        public const string TrendFollowers = "Trend Followers";
        public const string Volumes = "Volumes";
        public const string CustomIndicators = "Custom Indicators";
        public const string ThirdParty = "3rd party";
        public const string Colorers = "Colorers";

        /// <summary>
        /// This is a mutable static field, not a constant. It starts false, any code can change it,
        /// and every reader shares the one value.
        /// </summary>
        public static bool CustomIndicatorEnabled = false;
    }
}
