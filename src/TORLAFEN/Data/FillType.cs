/*
 * Obsolete SpreadMain and SpreadPair equal SameSide (1) and Opposite (2), adding no values.
 */
namespace TORLAFEN.Data {

	public enum FillType {
		General			= 0,
		SameSide		= 1,
		Opposite		= 2,
		[System.Obsolete]
		SpreadMain		= 1,
		[System.Obsolete]
		SpreadPair		= 2
	}

}
