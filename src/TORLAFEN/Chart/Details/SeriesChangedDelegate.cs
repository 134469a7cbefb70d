/*
 * Signature carrying the changed series, the kind of change and a count.
 */
namespace TORLAFEN.Chart.Details
{
    public delegate void SeriesChangedDelegate(DataSeries Series, DataChangedMode Mode, int Count);
}
