namespace TORLAFEN.Data {

	/// <summary>
	/// Groups of subscription types a price restraint applies to; bit flags, so one restraint can cover several.
	/// </summary>
	[System.Flags]
	public enum GroupType {
		None			= 0,
		Ticks			= 1,
		TickBased		= 2,
		IntraDay		= 4,
		DayBased		= 8,
		Aggregated		= 16,
	}

}
