namespace TORLAFEN.Strategies
{
	public enum LegValidationResult
	{
		Valid,
		/// <summary>
		/// The leg cannot stand in its slot at all (wrong leg count, or a leg where NoLeg is).
		/// </summary>
		Invalid,
		InvalidContract,
		InvalidQty,
		InvalidSide,
		/// <summary>
		/// A leg the strategy needs was not given.
		/// </summary>
		Missed,
		/// <summary>
		/// The leg's contract breaks the strategy's rules.
		/// </summary>
		LegFailsRules = InvalidContract,
	}
}
