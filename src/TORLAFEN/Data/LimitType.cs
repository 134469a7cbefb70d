namespace TORLAFEN.Data {

	/// <summary>
	/// Kind of a risk limit.
	/// </summary>
	public enum LimitType {
		MaxOrderQty		= 0,
		MaxLongPos		= 1,
		MaxShortPos		= 2,
		MarginLevels	= 3,
	}

}
