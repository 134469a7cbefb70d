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
		// Other spellings of the flags above.
		Day				= None,
		Normal			= None,
		Null			= None,
		GTT				= GTD,
		GoodTillDate	= GTD,
		GoodUntil		= GTD,
		// Further handling flags.
		Volume			= 6,
		Iceberg			= 7,
		ManualIceberg	= 8,
		Solicited		= 9,
		Allow			= 10,
		CloseOnly		= 11,
		FinalFixCancelWO= 12,
		InformativeOnly	= 13,
		Forex			= 14,
	}

}
