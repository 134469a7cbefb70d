/*
 * Chart indicators that each fill arg.RArray for indices arg.Start up to arg.End, reading prices
 * from arg.Input or arg.Stock, and declare their output columns and colours through
 * DefaultSubseries. Windowed indicators keep running summators as fields, restarted on every
 * Recalculate through Start(arg.Start, Window), which returns the index the loop begins at. The
 * volume indices instead chain each point from the previous output value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using System.Drawing;

namespace TORLAFEN.Chart.Indicators
{
    /// <summary>
    /// Triple Exponentially Smoothed Average (TRIX) is an oscillator indicator that shows the slope of a triple exponential moving average. It was developed by Jack Hutson, editor of Technical Analysis of Stocks & Commodities magazine.
    /// </summary>
    [TimeSeries("TRIX", "TRIX", "Trend Followers", AreaScale.Free)]
    public class TRIX : PeriodicIndicator
    {
        /// <summary>
        /// Three chained summators: each smooths the output of the one before, giving the
        /// triple-smoothed average.
        /// </summary>
        private EMASummator EMA1 = new EMASummator();
        private EMASummator EMA2 = new EMASummator();
        private EMASummator EMA3 = new EMASummator();

        public TRIX()
        {
            Window = 15;
        }

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
                    new TORLAFEN.Chart.Details.DataSeries(this, "TRIX", new ChartStyle(TORLAFEN.Chart.Details.SeriesChartType.Column, System.Drawing.Color.DarkRed))
                };
            }
        }
        protected internal override int MinPointCount
        {
            get
            {
                // Fewer input points than one window are treated as too few to compute.
                return Window;
            }
        }

        /// <summary>
        /// Recalculate
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            // Only EMA1's returned start index drives the loop; EMA2 and EMA3 get identical
            // arguments so all three stay aligned on the same points.
            int Start = EMA1.Start(arg.Start, Window);
            EMA2.Start(arg.Start, Window);
            EMA3.Start(arg.Start, Window);

            for (int i = Start; i < arg.End; i++)
            {
                double A = arg.Input[i, BaseSeries.SeriesOrder.Direct];

                EMA1.Add(i, A);
                EMA2.Add(i, EMA1.Average);
                EMA3.Add(i, EMA2.Average);
                // Relative one-step change of the triple average, e.g. Average 101 and Yesterday
                // 100 give 0.01; a zero Yesterday yields infinity or NaN from double division, not
                // an exception.
                arg.RArray[i, 0] = (EMA3.Average - EMA3.Yesterday) / EMA3.Yesterday;
            }
        }
    }

    /// <summary>
    /// Performance in Percent from start of displayed period. 
    /// </summary>
    [TimeSeries("Performance", "Perf", "Oscillator", AreaScale.Free)]
    public class Performance : Indicator
    {
        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
                    new TORLAFEN.Chart.Details.DataSeries(this, "Perf", System.Drawing.Color.Goldenrod)
                };
            }
        }

        /// <summary>
        /// Recalculate
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            // The base is always input index 0, not arg.Start, so every point is measured against
            // the first input value whatever range is recalculated.
            double FirstVal = arg.Input[0, BaseSeries.SeriesOrder.Direct];

            for (int i = arg.Start; i < arg.End; i++)
            {
                if (FirstVal == 0)
                {
                    arg.RArray[i, 0] = 0;
                }
                else
                {
                    // Percent change from the first value, e.g. first 50 and current 55 give 10.
                    arg.RArray[i, 0] = 100.0 * (arg.Input[i, BaseSeries.SeriesOrder.Direct] - FirstVal) / FirstVal;
                }
            }
        }
    }

    /// <summary>
    /// Momentum
    /// </summary>
    [TimeSeries("Momentum", "Momentum", "Oscillator", AreaScale.Percent)]
    public class Momentum : PeriodicIndicator
    {
        public Momentum()
        {
            Window = 12;
        }

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
                    new TORLAFEN.Chart.Details.DataSeries(this, "Momentum", new ChartStyle(TORLAFEN.Chart.Details.SeriesChartType.Line, System.Drawing.Color.YellowGreen))
                };
            }
        }

        /// <summary>
        /// Recalculate
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = arg.Start; i < arg.End; i++)
            {
                double curPrice = arg.Input[i, BaseSeries.SeriesOrder.Direct];
                // The look-back index is clamped at 0, so with Window 12 the point at i = 5 is
                // compared with index 0.
                double prePrice = arg.Input[Math.Max(0, i - Window), BaseSeries.SeriesOrder.Direct];
                double value = double.NaN;
                // Ratio in percent, e.g. 110 against 100 gives 110; a zero earlier price leaves
                // NaN.
                if (prePrice != 0) value = 100.0 * curPrice / prePrice;
                arg.RArray[i, 0] = value;
            }
        }
    }

    /// <summary>
    /// Standard Deviation
    /// </summary>
    [TimeSeries("Standard Deviation", "StdDev", "Volatility", AreaScale.Free)]
    public class StandardDeviation : PeriodicIndicator
    {
        public StandardDeviation()
        {
            Window = 14;
        }

        StdDevSummator _Summator = new StdDevSummator();

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
                    new TORLAFEN.Chart.Details.DataSeries(this, "StdDev", System.Drawing.Color.DarkOrange)
                };
            }
        }

        /// <summary>
        /// Recalculate
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            // The summator's Start picks the first index to process and resets its running state
            // for this pass.
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                double curPrice = arg.Input[i, BaseSeries.SeriesOrder.Direct];
                _Summator.Add(i, curPrice);
                arg.RArray[i, 0] = _Summator.StdDev;
            }
        }
    }

    /// <summary>
    /// Base for the negative and positive volume indices
    /// </summary>
    public abstract class VolumeIndex : Indicator
    {
        /// <summary>
        /// Seed for the first output point; the chain builds on it.
        /// </summary>
        double _StartValue = 100;
        /// <summary>
        /// Start Value
        /// </summary>
        [Browsable(true)]
        [XmlSerializable]
        [Category("Data")]
        [Description("Start Value, is initial value for Negative Volume index")]
        public double StartValue
        {
            get { return _StartValue; }
            set
            {
                // Notifies only on an actual change, so assigning the same value triggers no
                // recalculation.
                if (_StartValue != value)
                {
                    _StartValue = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        /// <summary>
        /// Selects which close movement counts: a falling close when true, a rising close when
        /// false.
        /// </summary>
        protected abstract bool isNegative { get; }

        /// <summary>
        /// Recalculate
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = arg.Start; i < arg.End; i++)
            {
                if (i == 0)
                {
                    // Index 0 has no predecessor, so it is seeded with StartValue instead.
                    arg.RArray[0, 0] = StartValue;
                }
                else
                {
                    // Each point starts from the previous output, so RArray[i - 1] must already be
                    // filled; a range starting after 0 relies on earlier results.
                    double value = arg.RArray[i - 1, 0], 
                        curClose = arg.Stock[i, 4], preClose = arg.Stock[i - 1, 4], 
                        curVol = arg.Stock[i, 3], preVol = arg.Stock[i - 1, 3];
                    // && binds tighter than ||, so the sum applies when the close fell for the
                    // negative index or rose for the positive one; a zero previous volume leaves
                    // the value unchanged.
                    if (preVol != 0)
                        if (curClose < preClose && isNegative || curClose > preClose && !isNegative)
                            value += (curVol - preVol) / preVol;
                    // Example: value 100, preVol 1000, curVol 1200 and a qualifying close move
                    // give 100.2; otherwise 100 is carried forward.
                    arg.RArray[i, 0] = value;
                }
            }
        }
    }

    /// <summary>
    /// Negative Volume Index
    /// </summary>
    [TimeSeries("Negative Volume Index", "NVI", "Volumes", AreaScale.Percent, SourceScale = AreaScale.Stock)]
    public class NegativeVolumeIndex : VolumeIndex
    {
        /// <summary>
        /// The negative index adds volume change only on days the close fell.
        /// </summary>
        protected override bool isNegative { get { return true; } }

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
                    new TORLAFEN.Chart.Details.DataSeries(this, "NVI", System.Drawing.Color.DarkOrange)
                };
            }
        }
    }

    /// <summary>
    /// Positive Volume Index
    /// </summary>
    [TimeSeries("Positive Volume Index", "PVI", "Volumes", AreaScale.Percent, SourceScale = AreaScale.Stock)]
    public class PositiveVolumeIndex : VolumeIndex
    {
        /// <summary>
        /// The positive index adds volume change only on days the close rose.
        /// </summary>
        protected override bool isNegative { get { return false; } }

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
                    new TORLAFEN.Chart.Details.DataSeries(this, "PVI", System.Drawing.Color.DarkOrange)
                };
            }
        }
    }

    /// <summary>
    /// Envelopes
    /// </summary>
    [TimeSeries("Envelopes", "Envelopes", "Channels", AreaScale.Any)]
    public class Envelopes : PeriodicIndicator
    {
        public Envelopes()
        {
            Window = 20;
        }

        Summator _Summator = new Summator();
        /// <summary>
        /// Stored in percent units, so the default 0.1 shifts the bands by 0.1 percent.
        /// </summary>
        double _Percent = 0.1;

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                // One range series whose two values come from output columns 0 and 1.
                return Tools.ToArray<TORLAFEN.Chart.Details.RangeSeries>(
                    new TORLAFEN.Chart.Details.RangeSeries(this, "Top,Bottom", new ChartStyle(SeriesChartType.Range, System.Drawing.Color.LightCoral)));
            }
        }

        [XmlSerializable]
        [Category("Data")]
        [DisplayName("Shift, %")]
        [Browsable(true)]
        public double Percent
        {
            get { return _Percent; }
            set
            {
                _Percent = value;
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                OnChanged(DataChangedMode.Insert);
            }
        }

        /// <summary>
        /// Recalculate
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                _Summator.Add(i, arg.Input[i, BaseSeries.SeriesOrder.Direct]);
                double value = _Summator.Average;
                // Column 0 is the upper band and column 1 the lower, e.g. average 200 with Percent
                // 0.1 gives 200.2 and 199.8.
                arg.RArray[i, 0] = value * (1 + Percent / 100);
                arg.RArray[i, 1] = value * (1 - Percent / 100);
            }
        }
    }
}
