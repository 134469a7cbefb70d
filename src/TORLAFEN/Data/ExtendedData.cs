namespace TORLAFEN.Data {
	/// <summary>
	/// Base of typed extended data of an order (GtxOrderExtData); subclasses tag from 10.
	/// </summary>
	public abstract class ExtendedData {
	}
}
