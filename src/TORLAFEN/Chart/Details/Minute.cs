namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Lengths of time in minutes.
    /// </summary>
    internal enum Minute
    {
        FixedDay = 1440
    }
}
