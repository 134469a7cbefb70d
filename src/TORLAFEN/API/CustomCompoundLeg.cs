using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A leg of a custom compound: so many of the contract bought or sold for each compound.</summary>
	public class CustomCompoundLeg
	{
		internal CustomCompoundLeg(Contract contract, OrderSide side, int quantity)
		{
			Contract = contract;
			Side = side;
			Quantity = quantity;
		}

		public Contract Contract { get; }
		public OrderSide Side { get; }
		public int Quantity { get; }
	}
}
