namespace TORLAFEN.Data {

	/// <summary>
	/// How a margin level of a risk limit is given.
	/// </summary>
	public enum MarginType {
		Percentage		= 0,
	}

}
