namespace TORLAFEN.Data {

	/// <summary>
	/// Whether an account may post-allocate fills; None (0) is no permission.
	/// </summary>
	public enum PostAllocationPermission {
		None			= 0,
		Disabled		= 1,
		FULL			= 2,
	}

}
