/*
 * Lookup match modes; Expiration is ExactMatch + 1, so it is 5, a new value.
 */
namespace TORLAFEN.Data {

	public enum SymbolLookupMode {
		AnyInclusion,
		SymbolStartsWith,
		DescriptionStartsWith,
		AnyStartsWith,
		ExactMatch,
		AllResults = AnyInclusion,
		Symbol = SymbolStartsWith,
		Expiration = ExactMatch + 1
	}

}
