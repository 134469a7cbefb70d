/*
 * Explicit codes 0 to 7... no: explicit codes 0 to 6 fix each parameter data type's numeric value.
 */
namespace TORLAFEN.Data {

	public enum OsmParamDataType {
		Int = 0,
		Long = 1,
		Double = 2,
		Bool = 3,
		ID = 4,
		DateTime = 5,
		Selection = 6,
	}

}
