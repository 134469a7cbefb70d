namespace TORLAFEN.Chart.Details
{
    public enum AxisType
    {
        Right,
        Left
    }

    /// <summary>
    /// Min and max are passed by ref so a handler can override the axis range.
    /// </summary>
    public delegate void CustomMinMaxEvent (Area Area, AxisType AxisType, ref double min, ref double max);
}
