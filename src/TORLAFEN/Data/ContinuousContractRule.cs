/*
 * Serializable rule record whose tagged fields hold the user, splicing type, price adjustment and
 * rule text.
 */
using TORLAFEN.Data;
using TORLAFEN.Utils;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class ContinuousContractRule : IDEntity {
		[Tag(2)]
		public int UserID;

		[Tag(3)]
		public SplicingRuleType Splicing;

		[Tag(4)]
		public SplicingRulePriceAdjustment Adjustment;

		[Tag(5)]
		public string Rule;
	}
}
