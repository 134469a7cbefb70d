using Data = TORLAFEN.Data;

namespace TORLAFEN.API.MarginCalculator
{
	/// <summary>An order the margin is to be worked out as if it were placed.</summary>
	public class HypoOrder
	{
		public Contract Contract { get; set; }
		public Data.OrderSide Side { get; set; }
		public int Qty { get; set; }
	}
}
