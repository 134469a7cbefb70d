using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	public delegate void OnContinuousContractRuleChangedEvent(int requestID, ContinuousContractRule rule);

	/// <summary>
	/// The user's continuous contract rules, custom compounds, and what the server tells of orders
	/// beside their terms: the routed orders, the session that sent a command, post-allocation.
	/// </summary>
	public partial class TORLAFENClient
	{
		int lastRuleRequestID;

		public CustomCompound CreateCustomCompound(Data.CompoundType compoundType)
		{
			return new CustomCompound(compoundType);
		}

		public event OnContinuousContractRuleChangedEvent OnContinuousContractRuleChanged;

		/// <summary>Sends the user's rule for its base contract; returns the request's ID that the change event carries.</summary>
		public int SubmitContinuousContractRule(ContinuousContractRule rule)
		{
			return SendRule(rule.ToData(false));
		}

		/// <summary>Drops the user's rule of the base contract, which goes back to the server's default.</summary>
		public int RemoveContinuousContractRule(ContinuousContractRule rule)
		{
			return SendRule(rule.ToData(true));
		}

		int SendRule(Data.ContinuousContractRule rule)
		{
			int id = System.Threading.Interlocked.Increment(ref lastRuleRequestID);
			Send(new ClientRequest { Contracts = new ContractRequest { ContinuousContractRuleRequest = new UpdateContinuousContractRuleRequest { RequestID = id, Rule = rule } } });
			return id;
		}

		partial void InitCompounds(APIData data)
		{
			ForEach(data.UserContinuousContractRules, r => SetRule(r));
			ForEach(data.PostAllocationInstructions, p =>
			{
				Order order = Orders[p.OrderID];
				if (order != null && p.Block != null)
					order.PostAllocationInstructions.Set(FindContract(p.ContractID), PostAllocationBlock.FromData(p.Block, this), p.State);
			});
		}

		partial void ProcessOrderMisc(OrderRequest response)
		{
			if (response.RoutedChildOrderLink != null)
			{
				Order parent = Orders[response.RoutedChildOrderLink.ParentOrderID], child = Orders[response.RoutedChildOrderLink.ChildOrderID];
				if (parent != null && child != null)
				{
					child.ParentOrder = parent;
					if (parent.SubOrders == null)
						parent.SubOrders = new OrderList();
					parent.SubOrders.Add(child);
				}
			}
			if (response.CommandSession != null)
				foreach (Order order in Orders)
				{
					Command command = order.Commands[response.CommandSession.CommandID];
					LoggedUserClient client = LoggedUserClients.Find(c => c.ID == response.CommandSession.SessionID);
					if (command != null && client != null)
						command.AppSoftware = client.ApplicationName;
				}
		}

		partial void ProcessContinuousContractRule(UpdateContinuousContractRuleResponse response)
		{
			ContinuousContractRule rule = SetRule(response.Rule);
			if (rule != null)
				Raise(() => OnContinuousContractRuleChanged?.Invoke(response.RequestID, rule));
		}

		ContinuousContractRule SetRule(Data.ContinuousContractRule item)
		{
			BaseContract baseContract = BaseContracts[item.ID];
			if (baseContract == null)
				return null;
			return baseContract.ContinuousContractRule = new ContinuousContractRule(item.Rule != null ? item : baseContract.Item.ContinuousContractRule, baseContract);
		}

		/// <summary>The compound contracts the session asked the server to create, by their local ID, until it answers.</summary>
		readonly Dictionary<int, Contract> pendingCompounds = new Dictionary<int, Contract>();

		/// <summary>
		/// The contract an order on a custom compound is placed on: the session's compound of the same
		/// type and legs, else a new one under a local ID that the server is asked to create; its answer
		/// gives the contract the server's ID (the order sent meanwhile names the local one).
		/// </summary>
		Contract CompoundContract(CustomCompound compound)
		{
			if (compound == null || compound.Legs.Count == 0)
				return null;
			// A leg's quantity is signed by its side (Data.CompoundLeg.Side).
			List<Data.CompoundLeg> legs = compound.Legs.Select(l => new Data.CompoundLeg
			{
				ContractID = l.Contract.ID, ContractSymbol = l.Contract.Symbol, Quantity = l.Side.IsBuySide() ? l.Quantity : -l.Quantity
			}).ToList();
			Contract contract;
			lock (pendingCompounds)
			{
				contract = Contracts.Concat(pendingCompounds.Values).FirstOrDefault(c => c.IsCompound && c.CompoundType == compound.CompoundType
					&& c.Item.Compound.Legs != null && c.Item.Compound.Legs.Select(l => new { l.ContractID, l.Quantity }).SequenceEqual(legs.Select(l => new { l.ContractID, l.Quantity })));
				if (contract != null)
					return contract;
				Contract first = compound.Legs[0].Contract;
				var item = new Data.Contract
				{
					ID = NextLocalID(), Symbol = string.Join(" ", legs.Select(l => (l.Quantity > 0 ? "+" : "-") + l.ContractSymbol)),
					BaseSymbol = first.BaseSymbol, BaseContractID = first.BaseContract.ID, CurrencyID = first.Item.CurrencyID,
					TickSize = first.TickSize, ContractSize = first.ContractSize, ContractKind = Data.ContractKind.CustomCompound,
					Compound = new Data.Compound { CompoundType = compound.CompoundType, BaseContractID = first.BaseContract.ID, Legs = legs },
				};
				contract = new Contract(item, first.BaseContract);
				pendingCompounds[item.ID] = contract;
			}
			Send(new ClientRequest { Contracts = new ContractRequest { CreateContract = new ContractMessage.CreateContractRequest { RequestID = contract.ID, Contract = contract.Item } } });
			return contract;
		}

		/// <summary>The server's answer to a compound the session asked for: the contract under the server's ID, or none when it refused the legs.</summary>
		void ProcessCreatedContract(ContractMessage.CreateContractResponse response, bool? valid)
		{
			Contract contract;
			lock (pendingCompounds)
			{
				if (!pendingCompounds.TryGetValue(response.RequestID, out contract))
					return;
				pendingCompounds.Remove(response.RequestID);
			}
			if (response.Contract == null || valid == false)
				return;
			contract.Replace(response.Contract, BaseContracts[response.Contract.BaseContractID]);
			if (Contracts[contract.ID] == null)
				Contracts.Add(contract);
		}
	}
}
