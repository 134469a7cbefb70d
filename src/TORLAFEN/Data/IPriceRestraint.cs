/*
 * A restraint on Protocol.PriceRequest items that can also convert itself to a PriceRestraintRec.
 */
namespace TORLAFEN.Data {
	public interface IPriceRestraint : IRestraint<Protocol.PriceRequest> {
        PriceRestraintRec ToRecord();
	}
}
