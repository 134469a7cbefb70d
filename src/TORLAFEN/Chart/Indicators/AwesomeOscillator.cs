/*
 * Plots the fast Summator average minus the slow Summator average of the median price as columns,
 * colouring each column by whether it rose from the previous one. The inherited Color serves as
 * the down colour and UpColor as the up colour. Both colours, like the two periods, raise an
 * Insert change, because the colours are assigned per point inside Recalculate.
 */
using System;



using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using System.Xml.Serialization;
using System.ComponentModel;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
    [TimeSeries("Awesome Oscillator", "AO", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class AwesomeOscillator : Indicator
    {
        StoredColor _UpColor = System.Drawing.Color.Green;
        int _SlowPeriod = 34;
        int _FastPeriod = 5;

        protected Summator _Slow = new Summator();
        protected Summator _Fast = new Summator();

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get {
                return new DataSeries[]
			{
				new DataSeries(this, "AO", new ChartStyle(SeriesChartType.Column,System.Drawing.Color.Red))
			};
            }
        }

        /// <summary>
        /// Reuses the inherited colour as the down colour. The setter raises a change even when the
        /// value is unchanged.
        /// </summary>
        [Category("Appearance"), Description("Down Color")]
        [DisplayName("Down Color")]
        public new StoredColor Color
        {
            get { return base.Color; }
            set { base.Color = value; OnChanged(DataChangedMode.Insert); }
        }
        [XmlSerializable]
        [Category("Appearance"), Description("Up Color")]
        [DisplayName("Up Color")]
        public StoredColor UpColor
        {
            get { return _UpColor; }
            set
            {
                if (_UpColor != value)
                {
                    _UpColor = value;
                    // Per-point colors are set during recalculation, so a recalculation is raised.
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }



        /// <summary>
        /// Any value different from the current one is accepted; no lower bound is checked.
        /// </summary>
        [XmlSerializable]
        [Category("Periods")]
        [DisplayName("Slow")]
        public int SlowPeriod
        {
            get { return _SlowPeriod; }
            set
            {
                if (_SlowPeriod != value)
                {
                    _SlowPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }
        [Category("Periods")]
        [DisplayName("Fast")]
        [XmlSerializable]
        public int FastPeriod
        {
            get { return _FastPeriod; }
            set
            {
                if (_FastPeriod != value)
                {
                    _FastPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        /// <summary>
        /// The larger of the two periods, so the minimum holds even if Fast is set above Slow.
        /// </summary>
        protected internal override int MinPointCount
        {
            get
            {
                return Math.Max(SlowPeriod, FastPeriod);
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Only the slow summator's returned start index drives the loop; the fast summator's
            // return value is discarded.
            int iStart = _Slow.Start(arg.Start, SlowPeriod);
            _Fast.Start(arg.Start, FastPeriod);

            int iEnd = arg.End;
            for (int i = iStart; i < iEnd; i++)
            {
                double value = MedianPrice.Calculate(arg.Stock, i);
                _Slow.Add(i, value);
                _Fast.Add(i, value);
                // For example, a fast average of 10.4 and a slow average of 10.1 give 0.3.
                double v = _Fast.Average - _Slow.Average;
                arg.RArray[i, 0] = v;
                // Bar 0 has no previous value, so its point colour is left unchanged.
                if (i > 0)
                {
                    double prev = arg.RArray[i - 1, 0];
                    // A value equal to the previous one within EqualDouble counts as rising. For
                    // example, 0.3 after 0.2 gets UpColor, while 0.1 after 0.2 gets Color.
                    arg.RArray[0].PointStyles[i, SeriesOrder.Direct].Color = (v > prev || TORLAFEN.UI.Tools.EqualDouble(v, prev)) ? (Color)UpColor : (Color)Color;
                }
            }
        }
    }
}
