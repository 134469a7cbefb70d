/*
 * Splicing rule kinds; the default zero value is SpotMonth, then Schedule and Volume.
 */
namespace TORLAFEN.Data {
	public enum SplicingRuleType {
		SpotMonth,
		Schedule,
		Volume
	}
}
