/*
 * Computes the Acceleration/Deceleration oscillator on top of the inherited Awesome Oscillator.
 * For each bar, the MedianPrice value feeds slow and fast running averages; their difference, the
 * AO value, feeds a third average over FastPeriod bars, and the output is AO minus that average.
 * Each column is coloured UpColor when its value is at or above the previous one, and Color
 * otherwise.
 */
using System;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using System.Drawing;

namespace TORLAFEN.Chart.Indicators
{
        [TimeSeries("Acceleration/Deceleration Oscillator", "AC", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Stock)]
        public class AccelerationDecelerationOscillator : AwesomeOscillator
        {
            private Summator _SMAAO = new Summator();

            protected internal override DataSeries[] DefaultSubseries
            {
                get
                {
                    return new DataSeries[] { new DataSeries(this, "AC", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red)) };
                }
            }

            /// <summary>
            /// Per-bar hook, called after each bar's colour is set, from index 1 onward.
            /// </summary>
            internal virtual void PostCalculate(RecalculateArg arg, int Index) { }
            public override void Recalculate(RecalculateArg arg)
            {
                // The loop starts where the slow summator's Start says, while the fast and AO
                // summators are restarted at the same arg.Start.
                int Begin = _Slow.Start(arg.Start, SlowPeriod);
                _Fast.Start(arg.Start, FastPeriod);
                _SMAAO.Start(arg.Start, FastPeriod);
                for (int Index = Begin; Index < arg.End; Index++)
                {
                    double MidPrice = MedianPrice.Calculate(arg.Stock, Index);
                    _Slow.Add(Index, MidPrice);
                    _Fast.Add(Index, MidPrice);
                    double newAO = _Fast.Average - _Slow.Average;
                    _SMAAO.Add(Index, newAO);
                    double newValue = newAO - _SMAAO.Average;
                    arg.RArray[Index, 0] = newValue;

                    // The first bar has no predecessor, so it gets no colour and no PostCalculate
                    // call.
                    if (Index > 0)
                    {
                        double PreviousValue = arg.RArray[Index - 1, 0];
                        arg.RArray[0].PointStyles[Index, BaseSeries.SeriesOrder.Direct].Color = (((newValue > PreviousValue) || TORLAFEN.UI.Tools.EqualDouble(newValue, PreviousValue)) ? UpColor : Color);
                        PostCalculate(arg, Index);
                    }
                }
            }
        }

}
