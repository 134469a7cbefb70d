// Stand-in for the trading server's continuous contract rules (the real one can't be had here):
// each user's own rules by base contract; removing one gives the base contract's default back.
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	static class ContinuousRules
	{
		internal static readonly object Sync = new object();
		/// <summary>The users' rules, by user and base contract (the rule's ID).</summary>
		internal static readonly Dictionary<(int user, int baseContract), Wire.ContinuousContractRule> Rules = new Dictionary<(int, int), Wire.ContinuousContractRule>();

		internal static List<Wire.ContinuousContractRule> Of(int userID)
		{
			lock (Sync)
				return Rules.Where(p => p.Key.user == userID).Select(p => p.Value).ToList();
		}
	}

	partial class Session
	{
		/// <summary>A user's rule is kept (or dropped when it has no splicing text) and the user's sessions are told.</summary>
		partial void HandleContractChange(ContractRequest request)
		{
			UpdateContinuousContractRuleRequest change = request.ContinuousContractRuleRequest;
			if (change.Rule == null)
				return;
			Wire.ContinuousContractRule rule = change.Rule;
			rule.UserID = User.ID;
			lock (ContinuousRules.Sync)
			{
				if (rule.Rule == null)
					ContinuousRules.Rules.Remove((User.ID, rule.ID));
				else
					ContinuousRules.Rules[(User.ID, rule.ID)] = rule;
			}
			var response = new ClientResponse { UpdateContinuousContractRule = new UpdateContinuousContractRuleResponse { RequestID = change.RequestID, Rule = rule } };
			lock (Presence.Sync)
				foreach (Session session in Presence.SessionsOf(User.ID))
					Presence.Deliver(session, response);
		}
	}
}
