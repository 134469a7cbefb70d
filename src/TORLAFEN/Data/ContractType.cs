/*
 * Four contract types; E, Eth, Regular and None all equal Electronic, zero.
 */
namespace TORLAFEN.Data {
	public enum ContractType {
		Electronic,
		Pit,
		Routed,
		SideBySide,
		E = Electronic,
		Eth = Electronic,
		Regular = Electronic,
		None = Electronic,
		Rth = Pit,
		SBS = SideBySide,
	}
}
