namespace TORLAFEN.API
{
	/// <summary>The order's trader and route, the custom compound or deal quote it was sent for, its routed parent and sub-orders.</summary>
	public partial class Order
	{
		public Trader Trader
		{
			get { return TORLAFENClient.Global.Traders[data.TraderID] ?? (Account != null ? Account.Trader : null); }
		}

		/// <summary>The route the order was sent on (known for the orders this session sent).</summary>
		public Route Route { get; internal set; }

		/// <summary>The pit group the order's route leads to, or null (no route, or a route to no pit).</summary>
		public PitGroup Group
		{
			get
			{
				if (Route == null)
					return null;
				Data.PitRoute pitRoute = TORLAFENClient.Global.PitRoutes.Find(r => r.RouteID == Route.ID);
				return pitRoute != null ? TORLAFENClient.Global.PitGroups[pitRoute.PitGroupID] : null;
			}
		}
		public CustomCompound CustomCompound { get; internal set; }
		public Data.DealQuote DealQuote { get; internal set; }
		public PostAllocationInstructions PostAllocationInstructions { get; } = new PostAllocationInstructions();
		/// <summary>An order of an account the session does not trade can be seen, not changed.</summary>
		public bool ReadOnly => Account == null;
		/// <summary>The order this one was routed from, or null.</summary>
		public Order ParentOrder { get; internal set; }
		/// <summary>The orders this one was routed to, or null when it has none.</summary>
		public OrderList SubOrders { get; internal set; }

		/// <summary>What of the draft the server does not keep, kept with the order the session sent.</summary>
		internal void FromDraft(OrderDraft draft)
		{
			Route = draft.Route;
			CustomCompound = draft.CustomCompound;
			DealQuote = draft.DealQuote;
		}
	}
}
