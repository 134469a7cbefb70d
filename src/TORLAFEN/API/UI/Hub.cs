/*
 * Acts as the shared application-wide object through which panels and the main form reach
 * selection state, account lists, order sending and position actions. Selection properties are
 * forwarded to the current context hub, so observers of those tracked values see changes made
 * anywhere. Order methods pass drafts through validation, optional confirmation and the
 * OrderSending event before handing them to the global client. Initialize, reached through the
 * ContextHub setter, subscribes to client events: login sets the order-size limit and
 * entitlements, disconnect clears registered exit strategies and pending contract lookups, and
 * symbol lookup replies complete contract resolution tasks. Contract resolution keeps each pending
 * lookup keyed by its criteria ID until the reply arrives, then tries an exact symbol match before
 * falling back to the base contract's nearest expiration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using BRIRETO.CommLib;
using BRIRETO.OrderStrategies;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.Data;
using TORLAFEN.Strategy;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The Hub is for sharing things between the panels and the main form.
	/// </summary>
	/// <remarks>
	/// The Hub is mainly where tracked properties are stored so that other
	/// guis or panels can observe when these change.
	/// 
	/// The Hub is a singleton.
	/// 
	/// There are also sendorder/cancelOrder/modifyOrder functions.
	/// </remarks>
	public class Hub
	{
		/// <summary>
		/// Limit used until a login supplies a parseable "OrderQty" property, and again whenever
		/// that property cannot be parsed.
		/// </summary>
		private const int DefaultMaxOrderQty = 100;

		/// <summary>
		/// Raised for each draft just before it is handed to the client; a subscriber sets Reject
		/// on the shared argument to stop the send.
		/// </summary>
		public event OrderSendingEvent OrderSending;

		public Hub()
		{
			MaxOrderQty = DefaultMaxOrderQty; //Will get overwritten if client is connected.
			// View events are subscribed for the Hub's whole lifetime; the finalizer removes these
			// two subscriptions.
			ViewManager.Manager.ViewAdded += ViewAdded;
			ViewManager.Manager.ViewRemoved += ViewRemoved;
		}

		~Hub()
		{
			ViewManager.Manager.ViewAdded -= ViewAdded;
			ViewManager.Manager.ViewRemoved -= ViewRemoved;
		}

		// access to singleton instance
		public static Hub Instance
		{
			// Every caller shares the one Singleton<Hub> instance, so the tracked properties and
			// registered exit strategies are common to all panels.
			get { return Singleton<Hub>.Instance; }
		}

		public TORLAFENClient Client
		{
			get { return TORLAFENClient.Global; }
		}

		// tracked properties from which the gui can be driven.
		public TrackedProperty<List<Contract>> SelectedContracts = new TrackedProperty<List<Contract>>();
		public TrackedProperty<IPositionWrapper> SelectedPosition = new TrackedProperty<IPositionWrapper>();

		protected void ViewRemoved(BasePanel panel)
		{
		}

		protected void ViewAdded(BasePanel panel)
		{
		}

		private TORLAFEN.API.UI.Plugins.IContextHub _contextHub;

		/// <summary>
		/// When nothing has been assigned, the getter falls back to the shared ContextHub.Instance.
		/// Assigning a value also runs Initialize, which subscribes to client events only the first
		/// time.
		/// </summary>
		public TORLAFEN.API.UI.Plugins.IContextHub ContextHub
		{
			get { return _contextHub ?? TORLAFEN.API.UI.ContextHub.Instance; }
			set
			{
				_contextHub = value;
				Initialize();
			}
		}

		#region Accounts

		/// <summary>
		/// All accounts and allocation blocks available for trading, grouped
		/// by asset class; a null item separates the groups.
		/// </summary>
		public IEnumerable<IAccountOrBlock> AvailableAccounts
		{
			// Yields nothing unless the client is fully connected. Groups come out in the order:
			// valid allocation blocks, wash accounts with a post-allocation permission together
			// with futures accounts, equity, forex, then accounts whose asset class is All. For
			// example, blocks [B1], futures [F1], no equity and forex [X1] yield B1, null, F1,
			// null, X1.
			get
			{
				if (!TORLAFENClient.Global.CompleteConnected) yield break;

				if (AllocationBlocks.Value != null && AllocationBlocks.Value.Count > 0)
				{
					foreach (API.AllocationBlock block in AllocationBlocks.Value)
					{
						if (block.Valid)
							yield return new AccountOrBlock(block);
					}
					// This separator is yielded even when no block was valid, so the sequence can
					// start with null; GetAvailableAccounts drops such a leading delimiter.
					yield return null;
				}

				var futuresListed = false;
				var equitiesListed = false;

				foreach (API.Account account in TORLAFENClient.Global.WashAccounts)
				{
					// Wash accounts count as part of the futures group, so they set futuresListed
					// and a separator follows them before the next group.
					if (account.PostAllocationPermission == PostAllocationPermission.None) continue;
					futuresListed = true;
					yield return new AccountOrBlock(account);
				}

				foreach (var aob in GetAccounts(AssetClass.Futures))
				{
					futuresListed = true;
					yield return aob;
				}

				foreach (var aob in GetAccounts(AssetClass.Equity))
				{
					// A separator is emitted only before the first item of a group and only if an
					// earlier group produced something, so empty groups never create doubled
					// nulls.
					if (futuresListed)
					{
						futuresListed = false;
						yield return null;
					}
					equitiesListed = true;
					yield return aob;
				}

				var forexListed = false;
				foreach (var aob in GetAccounts(AssetClass.Forex))
				{
					if (futuresListed || equitiesListed)
					{
						futuresListed = equitiesListed = false;
						yield return null;
					}
					forexListed = true;
					yield return aob;
				}

				foreach (var aob in GetAccounts(AssetClass.All))
				{
					if (futuresListed || equitiesListed || forexListed)
					{
						futuresListed = equitiesListed = forexListed = false;
						yield return null;
					}
					yield return aob;
				}
			}
		}

		public IEnumerable<IAccountOrBlock> GetAccounts(AssetClass assetClass)
		{
			// Builds a new AccountOrBlock around every client account whose asset class equals the
			// requested one exactly, so AssetClass.All matches only accounts classified as All.
			return TORLAFEN.Tools.Select<API.Account, AccountOrBlock>(TORLAFENClient.Global.Accounts,
				account => AssetClassConditions.GetAssetClass(account) == assetClass,
				account => new AccountOrBlock(account));
		}

		public IEnumerable<IAccountOrBlock> GetAvailableAccounts(Predicate<IAccountOrBlock> filter)
		{
			// Keeps the filtered items and at most one null between surviving groups.
			// lastWasDelimiter starts true so a leading null is dropped. For example, B1
			// (rejected), null, F1 (kept), null, X1 (rejected) gives [F1, null], and the trailing
			// null is then removed, leaving [F1].
			var result = new List<IAccountOrBlock>();
			var lastWasDelimiter = true;
			foreach (var aob in AvailableAccounts)
			{
				if ((aob == null && !lastWasDelimiter) || (aob != null && filter(aob)))
				{
					result.Add(aob);
					lastWasDelimiter = aob == null;
				}
			}
			if (result.Count > 0 && result[result.Count - 1] == null)
				result.RemoveAt(result.Count - 1);
			return result;
		}

		public IEnumerable<IAccountOrBlock> AvailableAccountsNoDelimiters
		{
			get { return TORLAFEN.Tools.Filter<IAccountOrBlock>(AvailableAccounts, aob => aob != null); }
		}

		#endregion

		#region Order Wrapper Functions

		/// <summary>
		/// Selects an order for modification.
		/// </summary>
		/// <param name="order"></param>
		public void ModifyOrder(Order order, API.ModifyOrderDraft orderDraft)
		{
			// Only publishes the order as the selection; the draft argument is not used here, so
			// editing happens in whatever observes SelectedOrder.
			ContextHub.SelectedOrder.Value = order;
		}

		/// <summary>
		/// Cancel an order thru the client library.
		/// </summary>
		/// <param name="order"></param>
		public void CancelOrder(Order order)
		{
			// Read-only orders get an alert and are never sent to the client.
			if (order.ReadOnly)
			{
				MessageDialog.AlertLocalized(OwnerStyle.Default, "Order #{0} cannot be cancelled", order.ID);
				return;
			}
			
			// The alert setting is passed by ref so the confirmation dialog can update the stored
			// "ask again" choice. The order number shown comes from the current version's ID
			// rather than order.ID.
			if (!MessageDialog.Confirm(OwnerStyle.Default, ref Global.GlobalConfig.Alerts.CancelOrder,
				Resources.Localize("Are you sure you want to cancel order #{0}?", order.Versions.Current.ID),
				Resources.Localize("Warning!"), true)) return;

			// Confirming while not fully connected does nothing; no message is shown.
			if (TORLAFENClient.Global.CompleteConnected) TORLAFENClient.Global.CancelOrder(order);
		}

		public API.Order SendOrder(API.OrderDraft orderDraft, bool confirmation)
		{
			return SendOrder(orderDraft, confirmation, false);
		}

		public API.Order SendOrder(API.OrderDraft orderDraft, bool confirmation, bool bogus)
		{
			// Steps run in this order: connection check, validation, confirmation, OrderSending
			// event, then send. Any failing step returns null, and an invalid draft is never put
			// before the user for confirmation.
			if (!TORLAFENClient.Global.CompleteConnected) return null;

			if (!ValidateOrders(false, orderDraft)) return null;
			// New orders and modifications are confirmed under separate alert settings; any other
			// draft type goes through ModifyOrder.
			var placing = orderDraft is NewOrderDraft;
			var cfm = confirmation ? (placing ?
				API.UI.Dialogs.OrderConfirmationDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationOrder, null, orderDraft)
				: API.UI.Dialogs.OrderConfirmationDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationModify, null, orderDraft))
				: true;
			if (!cfm) return null;

			if (!RaiseOrderSending(orderDraft, false)) return null;
			// The bogus flag only chooses the client overload that takes a second true argument;
			// modifications ignore it.
			if (placing) return bogus ?
				TORLAFENClient.Global.SendOrder(orderDraft, true) : 
				TORLAFENClient.Global.SendOrder(orderDraft);
			return TORLAFENClient.Global.ModifyOrder(orderDraft);
		}

		public API.Order[] SendLinkedOrders(OrderDraft main, params OrderDraft[] linked)
		{
			return SendLinkedOrders(main, default(OSOGroupingMethod?), linked);
		}

		public API.Order[] SendLinkedOrders(OrderDraft main, OSOGroupingMethod? groupingMethod, params OrderDraft[] linked)
		{
			// Only the main draft is offered to OrderSending, and this happens before validation,
			// unlike in SendOrder. Linked drafts are validated but never raised to subscribers.
			if (!RaiseOrderSending(main, false)) return null;

			if (!ValidateOrders(false, main)) return null;
			if (!ValidateOrders(false, linked)) return null;

			// A null grouping method selects the client overload that takes no grouping argument.
			return (!groupingMethod.HasValue) ? TORLAFENClient.Global.SendLinkedOrders(main, linked) : TORLAFENClient.Global.SendLinkedOrders(main, groupingMethod.Value, linked);
		}

		public API.Order[] SendOCOOrders(bool isSilent, params API.OrderDraft[] orders)
		{
			// Every draft is validated before any event is raised, and a single rejection cancels
			// the whole group before anything is sent. isSilent suppresses both the validation and
			// the rejection alerts.
			if (!ValidateOrders(isSilent, orders)) return null;

			foreach (var orderDraft in orders)
			{
				if (!RaiseOrderSending(orderDraft, isSilent)) return null;
			}

			return TORLAFENClient.Global.SendOCOOrders(orders);
		}

		private bool ValidateOrders(bool silent, params API.OrderDraft[] drafts)
		{
			// Stops at the first failing draft, so at most one alert is shown. A draft with an
			// allocation block but no account fails before its parts are checked.
			foreach (var draft in drafts)
			{
				if (draft.Account == null && draft.AllocationBlock != null)
				{
					if (!silent)
						MessageDialog.AlertLocalized(OwnerStyle.Default, "Invalid allocation block, no wash account is set");
					return false;
				}
				var parts = draft.GetInvalidParts();
				if (parts != OrderParts.None)
				{
					if (!silent)
						MessageDialog.AlertLocalized(OwnerStyle.Default, "Please check order parts: {0}", (object)parts);
					return false;
				}
			}
			return true;
		}

		private bool RaiseOrderSending(API.OrderDraft orderDraft, bool isSilent)
		{
			// With no subscribers the send always proceeds. All handlers share one argument
			// object, so the Reject flag read afterwards is whatever it holds once every
			// subscriber has run.
			if (this.OrderSending != null)
			{
				OrderProcessingEventArg orderProcessingEventArg = new OrderProcessingEventArg();
				this.OrderSending(orderDraft, orderProcessingEventArg);
				if (orderProcessingEventArg.Reject)
				{
					if (!isSilent)
						MessageDialog.AlertLocalized(OwnerStyle.Default, "Order rejected on client side: {0}", orderProcessingEventArg.Reason);
					return false;
				}
			}
			return true;
		}

		public void SetTSData(API.OrderDraft draft, double delta)
		{
			SetTSData(draft, draft.Contract, delta);
		}

		public void SetTSData(API.OrderDraft draft, double price, double delta)
		{
			SetTSData(draft, draft.Contract, price, delta);
		}

		public void SetTSData(API.OrderDraft draft, API.Contract contract, double delta)
		{
			// With no contract or no current price the trailing-stop base price falls back to 0.0.
			var price = contract != null && contract.CurrentPrice != null ? contract.CurrentPrice.LastPrice : 0.0;
			SetTSData(draft, contract, price, delta);
		}

		public void SetTSData(API.OrderDraft draft, API.Contract contract, double price, double delta)
		{
			// For non-equity contracts one tick is taken off the delta, and the result is clamped
			// at zero. With a tick size of 0.25, a delta of 0.5 becomes 0.25 and a delta of 0.1
			// becomes 0. Equities, and drafts without a contract, keep the delta unchanged.
			var d = delta - ((contract == null || contract.IsEquityAsset) ? 0 : contract.TickSize);
			draft.SetTSData(price, Math.Max(0, d));
		}

		public bool ConfirmOrders(string type, params API.OrderDraft[] drafts)
		{
			// Returns true without showing a dialog when order confirmation is switched off or no
			// drafts are given.
			return Global.GlobalConfig.Alerts.ConfirmationOrder && drafts.Length > 0 ?
				API.UI.Dialogs.OrderConfirmationDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationOrder, type, drafts) :
				true;
		}

		/// <summary>
		/// This overload always asks for confirmation.
		/// </summary>
		public API.Order SendOrder(API.OrderDraft orderDraft)
		{
			return SendOrder(orderDraft, true);
		}
		#endregion

		#region Position Wrapper Functions

		/// <summary>
		/// Permits the user to exit the specified positions.
		/// </summary>
		/// <param name="positions"></param>
		public bool ExitPositions(List<IPositionWrapper> positions)
		{
            // Several positions get one combined confirmation and are then exited with confirm set
            // to false. A single position is confirmed by its own order dialog. Declining the
            // combined prompt returns true without sending anything.
            if (positions.Count > 1)
                if (!MessageDialog.Confirm(OwnerStyle.Default, ref Global.GlobalConfig.Alerts.ConfirmationOrder,
                    Resources.Localize("Exit {0} positions?     ", positions.Count),
                    Resources.Localize("Confirmation"), true)) return true;

			// Throws before any order is sent if the list holds both a compound group and one of
			// its own legs.
			VerifyCompoundCrossings(positions);

			// Stops at the first position whose exit yields null and returns false; orders sent
			// for earlier positions stay sent.
			foreach (var p in positions)
				if (ExitPosition(p, positions.Count == 1) == null)
					return false;

			return true;
		}

		private static void VerifyCompoundCrossings(ICollection<IPositionWrapper> positions)
		{
			foreach (var p in positions)
			{
				var cpg = p as CompoundPositionGroup;
				if (cpg != null)
				{
					foreach (var leg in cpg.Positions)
					{
						if (positions.Contains(leg))
						{
							throw new Exception("Cannot exit both compound group and it's child");
						}
					}
				}
			}
		}

		public Order ExitPosition(IPositionWrapper position, bool confirm)
		{
			return ExitPosition(position, confirm, "Exit");
		}

        /// <summary>
		/// Permits the user to exit the specified position.
		/// </summary>
		/// <param name="position"></param>
		public Order ExitPosition(IPositionWrapper position, bool confirm, string comments)
		{
			NewOrderDraft draftOrder = API.TORLAFENClient.Global.CreateDraft();
            // The side comes from APITools.GetSide with a flag set for a short or flat net volume.
            // The quantity is the absolute net volume, so a net of -5 gives 5 lots.
            draftOrder.Side = APITools.GetSide(position, position.Net.Volume <= 0);
			draftOrder.Contract = position.PositionContract;
			Instance.SetAccount(draftOrder,position.Account);
            draftOrder.Quantity = Math.Abs(position.Net.Volume);
			draftOrder.Type = OrderType.Market;
			draftOrder.Comments = comments;

		    var policy = AssetClassConditions.GetPolicy(draftOrder.Contract);
		    // Mutual fund exits are marked InformativeOnly.
		    if (policy.Type == AssetPolicyType.MutualFunds)
		        draftOrder.Flags = OrderFlags.InformativeOnly;

		    // The draft is built in full but never sent when it has no contract or the position's
		    // base contract is a rate contract; null is returned in those cases.
		    return draftOrder.Contract == null || !CanExit(position) ?
				null : SendOrder(draftOrder, confirm);
		}

		public bool CanExit(IPositionWrapper p)
		{
			var c = p.Contract;
			var baseCont = c.BaseContract;
			// Only rate contracts are excluded from exiting.
			return baseCont.ContractKind != ContractKind.Rate;
		}

		public Order ReversePosition(IPositionWrapper position, bool confirm, string comments)
		{
			NewOrderDraft draftOrder = API.TORLAFENClient.Global.CreateDraft();
            draftOrder.Side = APITools.GetSide(position, position.Net.Volume <= 0);
			draftOrder.Contract = position.PositionContract;
			Instance.SetAccount(draftOrder, position.Account);
			// Uses the same side as an exit but twice the size, so a net of 3 sends 6 lots: 3
			// close the position and 3 open the opposite one.
			draftOrder.Quantity = 2 * Math.Abs(position.Net.Volume);
			draftOrder.Type = OrderType.Market;
			draftOrder.Comments = comments;
			return SendOrder(draftOrder, confirm);
		}

		private void _Roll(IPositionWrapper position, Contract newContract)
		{
            var currentContract = position.Contract;

            // Nothing happens when the dialog returns no contract or returns the position's
            // current contract; otherwise a RollExitStrategy rolls the position into the new one.
            if (newContract != null && newContract != currentContract)
            {
                RollExitStrategy exitStrategy = new RollExitStrategy(newContract);
                exitStrategy.Execute(new StrategyContext(), position);
            }
		}

		private void RollForexForward(IPositionWrapper position)
		{
			var contractKind = position.Contract.BaseContract.ContractKind;
		}

		/// <summary>
		/// Builds an external two-leg compound: one leg closes the position's contract and one
		/// opens the opposite side on the swap. A long position (net above 0) sells the current
		/// contract, buys the swap and gets side Buy. The draft goes straight to the client, so it
		/// skips confirmation, the OrderSending event and ValidateOrders' alerts.
		/// </summary>
		public Order RollForexForward(IPositionWrapper position, Contract swap, DealQuote dealQuote, int quantity, string comments)
		{
			var draftOrder = API.TORLAFENClient.Global.CreateDraft();

			Instance.SetAccount(draftOrder, position.Account);

			var orderCompound = draftOrder.CustomCompound = TORLAFENClient.Global.CreateCustomCompound(CompoundType.External);

			var fromBuy = position.Net.Volume > 0;

			orderCompound.AddLeg(position.Contract, fromBuy ? OrderSide.Sell : OrderSide.Buy, 1);
			orderCompound.AddLeg(swap, fromBuy ? OrderSide.Buy : OrderSide.Sell, 1);

			draftOrder.Quantity = quantity;
			draftOrder.Side = fromBuy ? OrderSide.Buy : OrderSide.Sell;

			// A valid deal quote turns the order into MarketDeal with prices taken from the quote.
			// A long position takes the bid of the first quote, or its offer, or 0, and the offer
			// of the second quote, or its bid, or 0. A short position takes the opposite sides.
			if (dealQuote != null && dealQuote.State == DealQuoteState.Valid)
			{
				draftOrder.DealQuote = dealQuote;
				draftOrder.Type = OrderType.MarketDeal;
				if (fromBuy)
				{
					draftOrder.Price = dealQuote.QuoteData.BidPx ?? dealQuote.QuoteData.OfferPx ?? 0;
					draftOrder.Price2 = dealQuote.QuoteData2.OfferPx ?? dealQuote.QuoteData2.BidPx ?? 0;
				}
				else
				{
					draftOrder.Price = dealQuote.QuoteData.OfferPx ?? dealQuote.QuoteData.BidPx ?? 0;
					draftOrder.Price2 = dealQuote.QuoteData2.BidPx ?? dealQuote.QuoteData2.OfferPx ?? 0;
				}
			}
			else
			{
				draftOrder.Type = OrderType.Market;
			}

			draftOrder.Comments = comments;
			draftOrder.Flags = OrderFlags.Forex;

			// An invalid draft returns null without showing the user an alert.
			if (draftOrder.GetInvalidParts() != OrderParts.None)
				return null;

			return API.TORLAFENClient.Global.SendOrder(draftOrder);
		}

		/// <summary>
		/// Rolls a position forward. Up to the roll strategies to determine this.
		/// </summary>
		/// <param name="list"></param>
		public void Roll(List<IPositionWrapper> list)
		{
			// A single forex position goes to the private RollForexForward overload. Any other
			// single position rolls into the contract picked in RollContractDialog. Two or more
			// open the auto-roll form, and an empty list does nothing.
			if (list.Count == 1)
                if (list[0].Contract.BaseContract.ContractKind == ContractKind.Forex)
                    RollForexForward(list[0]);
                else
                {
                    _Roll(list[0], RollContractDialog.Execute(list[0]));
                }
			else if (list.Count > 0)
				AutoRollSignalsForm.Execute(list,true);
		}
		#endregion

		#region Alert Wrapper Functions
		/// <summary>
		/// Plays the specified sound alert.
		/// </summary>
		/// <param name="soundEvent"></param>
		public static void PlaySound(string soundEvent)
		{
			AlertPresentation ap = Global.GlobalConfig.AlertPresentations[soundEvent];
			if (ap.Sound != string.Empty && ap.Sound != "<none>")
				Sound.Play(ap.Sound);
		}
		#endregion

		// tracked properties from which the gui can be driven.
		public TrackedProperty<Order> SelectedOrder { get { return ContextHub.SelectedOrder; } }
		public TrackedProperty<Contract> SelectedContract { get { return ContextHub.SelectedContract; } }
		public TrackedProperty<IMultiAssetAccountOrBlock> SelectedAccount { get {return ContextHub.SelectedAccount; } }
		/// <summary>
		/// Set only here and in Global_OnLoginComplete; it starts at DefaultMaxOrderQty.
		/// </summary>
		public int MaxOrderQty { get; private set; }
		public TrackedProperty<AllocationBlockList> AllocationBlocks { get { return ContextHub.AllocationBlocks; } }

		private bool _initialized;
		public void Initialize()
		{
			// The guard ensures client events are subscribed once, however often ContextHub is
			// assigned.
			if (_initialized) return;

			_initialized = true;

			TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
			TORLAFEN.API.TORLAFENClient.Global.OnLoginFailed += new OnLoginFailedEvent(Global_OnLoginFailed);
			TORLAFEN.API.TORLAFENClient.Global.OnDisconnected += new OnDisconnectedEvent(Global_OnDisconnected);
			TORLAFEN.API.TORLAFENClient.Global.OnSymbolLookupReceived += new OnSymbolLookupEvent(Global_OnSymbolLookupReceived);

			TORLAFEN.API.TORLAFENClient.Global.OnOrderStateChanged += Global_OnOrderStateChanged;
		}

		private void Global_OnOrderStateChanged(Order order, OrderState oldOrderState)
		{
			// Reacts only to orders in an allocation-block family. The resend dialog opens when
			// the parent (or the order itself if it has no parent) has failed and every child has
			// reached a final state.
			if (order.ABChildren != null || order.ABParent != null)
			{
				var parent = order.ABParent ?? order;
				if (parent.CurrentState == OrderState.Failed && IsABFinal(parent))
				{
					TORLAFEN.API.UI.Dialogs.CreateResendingABDialog.Execute(parent);
				}
			}
		}

		private bool IsABFinal(Order parent)
		{
			// A parent with no children counts as final.
			foreach (var child in parent.ABChildren)
			{
				if (!child.IsFinalState) return false;
			}
			return true;
		}

		public void RegisterExitStrategy(API.IPositionWrapper position, SimpleExitStrategy strategy)
		{
			// Null arguments are ignored here, while the Unregister and query methods throw for a
			// null position. A second registration for an equal key replaces the first.
			if (position == null || strategy == null)
				return;
			var positionKey = new PositionKey(position);
			_exitStrategies[positionKey] = strategy;
		}

		public void UnregisterExitStrategy(API.IPositionWrapper position)
		{
			if (position == null) throw new ArgumentNullException("position");
			var positionKey = new PositionKey(position);
			_exitStrategies.Remove(positionKey);
		}

		public void UnregisterExitStrategy(API.Order order)
		{
			// The key is built from the order's allocation block when it has one, otherwise from
			// its account, so it can match a key registered from a position.
			var positionKey = new PositionKey(order);
			_exitStrategies.Remove(positionKey);
		}

		public bool ExitStrategyRegistered(API.IPositionWrapper position)
		{
			if (position == null) throw new ArgumentNullException("position");
			var positionKey = new PositionKey(position);
			return _exitStrategies.ContainsKey(positionKey);
		}

		public void ClearExitStrategies()
		{
			_exitStrategies.Clear();
		}

        void Global_OnDisconnected(bool unexpected)
		{
            // Registered exit strategies and pending symbol lookups are dropped on disconnect, so
            // replies to earlier lookups are ignored.
            ClearExitStrategies();
			DockForm.ConnectionState.Value = ConnectionState.Disconnected;
            DockForm.Disclaimer.Value = string.Empty;
			_resolveContracts.Clear();
		}

		void Global_OnLoginFailed(TORLAFEN.Data.FailReason reason)
		{
			DockForm.ConnectionState.Value = ConnectionState.Disconnected;
			DockForm.Disclaimer.Value = string.Empty;
		}

		void Global_OnLoginComplete()
		{
            // A missing or non-numeric "OrderQty" property resets the limit to 100 rather than
            // keeping the previous value.
            var orderQtyValue = API.TORLAFENClient.Global.Properties["OrderQty"];
            int orderQty;
            MaxOrderQty = int.TryParse(orderQtyValue, out orderQty) ? orderQty : DefaultMaxOrderQty;
			Global.GlobalConfig.Favorites.RequestFavorites();
			Global.GlobalConfig.OrderDefaults.RequestDefaultContracts();
			// Selections are cleared so nothing from an earlier session stays selected.
			this.SelectedAccount.Value = null;
			this.SelectedContract.Value = null;
			this.SelectedOrder.Value = null;
			var maxDomsRaw = API.TORLAFENClient.Global.Properties["DOMs"];
			int tmpMaxDoms;
			// An unparseable or non-positive "DOMs" value leaves Global.MaxDOMs unchanged.
			int.TryParse(maxDomsRaw, out tmpMaxDoms);
			if (tmpMaxDoms > 0)
				Global.MaxDOMs = tmpMaxDoms;
			DockForm.ConnectionState.Value = ConnectionState.Connected;

			// The cached entitlement field is reset before EntitledAssetClasses is read on the
			// next line.
			AssetClassConditions._entitledAssetClasses = AssetClass.None;

			Global.GlobalConfig.LastEntitledAssetClasses = AssetClassConditions.EntitledAssetClasses;
			Global.GlobalConfig.LastEntitledGTX = GTXPanelAttribute.EntitledGTX;
			Global.GlobalConfig.LastEntitledOsm = API.TORLAFENClient.Global.Properties["OSM"] == "1";
			Global.GlobalConfig.LastEntitledServerStrategies = API.TORLAFENClient.Global.Properties["ServerStrategies"] == "1";

			Global.GlobalConfig.LastEntitledRepeatingOrders = API.TORLAFENClient.Global.Properties["RepeatingOrdersStrategy"] == "1";
			// Administrators are always entitled to the margin calculator and to post-allocation
			// reporting; the other flags depend only on their property being "1".
			Global.GlobalConfig.LastEntitledMarginCalculator = API.TORLAFENClient.Global.Properties["MarginCalculator"] == "1" ||
			                                                        API.TORLAFENClient.Global.Administrator.IsAdmin;
			Global.GlobalConfig.LastEntitledPostAllocation = API.TORLAFENClient.Global.Properties["Allow Post Allocation Reporting"] == "1" ||
			                                                        API.TORLAFENClient.Global.Administrator.IsAdmin;
		}

		public void SetAccount(API.OrderDraft orderDraft, IAccountOrBlock accountOrBlock)
		{
			SetAccount(orderDraft, MultiAssetAccountOrBlock.Get(accountOrBlock));
		}

		/// <summary>
		/// An AccountOrBlock also converts to its block; it is set as the account or block it is.
		/// </summary>
		public void SetAccount(API.OrderDraft orderDraft, AccountOrBlock accountOrBlock)
		{
			// The cast sends the value through the IAccountOrBlock overload, which wraps it as a
			// multi-asset account or block.
			SetAccount(orderDraft, (IAccountOrBlock)accountOrBlock);
		}

		public void SetAccount(API.OrderDraft orderDraft, API.AllocationBlock allocationBlock)
		{
			SetAccount(orderDraft, (IAccountOrBlock)new AccountOrBlock(allocationBlock));
		}

		public void SetAccount(API.OrderDraft orderDraft, IMultiAssetAccountOrBlock multiAccountOrBlock)
		{
			// The asset class is taken from the first compound leg when the draft has one,
			// otherwise from the draft's contract.
			var assetClass = orderDraft.Contract;
			if (orderDraft.CustomCompound != null && orderDraft.CustomCompound.Legs.Count > 0)
				assetClass = orderDraft.CustomCompound.Legs[0].Contract;
			SetAccount(orderDraft, multiAccountOrBlock, AssetClassConditions.GetAssetClass(assetClass));
		}

		public void SetAccount(API.OrderDraft orderDraft, IMultiAssetAccountOrBlock multiAccountOrBlock, AssetClass assetClass)
		{
			// When no account or block is given for that asset class the draft is left unchanged.
			// Otherwise exactly one of Account and AllocationBlock is set and the other is
			// cleared.
			var aob = multiAccountOrBlock == null ? null : multiAccountOrBlock[assetClass];
			if (aob == null) return;

			if (aob.Account != null)
			{
				orderDraft.Account = aob.Account;
				orderDraft.AllocationBlock = null;
			}
			else
			{
				orderDraft.Account = null;
				orderDraft.AllocationBlock = aob.AllocationBlock;
			}
		}

		public IAccountOrBlock  FindAccount(string spec)
		{
			// Looks up the spec first among accounts, then among allocation blocks, and otherwise
			// returns the selected account's Any, which is null when nothing is selected.
			var acc = API.TORLAFENClient.Global.Accounts[spec];
			if (acc != null) return new AccountOrBlock(acc);
			
			if (ContextHub.AllocationBlocks.Value != null)
			{
				var ab = ContextHub.AllocationBlocks.Value[spec];
				if (ab != null) return new AccountOrBlock(ab);
			}
			return SelectedAccount.Value?.Any;
		}

		public static bool AccountFilter(IAccountOrBlock accountOrBlock, API.Account account)
		{
			if (accountOrBlock == null) return false;
			// Matches the same account, or a block that lists the account among its items.
			if (accountOrBlock.Account == account) return true;

			var allocBlock = accountOrBlock.AllocationBlock;
			return allocBlock != null && allocBlock.Items[account.ID] != null;
		}

		public static bool AccountFilter(IMultiAssetAccountOrBlock accountOrBlock,
			API.Account account)
		{
			// Tests the entry for the account's own asset class.
			return AccountFilter(accountOrBlock[
				AssetClassConditions.GetAssetClass(account)], account);
		}

		public void SetAccount(API.OrderDraft orderDraft)
		{
			SetAccount(orderDraft, this.SelectedAccount.Value);
		}

		internal static bool AccountOrBlockFilter(IAccountOrBlock accountOrBlock, API.Account account, 
			API.AllocationBlock allocationBlock)
		{
			if (accountOrBlock == null) return false;

			var accountAllocationBlock = accountOrBlock.AllocationBlock;
			// When both sides are blocks they match by name. In every other case, including a
			// block compared with a null block, only equal non-null accounts match.
			if (accountAllocationBlock != null && allocationBlock != null)
				return accountAllocationBlock.Name == allocationBlock.Name;

			var accountAccount = accountOrBlock.Account;
			return accountAccount != null && account != null && accountAccount == account;
		}

		#region Resolve contract

		private readonly Dictionary<int, ResolveContractTask> _resolveContracts = new Dictionary<int, ResolveContractTask>();

		public class ResolveContractTask
		{
			public ResolveContractTask(string symbol, string baseSymbol, bool orNearest, Utils.Action<API.Contract, ResolveContractTask> handler)
			{
				Symbol = symbol;
				BaseSymbol = baseSymbol;
				OrNearest = orNearest;
				// The caller's handler is wrapped so that every completion, including the null
				// reply posted for a missing base symbol, passes through the disposal check.
				Handler = contract => ExecuteHandler(contract, handler);
			}

			private void ExecuteHandler(API.Contract contract, Utils.Action<API.Contract, ResolveContractTask> handler)
			{
				//	fix for a crash caused by late symbol lookup replys
				//	as per TORLAFEN-11171
				var control = handler.Target as Control;
				// Replies that arrive after the handler's owning control is disposing or disposed
				// are dropped.
				if (control != null && (control.IsDisposed || control.Disposing))
					return;

				handler(contract, this);
			}

			public readonly string BaseSymbol;
			public readonly Action<API.Contract> Handler;
			public readonly string Symbol;
			/// <summary>
			/// Set to true once the base-symbol lookup starts, so that a second empty reply ends
			/// with a null result instead of another fallback.
			/// </summary>
			public bool OrNearest;
			/// <summary>
			/// Holds the criteria ID of the lookup started for this task; StopResolveContract takes
			/// this value.
			/// </summary>
			public int LookupId;
		}

		public void ResolveExactContract(string symbol, Action<API.Contract> handler)
		{
			ResolveExactContract(symbol, (contract, _) => handler(contract));
		}

		internal void ResolveExactContract(string symbol, Utils.Action<API.Contract, ResolveContractTask> handler)
		{
			// An empty symbol or an incomplete connection returns without ever calling the
			// handler.
			if (string.IsNullOrEmpty(symbol)) return;
			if (!Client.CompleteConnected) return;

			// No base symbol is given, so a failed exact match ends with handler(null) and no
			// fallback.
			InitiateSymbolLookup(new ResolveContractTask(symbol, null, false, handler));
		}

		public Maybe<ResolveContractTask> ResolveContract(string symbol, string baseSymbol, Action<API.Contract> handler)
		{
			return ResolveContract(symbol, baseSymbol, (contract, _) => handler(contract));
		}

		internal Maybe<ResolveContractTask> ResolveContract(string symbol, string baseSymbol, Utils.Action<API.Contract, ResolveContractTask> handler)
		{
			if (symbol == null && baseSymbol == null) return Maybe<ResolveContractTask>.None;
			if (!Client.CompleteConnected) return Maybe<ResolveContractTask>.None;

			// When no base symbol is given it is derived from the symbol. If the derived base
			// equals the symbol, it is cleared so no fallback lookup repeats the same text.
			if (string.IsNullOrEmpty(baseSymbol))
			{
				var bc = TORLAFENClient.Global.BaseContracts.FindBySymbol(symbol);
				baseSymbol = bc != null ? bc.Symbol : TORLAFEN.API.BaseContract.GetBaseNameBySymbol(symbol);
				if (baseSymbol == symbol) baseSymbol = string.Empty;
			}

			var task = new ResolveContractTask(symbol, baseSymbol, false, handler);
			// An empty symbol goes straight to the base-contract lookup. Otherwise an exact match
			// is tried first, and the base lookup runs only if that reply is empty.
			var cr = string.IsNullOrEmpty(symbol) ? InitiateBaseSymbolLookup(task) : InitiateSymbolLookup(task);
			if (!cr.HasValue)
				return Maybe<ResolveContractTask>.None;

			task.LookupId = cr.Value.ID;

			return task.ToMaybe();
		}

		public void StopResolveContract(int criteriaId)
		{
			// Removing the pending entry makes a later reply for this ID ignored, so the handler
			// is never called.
			_resolveContracts.Remove(criteriaId);
		}

		private Maybe<API.SymbolLookupCriteria> InitiateSymbolLookup(ResolveContractTask task)
		{
			var criteria = new API.SymbolLookupCriteria
			{
				SearchText = task.Symbol,
				Mode = SymbolLookupMode.ExactMatch,
				DesiredResultCount = 1
			};
			// The task is registered before the request goes out, so a reply can always find it.
			_resolveContracts[criteria.ID] = task;
			Client.SymbolLookup(criteria);
			return criteria.ToMaybe();
		}

		void Global_OnSymbolLookupReceived(API.SymbolLookupCriteria symbolLookup, API.ContractList contracts)
		{
			ResolveContractTask task;
			// Replies without a pending task, such as stopped lookups or ones cleared on
			// disconnect, are ignored.
			if (!_resolveContracts.TryGetValue(symbolLookup.ID, out task)) 
				return;

			// The entry is removed before the handler runs, so each lookup completes at most once
			// even if the handler starts a new lookup.
			_resolveContracts.Remove(symbolLookup.ID);

			// Only the first contract of a non-empty reply is passed on.
			if (contracts.Count > 0)
			{
				task.Handler(contracts.First);
				return;
			}

			if (task.OrNearest || string.IsNullOrEmpty(task.BaseSymbol)) {
				task.Handler(null);
				return;
			}

			InitiateBaseSymbolLookup(task);
		}

		private Maybe<API.SymbolLookupCriteria> InitiateBaseSymbolLookup(ResolveContractTask task)
		{
			if (string.IsNullOrEmpty(task.BaseSymbol))
			{
				// With no base symbol the handler receives null later through BeginInvoke rather
				// than within this call.
				var c = task.Handler;
				Singleton<InvokeControl>.Instance.BeginInvoke(c, new object[] { null });
				return Maybe<API.SymbolLookupCriteria>.None;
			}
			task.OrNearest = true;
			// Searches base contracts for the given base symbol in expiration mode, asking for a
			// single result.
			var criteria = new API.SymbolLookupCriteria
			{
				SearchText = task.BaseSymbol,
				ByBaseContractsOnly = true,
				DesiredResultCount = 1,
				Mode = SymbolLookupMode.Expiration
			};
			_resolveContracts[criteria.ID] = task;
			Client.SymbolLookup(criteria);
			return criteria.ToMaybe();
		}
		#endregion

		#region Positions
		private readonly Dictionary<PositionKey, SimpleExitStrategy> _exitStrategies = new Dictionary<PositionKey, SimpleExitStrategy>();

		/// <summary>
		/// Identifies a position by its account or block spec together with an exit contract key.
		/// Equals compares both values, while the hash uses only the contract key, so equal keys
		/// always share a hash.
		/// </summary>
		class PositionKey
		{
			private readonly API.IAccountOrBlock _aorB;
			private readonly string _contractKey;

			private PositionKey(string contractKey, API.IAccountOrBlock aorB)
			{
				_contractKey = contractKey;
				_aorB = aorB;
			}

			public PositionKey(API.IPositionWrapper position) : 
				this(PositionExitContractKey.Create(position), position.Account)
			{
			}

			public PositionKey(API.Order order) : 
				this(PositionExitContractKey.Create(order),
				order.AllocationBlock != null ?
				(IAccountOrBlock)new AccountOrBlock(order.AllocationBlock) :
				new AccountOrBlock(order.Account))
			{
			}

			private string Spec { get { return _aorB.Spec; } }

			public override string ToString()
			{
				return string.Format("SPEC: {0}, CKEY: {1}", Spec, _contractKey);
			}

			public override int GetHashCode()
			{
				return _contractKey.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				var pk = obj as PositionKey;
				return pk != null && 
				       this.Spec == pk.Spec &&
				       this._contractKey == pk._contractKey;
			}
		}
		#endregion

		private Set<string> _exitAllRestrictedAccounts;

		public bool IsExitAllRestricted(IEnumerable<API.Account> accounts)
		{
			if (accounts == null) throw new ArgumentNullException("accounts");

			// The restricted list is read from the "exitAllRestrictedAccounts" setting once and
			// cached. Entries are split on ';' or ',', empty entries are skipped and each is
			// lowercased, so "A;b,,C" yields a, b and c.
			if (_exitAllRestrictedAccounts == null)
			{
				_exitAllRestrictedAccounts = new Set<string>();
				var owners = 
					(ConfigurationManager.AppSettings["exitAllRestrictedAccounts"] ?? string.Empty)
					.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (var owner in owners)
					_exitAllRestrictedAccounts.Add(owner.ToLower());
			}

			// The comparison ignores case; an empty account list returns false.
			return accounts.Any(
				acc => _exitAllRestrictedAccounts.Contains(acc.Spec.ToLower())
				);
		}
	}
}
