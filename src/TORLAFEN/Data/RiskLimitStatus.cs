using System.ComponentModel;

namespace TORLAFEN.Data {
	/// <summary>
	/// Only Active limits count.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RiskLimitStatus {
		Active,
		Inactive
	}
}
