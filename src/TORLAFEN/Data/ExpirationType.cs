namespace TORLAFEN.Data {

	/// <summary>
	/// Expiration cycle of an equity option; the weekly values are consecutive (Contract counts weeks from WEEKLY_1).
	/// </summary>
	public enum ExpirationType {
		UNDEFINED		= 0,
		QUARTERLY		= 1,
		WEEKLY_1		= 2,
		WEEKLY_2		= 3,
		WEEKLY_3		= 4,
		WEEKLY_4		= 5,
		WEEKLY_5		= 6,
	}

}
