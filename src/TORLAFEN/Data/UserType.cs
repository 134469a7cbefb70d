/*
 * User roles numbered from Admin at zero to UserAdmin at five.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum UserType {
		Admin,
		Trader,
		Research,
		PitBroker,
		TraderManager,
		UserAdmin
	}

}
