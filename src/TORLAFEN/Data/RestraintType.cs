/*
 * Restraint kinds Days, Amount and BackprocessItems; the default zero value is Days.
 */
namespace TORLAFEN.Data {

	public enum RestraintType {
		Days,
		Amount,
		BackprocessItems
	}

}
