using System.ComponentModel;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>Indicator &quot;Williams (Wiseman) exponent&quot;</summary>
	/// <remarks>
	/// Attribute [XmlSerializableAttribute] is explicitly specified for all the properties used
	/// when serializing
	/// </remarks>
	[TimeSeries("Williams Wiseman Indicators", "WWI", "3rd party", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class Profitunity : AccelerationDecelerationOscillator
	{
		private StoredColor _SquadColor = System.Drawing.Color.Blue;

		/// <summary>Provides default for subseries </summary>
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				var ds = new DataSeries(this, "WWI", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red));
				return new[] { ds };
			}
		}

		/// <summary>Gets an indicator that must be recalculated whole every time a new value appears at the input</summary>
		/// <value><see langword="true"/></value>
		[Browsable(false)]
		protected internal override bool RedrawAll
		{
			get { return true; }
		}

		/// <summary>Gets or sets the Color of the lines, when reducing force MFI movements</summary>
		/// <value> color lines </value>
		/// <remarks>With the reduction of strength,the values of MFI, marked in the color of set </remarks>
		[Category("Appearance")]
		[Description("Squad Color")]
		[XmlSerializable]
		public StoredColor SquadColor
		{
			get { return _SquadColor; }
			set
			{
				if (_SquadColor != value)
				{
					_SquadColor = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>The calculation formula of MFI for the candle</summary>
		/// <param name="inputArray">The analyzed price arra</param>
		/// <param name="Index">The index of candle</param>
		/// <returns><see cref="double"/></returns>
		/// <remarks> "Market Facilitation Index" is defined as "Bars range in points/Volume" </remarks>
		public static double MFI(StockArray inputArray, int Index)
		{
			var value = inputArray[Index, StockArray.VolumeIndex];
			// Zero volume yields 0 instead of a division by zero. For example, high 12, low 10 and
			// volume 4 give 0.5.
			return value != 0 ? (inputArray[Index, StockArray.HighIndex] - inputArray[Index, StockArray.LowIndex]) / value : 0;
		}


		internal override void PostCalculate(RecalculateArg arg, int curr)
		{
			// The first bar has no predecessor to compare with, so it is left uncoloured.
			if (curr > 0)
			{
				var stock = arg.Stock;
				// The base colour comes from the indicator: UpColor when the value rises,
				// otherwise Color.
				stock.SetColor(curr, arg.RArray[curr, 0] > arg.RArray[curr - 1, 0] ? UpColor : Color);
				var currVolume = stock[curr, StockArray.VolumeIndex];
				// A bar that rises in volume while its MFI falls overrides the base colour with
				// SquadColor. This only applies when the current volume is positive.
				if (currVolume > 0)
				{
					var preVolume = stock[curr - 1, StockArray.VolumeIndex];
					var prevMFI = MFI(arg.Stock, curr - 1);
					var currMFI = MFI(arg.Stock, curr);
					if (preVolume < currVolume && prevMFI > currMFI) stock.SetColor(curr, SquadColor);
				}
			}
		}
	}
}
