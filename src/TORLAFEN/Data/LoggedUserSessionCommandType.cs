/*
 * Commands for a logged-in user session; Disconnect, value zero, is the only one.
 */
namespace TORLAFEN.Data {

	public enum LoggedUserSessionCommandType {
		Disconnect
	}

}
