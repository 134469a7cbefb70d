namespace TORLAFEN.API
{
	/// <summary>One leg of a compound contract: the contract and its signed quantity.</summary>
	public class Leg
	{
		internal Leg(Contract contract, int quantity)
		{
			Contract = contract;
			Quantity = quantity;
		}

		public Contract Contract { get; private set; }
		public int Quantity { get; private set; }
	}
}
