/*
 * Wraps a precalculated statistics record from the performance-analysis service as a read-only
 * model for display. Nearly every property returns the record's value unchanged. MaxDrawdownDate
 * is converted to local time, and CurrencyID and Currency are read from the record's initial
 * liquidity info. Instances order by currency id, so sorting a list of them groups the entries by
 * currency.
 */
using System;

namespace TORLAFEN.API.UI.Classes.PerformanceAnalyze
{
	internal class Statistics: IComparable<Statistics>
	{
		/// <summary>
		/// Values are not copied at construction: every getter reads this record on each call.
		/// </summary>
		private readonly UI.PerformanceAnalyzeService.PrecalculatedStatistics statistics;
		public Statistics( UI.PerformanceAnalyzeService.PrecalculatedStatistics statistics )
		{
			this.statistics = statistics;
		}

		public double AdjustedGrossLoss
		{
			get { return statistics.AdjustedGrossLoss; }
		}

		public double AdjustedGrossProfit
		{
			get { return statistics.AdjustedGrossProfit; }
		}

		public double AdjustedNetProfit
		{
			get { return statistics.AdjustedNetProfit; }
		}

		public double AnnualReturnRate
		{
			get { return statistics.AnnualReturnRate; }
		}

		public double AnnualReturnRateCapitalization
		{
			get { return statistics.AnnualReturnRateCapitalization; }
		}

		public double AvgLosingTrade
		{
			get { return statistics.AvgLosingTrade; }
		}

		public double AvgTradeNetProfit
		{
			get { return statistics.AvgTradeNetProfit; }
		}

		public double AvgWinningTrade
		{
			get { return statistics.AvgWinningTrade; }
		}

		public DateTime EndDate
		{
			get { return statistics.EndDate; }
		}

		public DateTime FromDate
		{
			get { return statistics.FromDate; }
		}

		public double GrossLoss
		{
			get { return statistics.GrossLoss; }
		}

		public double GrossProfit
		{
			get { return statistics.GrossProfit; }
		}

		public UI.PerformanceAnalyzeService.InitialLiq InitialLiqInfo
		{
			get { return statistics.InitialLiqInfo; }
		}

		public double InitialNetLiq
		{
			get { return statistics.InitialNetLiq; }
		}

		public double LargestLosingSequence
		{
			get { return statistics.LargestLosingSequence; }
		}

		public double LargestLosingTrade
		{
			get { return statistics.LargestLosingTrade; }
		}

		public double LargestWinningSequence
		{
			get { return statistics.LargestWinningSequence; }
		}

		public double LargestWinningTrade
		{
			get { return statistics.LargestWinningTrade; }
		}

		public int LosingTrades
		{
			get { return statistics.LosingTrades; }
		}

		public int MaxConsecutiveLosingTrade
		{
			get { return statistics.MaxConsecutiveLosingTrade; }
		}

		public int MaxConsecutiveWinningTrade
		{
			get { return statistics.MaxConsecutiveWinningTrade; }
		}

		public int MaxContractsHeld
		{
			get { return statistics.MaxContractsHeld; }
		}

		public DateTime MaxDrawdownDate
		{
			// Only this date is converted to local time. FromDate and EndDate pass through exactly
			// as the record holds them.
			get { return statistics.MaxDrawdownDate.ToLocalTime(); }
		}

		public double MaxDrawdownPercent
		{
			get { return statistics.MaxDrawdownPercent; }
		}

		public double MaxDrawdownValue
		{
			get { return statistics.MaxDrawdownValue; }
		}

		public double MaxNetLiq
		{
			get { return statistics.MaxNetLiq; }
		}

		public double NetLiq
		{
			get { return statistics.NetLiq; }
		}

		public double ProfitFactor
		{
			get { return statistics.ProfitFactor; }
		}

		public double ReturnOnInitialCapital
		{
			get { return statistics.ReturnOnInitialCapital; }
		}

		public double TotalCommission
		{
			get { return statistics.TotalCommission; }
		}

		public double TotalNetProfit
		{
			get { return statistics.TotalNetProfit; }
		}

		public int TradesCount
		{
			get { return statistics.TradesCount; }
		}

		public long TradingPeriodTicks
		{
			get { return statistics.TradingPeriodTicks; }
		}

		public int WinningTrades
		{
			get { return statistics.WinningTrades; }
		}

		public int CurrencyID
		{
			// Both currency properties read through InitialLiqInfo with no null check, so the
			// record must carry that info. CompareTo depends on this too.
			get { return statistics.InitialLiqInfo.CurrencyID; }
		}

		public string Currency
		{
			get { return statistics.InitialLiqInfo.Currency; }
		}

		/// <summary>
		/// Compares currency ids only. Two statistics in the same currency compare equal whatever
		/// their figures. A null other throws, because its CurrencyID is read directly.
		/// </summary>
		public int CompareTo( Statistics other )
		{
			return this.CurrencyID.CompareTo( other.CurrencyID );
		}
	}
}
