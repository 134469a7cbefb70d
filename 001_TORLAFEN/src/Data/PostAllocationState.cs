namespace TORLAFEN.Data {

	/// <summary>
	/// None is 0, so a default value means no post-allocation has taken place.
	/// </summary>
	public enum PostAllocationState {
		None,
		Incomplete,
		Complete
	}

}
