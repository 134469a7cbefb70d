namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Variant of a strategy within its compound type. Default is None: a compound type with a
	/// single variant offers no choice of type.
	/// </summary>
	public enum StrategyType
	{
		None,
		Call,
		Put,
		Bull,
		Bear,
		Other,
		Default = None,
	}
}
