/*
 * The kinds of data change passed to series, time-series and history callbacks.
 */
namespace TORLAFEN.Chart.Details
{
    public enum DataChangedMode
    {
        None,
        AddTrail,
        Insert,
        Replace,
        UpdateLast
    }
}
