/*
 * Option filter; None, NotSpecified and NoOption all equal All, zero; PutOnly and CallOnly alias
 * Put and Call.
 */
namespace TORLAFEN.Data {

	public enum SymbolLookupCriteriaOptionType {
		All,
		Put,
		Call,
		None = All,
		NotSpecified = All,
		NoOption = All,
		PutOnly = Put,
		CallOnly = Call
	}

}
