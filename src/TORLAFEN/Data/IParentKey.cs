/*
 * Implementers expose a read-only ParentKey whose type is chosen through T.
 */
namespace TORLAFEN.Data {
	public interface IParentKey <T> {
		T ParentKey { get; }
	}
}
