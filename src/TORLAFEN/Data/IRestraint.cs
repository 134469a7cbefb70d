/*
 * A generic check: Validate returns whether an item of type T passes.
 */
namespace TORLAFEN.Data {
	public interface IRestraint <T> {
		bool Validate(T item);
	}
}
