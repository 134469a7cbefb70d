/*
 * Base class for indicators driven by a Window size. Its default Recalculate slides a window over
 * the input and passes each window to CalculateWindow, writing the result to subseries 0 for the
 * bars from arg.Start on.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TORLAFEN.Chart;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart
{
	public abstract class PeriodicIndicator : Indicator
	{
		/// <summary>
		/// Default window size for subclasses that do not set their own.
		/// </summary>
		private int m_Window = 35;

		protected PeriodicIndicator()
		{
		}

		[XmlSerializable]
		[Category("Periods"), Description("Processing window size or period of indicator")]
		public virtual int Window
		{
			get { return m_Window; }
			set
			{
				// Zero or negative sizes are ignored, and so is an unchanged value.
				if (Window != value && value > 0)
				{
					m_Window = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		public override void Recalculate(RecalculateArg arg)
		{
			base.Recalculate(arg);
			double[] data = new double[Window];
			// The loop starts up to Window bars before arg.Start so the buffer is warm when output
			// begins. Only bars at arg.Start or later are written.
			int iStart = Math.Max(0, arg.Start - Window);
			for (int i = iStart; i < arg.End; i++)
			{
				int j = i - iStart;
				// Once the buffer is full, the older values move up one slot and the newest goes
				// to data[0]. For example, with Window 3, the buffer [x2, x1, x0] becomes [x3, x2,
				// x1].
				if (j >= Window)
				{
					for (int k = Window - 1; k > 0; k--) data[k] = data[k - 1];
					j = Window - 1;
				}
				data[Window - j - 1] = arg.Input[i, SeriesOrder.Direct];
				if (arg.Start <= i)
				{
					double value = double.NaN;
					// Before the buffer fills, the j + 1 values read so far are copied
					// newest-first into a shorter array, so CalculateWindow always sees the newest
					// value at index 0.
					if (j < Window - 1)
					{
						double[] half = new double[j + 1];
						for (int k = 0; k <= j; k++) half[j - k] = data[Window - k - 1];
						value = CalculateWindow(half, j + 1);
					}
					else value = CalculateWindow(data, j + 1);
					arg.RArray[i, 0] = value;
				}
			}
		}

		/// <summary>
		/// The default result is NaN.
		/// </summary>
		protected virtual double CalculateWindow(double[] data, int Window)
		{
			return double.NaN;
		}
	}
}
