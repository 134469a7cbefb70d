using System;
using System.IO;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Expressions;
using TORLAFEN.Chart.Indicators;
using TORLAFEN.UI.Expressions;
using Xunit;

namespace TORLAFEN.Tests
{
	public class IndicatorTests
	{
		static readonly double[] Closes = { 10, 11, 12, 13, 14, 16 };

		// A chart whose master series holds daily bars of a made contract closing at Closes; each bar opens 1 below its
		// close and ranges 2 either side of it.
		static ChartProfile MadeBars()
		{
			var profile = new ChartProfile();
			var series = new HistoryTimeSeries();
			profile.Areas.CreateNew(AreaScale.Price).Add(series);
			series.ContractInfo = new MadeContract();
			var bars = new BarList();
			foreach (var close in Closes)
			{
				var bar = new Bar(new DateTime(2024, 3, 1).AddDays(bars.Count), close, 100);
				bar.Open = close - 1;
				bar.High = close + 2;
				bar.Low = close - 2;
				bars.Add(bar);
			}
			bool processed = false;
			series.HistoryChanged(bars, DataChangedMode.Insert, ref processed);
			return profile;
		}

		static double[] Computed(Indicator indicator, AreaScale scale)
		{
			var profile = MadeBars();
			profile.Areas.CreateNew(scale).Add(indicator);
			indicator.SourceSeriesRef = profile.MasterSeries.GetReference("Close");
			indicator.Refresh();
			var result = new double[indicator.MainSeries.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = indicator.MainSeries[i].Y;
			return result;
		}

		static void AssertValues(double[] expected, double[] actual)
		{
			Assert.Equal(expected.Length, actual.Length);
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], actual[i], 6);
		}

		[Fact]
		public void PriceOscillatorGivesFastOverSlowAverageInPercent()
		{
			double[] fast = { 10, 10.5, 11.5, 12.5, 13.5, 15 };
			double[] slow = { 10, 10.5, 11, 12, 13, 43 / 3.0 };
			var expected = new double[fast.Length];
			for (int i = 0; i < fast.Length; i++)
				expected[i] = 100 * (fast[i] - slow[i]) / slow[i];
			AssertValues(expected, Computed(new Oscilliator { FastWindow = 2, SlowWindow = 3 }, AreaScale.Free));
		}

		[Fact]
		public void MomentumComparesEachCloseWithTheOneAWindowBack()
		{
			AssertValues(new[] { 100, 110, 120, 1300 / 11.0, 1400 / 12.0, 1600 / 13.0 },
				Computed(new Momentum { Window = 2 }, AreaScale.Percent));
		}

		[Fact]
		public void MoneyFlowOfSteadilyRisingBarsIsAtItsTop()
		{
			// Every bar after the first carries only positive flow.
			AssertValues(new double[] { 0, 100, 100, 100, 100, 100 },
				Computed(new MoneyFlow { Window = 2 }, AreaScale.Free));
		}

		[Fact]
		public void EaseOfMovementDividesTheMidpointMoveByVolumePerRange()
		{
			// The midpoint is the close; volume 100 over a range of 4 gives a box ratio of 25.
			AssertValues(new[] { 0, 1 / 25.0, 1 / 25.0, 1 / 25.0, 1 / 25.0, 2 / 25.0 },
				Computed(new EaseOfMovement(), AreaScale.Free));
		}

		[Fact]
		public void ExpressionIsParsedAndEvaluatedOnTheSeries()
		{
			var profile = MadeBars();
			var expression = new DoubleExpression { Text = "Max(Close[1], Open) - (High + Low) / 2 + Close[2]" };
			// The formula is compiled against the library, which the compiler finds beside the tests.
			string directory = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetDirectoryName(typeof(ChartProfile).Assembly.Location);
			try
			{
				expression.Compile(new ChartCalculator(profile));
			}
			finally
			{
				Environment.CurrentDirectory = directory;
			}
			expression.Initialize(profile);
			// Last bar: max(14, 15) - (18 + 14) / 2 + 13
			Assert.Equal(12.0, expression.Evaluate());
		}
	}
}
