namespace TORLAFEN.Data {
	/// <summary>
	/// What the active limits leave allowed, as RiskLimits.GetLimitType classifies them.
	/// </summary>
	public enum RiskLimitsType {
		None,
		Locked,
		LiquidationOnly,
		Special
	}
}
