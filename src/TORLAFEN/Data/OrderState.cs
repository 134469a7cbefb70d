namespace TORLAFEN.Data {

	/// <summary>
	/// State of an order; the states before Filled are the ones an order passes while it works.
	/// </summary>
	public enum OrderState {
		Initiated			= 0,
		New					= 1,
		Opening				= 2,
		Sent				= 3,
		Pending				= 4,
		Inactive			= 5,
		Held				= 6,
		Active				= 7,
		Working				= 8,
		PartiallyFilled		= 9,
		PendingSubmit		= 10,
		PendingModify		= 11,
		DelPending			= 12,
		WaitingForOCOMirror	= 13,
		City				= 14,
		Filled				= 15,
		Completed			= 16,
		Cancelled			= 17,
		CanceledFilled		= 18,
		Rejected			= 19,
		CityReject			= 20,
		Failed				= 21,
		Executed			= 22,
		Stopped				= 23,
		Pulled				= 24,
		Off					= 25,
		NotFound			= 26,
	}

}
