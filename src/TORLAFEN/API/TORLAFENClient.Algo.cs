using System.Threading;
using TORLAFEN.API.MarginCalculator;
using TORLAFEN.API.OSM;
using TORLAFEN.API.OSM.Info;
using TORLAFEN.API.Strategies;
using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>The session's algo (OSM) list, margin calculations and server strategies.</summary>
	public partial class TORLAFENClient
	{
		int m_osmAlgoListRequests;
		ServerStrategyManager m_strategyManager;

		/// <summary>The algorithms the server offers, as last loaded; null before.</summary>
		public AlgoList OsmAlgoList { get; private set; }
		public ServerStrategyManager ServerStrategyManager => m_strategyManager ?? (m_strategyManager = new ServerStrategyManager(this));

		public event OnOsmAlgoListLoadedEvent OnOsmAlgoListLoaded;
		public event OnOsmAlgoListUpdatedEvent OnOsmAlgoListUpdated;
		public event OnMarginCalculationCompletedEvent OnMarginCalculationCompleted;

		/// <summary>Asks the server for its algo list; OnOsmAlgoListLoaded brings it.</summary>
		public void LoadOsmAlgoList()
		{
			Interlocked.Increment(ref m_osmAlgoListRequests);
			Send(new ClientRequest { LoadOsmAlgo = new OsmAlgoListRequest { Dummy = true } });
		}

		/// <summary>Asks the server for the margin of the request's orders and positions; OnMarginCalculationCompleted brings it.</summary>
		public void RequestMarginCalculation(MarginCalculatorRequest request)
		{
			Send(new ClientRequest { Account = new AccountRequest { MarginCalculator = request.ToData() } });
		}

		internal OrderRequest NewStrategyRootOrder(OrderDraft draft, out Order order)
		{
			return NewOrderRequest(draft, out order);
		}

		/// <summary>A list asked for is loaded; one the server sends of itself tells that its list changed.</summary>
		partial void ProcessOsmAlgoList(Data.OsmAlgoList response)
		{
			var list = new AlgoList(response.Text);
			OsmAlgoList = list;
			if (Interlocked.Decrement(ref m_osmAlgoListRequests) >= 0)
				Raise(() => OnOsmAlgoListLoaded?.Invoke(list));
			else
			{
				Interlocked.Increment(ref m_osmAlgoListRequests);
				Raise(() => OnOsmAlgoListUpdated?.Invoke());
			}
		}

		partial void ProcessMarginCalculator(Data.MarginCalculator response)
		{
			var result = new MarginCalculatorResponse(response);
			Raise(() => OnMarginCalculationCompleted?.Invoke(result));
		}

		partial void ProcessStrategy(ServerStrategyMessage.StrategyResponse response)
		{
			ServerStrategyManager.Process(response);
		}

		partial void InitAlgo(APIData data)
		{
			ServerStrategyManager.Init(data);
		}

		partial void ResetAlgo()
		{
			ServerStrategyManager.Reset();
		}

		void UpdateOsmLink(Data.OsmOrderLink link)
		{
			Order root = Orders[link.RootOrderID], child = Orders[link.ChildOrderID];
			if (root != null && child != null)
				child.OsmRoot = root;
		}
	}
}
