using System.ComponentModel;

namespace TORLAFEN.Data {
	/// <summary>
	/// Members are numbered by order, NonProfessional 0 and Professional 1, so reordering changes
	/// the values.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum DataFeedEntitlementType {
		NonProfessional,
		Professional
	}
}
