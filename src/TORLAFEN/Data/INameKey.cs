/*
 * Implementers expose a read-only string Key through this single property.
 */
namespace TORLAFEN.Data {
	public interface INameKey {
		string Key { get; }
	}
}
