// Stand-in for the trading server's continuous contract rules (the real one can't be had here):
// each user's own rules by base contract; removing one gives the base contract's default back.
// And for its custom compounds: a contract made on request from the legs a user put together
// (CreateContract), priced as the sum of its legs' prices by their signed quantities.
using System.Collections.Generic;
using System.Globalization;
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

	/// <summary>The custom compound contracts made so far, for every session; one lock for them (Find also gives a listed spread of the data file).</summary>
	static class CustomCompounds
	{
		static readonly object Sync = new object();
		static readonly Dictionary<int, Wire.Contract> Made = new Dictionary<int, Wire.Contract>();
		static int lastID;

		internal static Wire.Contract Find(int id)
		{
			lock (Sync)
			{
				Wire.Contract contract;
				return Made.TryGetValue(id, out contract) ? contract : ServerData.Current.Contracts.Find(c => c.ID == id && c.Compound != null);
			}
		}

		/// <summary>
		/// The compound contract of the legs (one made before with the same type and legs, else a new
		/// one), or null when they make none: fewer than two legs, a leg the server has not (or a
		/// compound), one with no quantity, a contract twice, or legs in more than one currency.
		/// </summary>
		internal static Wire.Contract Create(Wire.Compound compound)
		{
			List<Wire.Contract> legs = (compound.Legs ?? new List<Wire.CompoundLeg>()).Select(l => ServerData.Current.FindContract(l.ContractID)).ToList();
			if (compound.CompoundType == Wire.CompoundType.None || legs.Count < 2 || legs.Contains(null) || legs.Any(c => c.Compound != null) || compound.Legs.Any(l => l.Quantity == 0)
				|| legs.Select(c => c.ID).Distinct().Count() < legs.Count || legs.Select(c => c.CurrencyID).Distinct().Count() > 1)
				return null;
			lock (Sync)
			{
				Wire.Contract made = Made.Values.FirstOrDefault(c => c.Compound.CompoundType == compound.CompoundType
					&& c.Compound.Legs.Select(l => new { l.ContractID, l.Quantity }).SequenceEqual(compound.Legs.Select(l => new { l.ContractID, l.Quantity })));
				if (made != null)
					return made;
				Wire.Contract first = legs[0], nearest = legs.OrderBy(c => c.ExpirationDate).First();
				// It stands under the compound base contract listed for its first leg's (as ESZ5-ESH6 under ES-CS), else under the leg's own.
				int baseID = ServerData.Current.BaseContracts.Where(b => b.ContractKind >= Wire.ContractKind.GenericCompound && b.Symbol.StartsWith(first.BaseSymbol + "-")).Select(b => b.ID).DefaultIfEmpty(first.BaseContractID).First();
				made = new Wire.Contract
				{
					ID = lastID = System.Math.Max(lastID, ServerData.Current.Contracts.Max(c => c.ID)) + 1,
					BaseSymbol = first.BaseSymbol, BaseContractID = baseID, CurrencyID = first.CurrencyID, CurrencyName = first.CurrencyName,
					TickSize = first.TickSize, ContractSize = first.ContractSize, ContractKind = Wire.ContractKind.CustomCompound, IsValid = true,
					ExpirationDate = nearest.ExpirationDate, ExpirationMonth = nearest.ExpirationMonth,
					Compound = new Wire.Compound
					{
						CompoundType = compound.CompoundType, BaseContractID = first.BaseContractID,
						Legs = compound.Legs.Select((l, i) => new Wire.CompoundLeg { ContractID = l.ContractID, Quantity = l.Quantity, ContractSymbol = legs[i].Symbol }).ToList(),
					},
				};
				made.Compound.ID = made.ID;
				made.Symbol = made.CQGSymbol = made.Compound.CQGSymbol = made.Compound.ComposeContractName(first.BaseSymbol, made.ExpirationDate,
					legs.Select((c, i) => new Wire.Compound.CommonLegDeclaration
					{
						Quantity = compound.Legs[i].Quantity, ExpirationDate = c.ExpirationDate, MonthYear = c.MonthYear,
						IsOption = c.ContractKind == Wire.ContractKind.Option || c.ContractKind == Wire.ContractKind.EquityOption || c.ContractKind == Wire.ContractKind.FuturesOption,
						IsFuture = c.ContractKind == Wire.ContractKind.Future, IsEquity = c.ContractKind == Wire.ContractKind.Equity,
						IsForex = c.ContractKind == Wire.ContractKind.Forex,
						Suffix = c.ParentID != 0 ? (c.Put ? "P" : "C") + c.Strike.ToString(CultureInfo.InvariantCulture) : string.Empty,
					}).ToList());
				Made[made.ID] = made;
				return made;
			}
		}

		/// <summary>The compound's price at a step: its legs' prices by their signed quantities.</summary>
		internal static double PriceAt(Wire.Contract compound, long step)
		{
			return System.Math.Round(compound.Compound.Legs.Sum(l => l.Quantity * Market.PriceAt(l.ContractID, step)), 8);
		}

		internal static double StartPrice(Wire.Contract compound)
		{
			return compound.Compound.Legs.Sum(l => l.Quantity * ServerData.Current.StartPrice(l.ContractID));
		}

		/// <summary>The compounds of which one of the contracts is a leg (their prices move with it).</summary>
		internal static List<int> Having(List<int> contractIDs)
		{
			lock (Sync)
				return Made.Values.Where(c => c.Compound.Legs.Any(l => contractIDs.Contains(l.ContractID))).Select(c => c.ID).ToList();
		}
	}

	partial class Session
	{
		/// <summary>The compounds this session asked for, by the local ID its orders name them with until it has the server's.</summary>
		readonly Dictionary<int, int> m_compounds = new Dictionary<int, int>();

		/// <summary>Makes the compound contract the session asks for and answers with it, or tells that the legs make none.</summary>
		void HandleCreateContract(ContractMessage.CreateContractRequest request)
		{
			Wire.Compound compound = request.Contract != null ? request.Contract.Compound : null;
			Wire.Contract made = compound != null ? CustomCompounds.Create(compound) : null;
			if (made != null)
				m_compounds[request.Contract.ID] = made.ID;
			Send(new ClientResponse
			{
				Contracts = new ContractResponse
				{
					CreateContract = new ContractMessage.CreateContractResponse { RequestID = request.RequestID, Contract = made },
					BaseContract = made != null ? Data.BaseContracts.First(b => b.ID == made.BaseContractID) : null,
					IsCompoundValid = compound != null ? made != null : (bool?)null,
				},
			});
		}

		/// <summary>The server's ID of the contract an order names: a compound's local ID gives the contract made for it.</summary>
		int ServerContractID(int contractID)
		{
			int made;
			return m_compounds.TryGetValue(contractID, out made) ? made : contractID;
		}

		/// <summary>The compounds of the user's orders, with their legs and the legs' base contracts, so that the orders have their contracts.</summary>
		partial void SnapshotCompounds(APIData snapshot)
		{
			foreach (Wire.Contract compound in snapshot.Orders.Select(o => CustomCompounds.Find(o.ContractID)).Where(c => c != null).Distinct())
			{
				foreach (Wire.CompoundLeg leg in compound.Compound.Legs)
				{
					Wire.Contract contract = Data.FindContract(leg.ContractID);
					if (!snapshot.BaseContracts.Any(b => b.ID == contract.BaseContractID))
						snapshot.BaseContracts.Add(Data.BaseContracts.First(b => b.ID == contract.BaseContractID));
					if (!snapshot.Contracts.Contains(contract))
						snapshot.Contracts.Add(contract);
				}
				if (!snapshot.BaseContracts.Any(b => b.ID == compound.BaseContractID))
					snapshot.BaseContracts.Add(Data.BaseContracts.First(b => b.ID == compound.BaseContractID));
				snapshot.Contracts.Add(compound);
			}
		}
	}
}
