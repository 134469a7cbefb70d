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
	}
}
