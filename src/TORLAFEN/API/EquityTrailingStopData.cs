using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>Extended data of an equity trailing stop: an amount (or a percent) off the trigger price.</summary>
	public class EquityTrailingStopData : Data.ExtendedData
	{
		public double Amount { get; set; }
		public bool IsPercentAmount { get; set; }
		public Data.TriggerType TriggerType { get; set; }
	}
}
