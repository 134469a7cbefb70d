namespace TORLAFEN.Data {

	/// <summary>
	/// None is 0, so a default value means no post-allocation has taken place. NotRequired is the
	/// state of an order no instructions have come for.
	/// </summary>
	public enum PostAllocationState {
		None,
		Incomplete,
		Complete,
		NotRequired
	}

}
