namespace TORLAFEN.Chart.Details
{
    public enum AxisType
    {
        Right,
        Left,
        // Right is the primary axis (AxisY), Left the secondary one (AxisY2).
        Default = Right,
        AxisYRight = Right,
        Y2 = Left,
        AxisYLeft = Left
    }

    /// <summary>
    /// Min and max are passed by ref so a handler can override the axis range.
    /// </summary>
    public delegate void CustomMinMaxEvent (Area Area, AxisType AxisType, ref double min, ref double max);
}
