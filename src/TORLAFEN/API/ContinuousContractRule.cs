using TORLAFEN.ContinuousContracts;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// How a base contract's continuous contract is spliced from its months. The server's default
	/// rule comes with the base contract; a rule of the user's own (its ID is the base contract's)
	/// takes its place.
	/// </summary>
	public class ContinuousContractRule
	{
		internal ContinuousContractRule(Data.ContinuousContractRule item, BaseContract baseContract)
		{
			BaseContract = baseContract;
			Rule = SplicingRule.DeserializeOrDefault(item);
			Adjustment = item != null ? item.Adjustment : default(SplicingRulePriceAdjustment);
			IsUserDefined = item != null && item.UserID != 0;
		}

		public ContinuousContractRule(BaseContract baseContract, SplicingRule rule, SplicingRulePriceAdjustment adjustment)
		{
			BaseContract = baseContract;
			Rule = rule;
			Adjustment = adjustment;
			IsUserDefined = true;
		}

		public BaseContract BaseContract { get; }
		public SplicingRule Rule { get; }
		public SplicingRuleType Splicing { get { return Rule.Splicing; } }
		public SplicingRulePriceAdjustment Adjustment { get; }
		public bool IsUserDefined { get; }

		/// <summary>The rule as the server keeps it; without its splicing text it asks for the default back.</summary>
		internal Data.ContinuousContractRule ToData(bool remove)
		{
			return new Data.ContinuousContractRule
			{
				ID = BaseContract.ID, Splicing = Splicing, Adjustment = Adjustment, Rule = remove ? null : Rule.Serialize()
			};
		}
	}
}
