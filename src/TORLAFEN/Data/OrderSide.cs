namespace TORLAFEN.Data {

	/// <summary>
	/// Side of an order or of a strategy leg; Undefined (0) is a side not given.
	/// </summary>
	public enum OrderSide {
		Undefined		= 0,
		Buy				= 1,
		Sell			= 2,
		Short			= 3,
		Cover			= 4,
		SellShort		= 5,
		BuyToCover		= 6,
		OpenClose		= 7,
		IPO				= 8,
		Swap			= 9,
		Unknown			= Undefined,
	}

}
