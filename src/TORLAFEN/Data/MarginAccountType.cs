namespace TORLAFEN.Data {

	/// <summary>
	/// Kind of margin account; None (0) is not given.
	/// </summary>
	public enum MarginAccountType {
		None			= 0,
	}

}
