namespace TORLAFEN.Data {

	/// <summary>
	/// Time in force and handling of an order (OrderVersion.Flags); None (0) is a day order with no
	/// special handling.
	/// </summary>
	public enum OrderFlags {
		None			= 0,
		GTC				= 1,
		GTD				= 2,
		IOC				= 3,
		FOK				= 4,
		AllOrNone		= 5,
	}

}
