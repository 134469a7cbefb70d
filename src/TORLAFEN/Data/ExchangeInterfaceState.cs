/*
 * An exchange interface's state; the default zero value is Unknown, not Up.
 */
namespace TORLAFEN.Data {

	public enum ExchangeInterfaceState {
		Unknown,
		Up,
		Down
	}

}
