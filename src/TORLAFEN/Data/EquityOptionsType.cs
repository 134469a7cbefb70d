using System.ComponentModel;

namespace TORLAFEN.Data {
	/// <summary>
	/// None is 0, so a contract that is no equity option reads as None.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum EquityOptionsType {
		None
	}
}
