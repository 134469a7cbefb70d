namespace TORLAFEN.Data {

	/// <summary>
	/// How the orders linked to an OSO's main order stand to each other: each on its own, or
	/// cancelling each other as OCO when one fills.
	/// </summary>
	public enum OSOGroupingMethod {
		NoGrouping,
		OCO,
		OSO
	}

}
