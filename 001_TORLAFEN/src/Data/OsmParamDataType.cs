namespace TORLAFEN.Data {

	/// <summary>
	/// Numbered explicitly, so values stay stable if the members are reordered.
	/// </summary>
	public enum OsmParamDataType {
		Integer = 0,
		Long = 1,
		Double = 2,
		Bool = 3,
		String = 4,
		DateTime = 5,
		Enum = 6,
	}

}
