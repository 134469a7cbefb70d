using System;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.BaseSeries
{
    public enum SeriesOrder { Direct, Back }

    /// <summary>
    /// Provides a method of accessing the custom pin styles. 
    /// </summary>
    public interface IPointStyles
    {
        /// <summary>
        ///  Gets a style for the point containing specified bar and subseries numbers. 
        /// </summary>
        DataPointStyle this[int Bar, SeriesOrder SeriesOrder] { get; }
    }

    /// <summary>
    /// Timestamps indexed backwards, where BackIndex counts back from the latest bar.
    /// </summary>
    public interface ITimeArr
    {
        DateTime this [int BackIndex]
        {
            get;
        }
    }
    public interface SeriesArray
    {
        Series this[int Index] { get; }
        Series this[string SeriesName] { get; }
        /// <summary>
        /// Indexed by direct bar number and subseries number, unlike the backward ITimeArr
        /// indexing.
        /// </summary>
        double this[int BarDirectIndex, int SubseriesIndex] { get; set; }
        ITimeArr Timestamps { get; }
        /// <summary>
        /// Finds a subseries by name for use as SubseriesIndex.
        /// </summary>
        int IndexOf(string subseries);
        int SubseriesCount { get; }
    }
}
