/*
 * Sets an execution interface apart from a data-feed interface; Execution is zero.
 */
namespace TORLAFEN.Data {

	public enum ExchangeInterfaceType {
		Execution,
		DataFeed
	}

}
