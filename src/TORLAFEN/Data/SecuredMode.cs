namespace TORLAFEN.Data {

	/// <summary>
	/// Funds mode an omnibus is chosen for (Account.GetOmnibus); None (0) is neither mode.
	/// </summary>
	public enum SecuredMode {
		None			= 0,
		Secured			= 1,
		Segregated		= 2,
	}

}
