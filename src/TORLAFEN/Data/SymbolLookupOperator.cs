/*
 * Operator joining lookup criteria: And, the zero default, or Or.
 */
namespace TORLAFEN.Data {

	public enum SymbolLookupOperator {
		And,
		Or
	}

}
