using System;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Tests
{
	// A contract whose bars the chart tests make: it names itself and asks nobody for history;
	// alert formulas read its tick size and point value.
	internal class MadeContract : GeneralContractInfo
	{
		public override string Description => "Made bars";
		public override string Exchange => "TEST";
		public override DateTime ExpirationDate => DateTime.MaxValue;
		public override string Symbol => "MADE";
		public override string BaseSymbol => "MADE";
		public override double AskPrice => double.NaN;
		public override double BidPrice => double.NaN;
		public override double LastPrice => double.NaN;
		public override double PrevClose => double.NaN;
		protected override void RequestTicks(DateTime dtStart) { }
		public override void RequestHistory(DateTime dtStart, Timeframe Timeframe) { }
	}
}
