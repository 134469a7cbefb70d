/*
 * User configuration detail categories, hidden from editor completion, each pinned to an explicit
 * code from General at zero to DataFeedEntitlements at twelve.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum UserConfigDetailType {
		General						= 0,
		Commissions					= 1,
		Fees						= 2,
		Channels					= 3,
		Software					= 4,
		Relation					= 5,
		ExtendedParameter			= 6,
		Property					= 7,
		ContractGroup				= 8,
		ContactInformation			= 9,
		PitGroup					= 10,
		Exchange					= 11,
		DataFeedEntitlements		= 12,
	}

}
