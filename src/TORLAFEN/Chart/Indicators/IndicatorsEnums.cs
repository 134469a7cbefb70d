/*
 * Option enumerations for indicators: moving-average and summator kinds, regression order, and the
 * SensivityEnd and SensivityFunc choices.
 */
namespace TORLAFEN.Chart.Indicators
{
    public enum MovingAverageType
    {
        Simple, Exponential, Weighted, Triangular
    }
    public enum RegressionOrder
    {
        Linear,
        Parabolic
    }
    public enum SensivityEnd
    {
        PeakAtThis,
        PeakAtEnd
    }

    public enum SensivityFunc
    {
        Linear,
        Jump
    }
    public enum SummatorType
    {
        Simple,
        Exponential,
        Smoothed
    }
}
