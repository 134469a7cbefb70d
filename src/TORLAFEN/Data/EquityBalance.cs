using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// An equity account's securities (the options' market values by kind, the other securities'),
	/// requirements and buying power, carried with its balance.
	/// </summary>
	public class EquityBalance {
		[Tag(1)]
		public double LongCallOptionsValue;
		[Tag(2)]
		public double LongPutOptionsValue;
		[Tag(3)]
		public double ShortCallOptionsValue;
		[Tag(4)]
		public double ShortPutOptionsValue;
		[Tag(5)]
		public double OtherSecurityBalance;
		[Tag(6)]
		public double MoneyMarketBalance;
		[Tag(7)]
		public double PendingPurchases;
		[Tag(8)]
		public double OptionsRequirements;
		[Tag(9)]
		public double CashAvailable;
		[Tag(10)]
		public double BuyingPower;
		[Tag(11)]
		public double MarginAvailable;
		[Tag(12)]
		public double MarginEquityPercentage;
	}
}
