namespace TORLAFEN.Data {

	/// <summary>
	/// Where a GTX peg applies; None (0) is no peg.
	/// </summary>
	public enum PegScope {
		None			= 0,
		Exchange		= 1,
	}

}
