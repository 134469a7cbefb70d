/*
 * Builds the rows of a table showing indicator values for each master-series point. PreLoad must
 * run first: it records the chart and contract and collects one name for each visible Y value of
 * each visible, non-colorer series. Load then creates one item for each master-series index. It
 * fills each item's Indicators array by walking the series with the same filters, so the positions
 * line up with Names. Last, Load builds one formatter per name into Formats, which the view's
 * indicator columns read by index. If series visibility changes between PreLoad and Load, the
 * array sizes and positions no longer match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Dialogs
{
    /// <summary>
    /// A row whose Time is a master-series timestamp. Its Indicators hold one value for each entry
    /// of List.Names, and NaN where the series has no point.
    /// </summary>
    internal class TimeframeItem : TORLAFEN.Chart.Details.Bar
    {
        public TimeframeItems List;
        public double[] Indicators;
    }

    internal class TimeframeItems : ExtList<TimeframeItem>
    {
        public ChartControl Chart;
        public GeneralContractInfo Contract;
        /// <summary>
        /// A series with several visible Y values appears once per Y value, each entry keyed by
        /// that value's name.
        /// </summary>
        public readonly List<KeyValuePair<string, DataSeries>> Names = new List<KeyValuePair<string, DataSeries>>();
        public readonly List<FormatDelegate> Formats = new List<FormatDelegate>();

        public void PreLoad(ChartControl Chart)
        {
            this.Chart = Chart;
            Contract = Chart.CurrentProfile.MasterSeries.ContractInfo;
            // Only Names is reset here; Formats is rebuilt by Load.
            Names.Clear();
            foreach (TimeSeriesBase TimeSeries in Chart.CurrentProfile.TimeSeries)
            {
                if (TimeSeries.Visible)
                {
                    foreach (DataSeries DataSeries in TimeSeries.SubSeries)
                    {
                        if (DataSeries.Visible && !DataSeries.IsColorer)
                        {
                            int[] YS = DataSeries.VisibleYs;
                            foreach (int Yi in YS)
                            {
                                Names.Add(new KeyValuePair<string, DataSeries>(DataSeries.YValueNames[Yi], DataSeries));
                            }
                        }
                    }
                }
            }
        }

        public void Load()
        {
            Clear();
            TORLAFEN.Chart.Details.IMasterSeries MasterSeries = Chart.AxisX.MasterSeries;
            for (int i = 0; i < MasterSeries.Count; i++)
            {
                TimeframeItem Item = new TimeframeItem();
                Item.Time = MasterSeries.GetIndex(i).Timestamp;
                Item.Indicators = MakeIndicators(i);
                Item.List = this;
                Add(Item);
            }
            Formats.Clear();
            for (int i = 0; i < Names.Count; i++)
            {
                // Stock series reuse their Y axis formatter. Other series get a fixed-decimal
                // format chosen from the spread of their values.
                if (Names[i].Value is StockDataSeries)
                {
                    StockDataSeries CurrSeriesFormat = Names[i].Value as StockDataSeries;
                    Formats.Add(CurrSeriesFormat.AxisY.Formatter);
                }
                else
                {
                    // The ±1E9 starting values are replaced by the first non-NaN value. If every
                    // value is NaN, min is not below max, so the format stays empty.
                    double min = +1E9;
                    double max = -1E9;
                    double minabs = +1E9;
                    for (int j = 0; j < Count; j++)
                    {
                        double value = this.InnerList[j].Indicators[i];
                        if (!double.IsNaN(value))
                        {
                            min = Math.Min(min, value);
                            max = Math.Max(max, value);
                            minabs = Math.Min(minabs, Math.Abs(minabs));
                        }
                    }
                    string format = string.Empty;
                    if (min < max)
                    {
                        // Example: min 0 and max 5 give log10(0.05) ≈ -1.3, which floors to -2, so
                        // sigfig = 3 and the format is "f3". A range of 500 gives floor(0.7) = 0
                        // and "f1". A range of 5000 gives an exponent of 1, so sigfig stays 0 and
                        // the format is "f0".
                        double exp = Math.Log10((max - min) / 100);
                        exp = Math.Floor(exp);
                        int sigfig = 0;
                        if (exp <= 0)
                        {
                            sigfig = (int)(1 - exp);
                        }
                        exp = Math.Log10(minabs / 100);
                        if (exp <= 0)
                        {
                            sigfig = (int)Math.Max(sigfig, 1 - exp);
                        }
                        format = "f" + sigfig;
                    }
                    // format is declared inside the loop, so each delegate keeps its own format.
                    // An empty format makes double.ToString use the general format.
                    Formats.Add(delegate(double value)
                        {
                            return value.ToString(format);
                        });
                }
            }
        }

        /// <summary>
        /// Walks the visible series with the same filters and order as PreLoad, so Counter ends at
        /// Names.Count and each slot matches its name.
        /// </summary>
        private double[] MakeIndicators(int PointIndex)
        {
            double[] Indicators = new double[Names.Count];
            int Counter = 0;
            foreach (TimeSeriesBase TimeSeries in Chart.CurrentProfile.TimeSeries)
            {
                if (TimeSeries.Visible)
                {
                    foreach (DataSeries DataSeries in TimeSeries.SubSeries)
                    {
                        if (DataSeries.Visible && !DataSeries.IsColorer)
                        {
                            DataPoint Point = DataSeries.Find(PointIndex, false);
                            int[] YS = DataSeries.VisibleYs;
                            foreach (int Yi in YS)
                            {
                                // Every visible Y still takes a slot when the point is missing or
                                // empty, which keeps later positions aligned. The NaN is shown as
                                // a blank cell.
                                if (Point == null || Point.Empty)
                                {
                                    Indicators[Counter++] = double.NaN;
                                }
                                else
                                {
                                    Indicators[Counter++] = Point[Yi];
                                }
                            }
                        }
                    }
                }
            }
            return Indicators;
        }
    }
}
