/*
 * Base WinForms panel for order tickets: it builds the header from ticket type, asset class and
 * account, fills template combos, and keeps live price subscriptions for the contracts chosen in
 * its contract lookups. OnLoad registers each lookup from ContractSelectorsForSubscription and
 * gives it a matching slot in _lastSubsribed, and a selection change swaps the subscription held
 * in that slot. OnShow and OnHide must alternate, because the _shown flag throws on a repeated
 * show or hide; together they start and stop the subscriptions, the login handler and the
 * account-change handler. A subscribed contract with no current price is tracked by symbol until
 * the global price event reports one, and then OnPriceAvailable runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.Strategies;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using TORLAFEN.Utils;
using TORLAFEN.API.UI.Controls.OrderTicket;
using TORLAFEN.Data;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.API.UI
{
    public class MultiAssetTicket:BasePanel
    {
        /// <summary>
        /// Scratch object reused by IsEqualsOrders to convert each draft before comparing it; every
        /// call overwrites it, so it carries nothing between calls.
        /// </summary>
        private readonly OrderDraftSerializable _orderSpec = new OrderDraftSerializable();
        /// <summary>
        /// Parallel to _lastSubsribed: entry i of that list holds the contract currently subscribed
        /// for lookup i, or null. OnLoad appends to both together, and SubscribePrice depends on
        /// this when it indexes by IndexOf(sender).
        /// </summary>
        private readonly List<ContractLookup> _contractLookups = new List<ContractLookup>();
        private readonly List<Contract> _lastSubsribed = new List<Contract>();
        /// <summary>
        /// Symbols of subscribed contracts that had no CurrentPrice yet. The global OnPriceChanged
        /// handler stays attached only while this list is non-empty. Two lookups on the same symbol
        /// share one entry.
        /// </summary>
        private readonly List<string> _awaitingPriceContracts = new List<string>();
        
        protected readonly ContractResolver _contractResolver = new ContractResolver();
        protected AssetPolicyType _uiAssetClass;
        /// <summary>
        /// _shown enforces show/hide alternation; _isFirstShown makes OnFirstShown run once per
        /// instance.
        /// </summary>
        private bool _shown;
        private bool _isFirstShown;
        /// <summary>
        /// Parent captured at show time, so OnHide detaches from the same AccountSelector it
        /// attached to.
        /// </summary>
        private OrderEntry _orderEntry;

        public virtual bool IsEnabled
        {
            get { return true; }
        }
        /// <summary>
        /// Walks up the Parent chain to the nearest OrderEntry ancestor, or null when the panel
        /// isn't hosted in one; it is recomputed on every access.
        /// </summary>
        protected OrderEntry OrderEntry
        {
            get 
			{
                for (var control = Parent; control != null; control = control.Parent)
                {
                    if (control is OrderEntry)
                        return control as OrderEntry;
                }
                return null;
            }
        }

        protected string HeaderTextBase
        {
            get
            {
				// With asset A and ticket type T, a Complex ticket reads "A T Order Entry" and any
				// other type reads "T A Order Entry", each part localized.
				return String.Format(
					TicketType == UITicketType.Complex ? "{1} {0} {2}" : "{0} {1} {2}",
					Resources.Localize(TicketType), Resources.Localize(CurrentAsset), Resources.Localize("Order Entry")
				);
            }
        }
		protected virtual string GetHeaderText()
		{
			return HeaderTextBase;
		}


        /// <summary>
        /// Uses the base text directly, bypassing any subclass override of GetHeaderText, whereas
        /// UpdateHeaderText goes through the override.
        /// </summary>
        protected void ClearHeaderText()
        {
            HeaderText = HeaderTextBase;
        }

        protected void UpdateHeaderText()
        {
			HeaderText = GetHeaderText();
        }

        public virtual UITicketType TicketType { get{ return UITicketType.Standard; } }
		public virtual String TicketProperty { get; set; }
		public virtual bool CustomOptionType { get { return false; } }
        public virtual StrategyType TicketStrategyType { get; set; }
		public virtual IEnumerable<StrategyType> GetValidStrategyTypes()
		{
			yield break;
		}

        public virtual string[] AvailableTicketProperties { get { return new string [0]; } }
        public AssetPolicyType CurrentAsset { get { return _uiAssetClass; } }
        public AssetClassConditions.IAssetPolicy AssetPolicy { get { return AssetClassConditions.GetPolicy(_uiAssetClass); } }
		public virtual IEnumerable<AssetPolicyType> SupportedUIAssets
		{
			get
			{
				yield return _uiAssetClass;
			}
		}

		public virtual void SetUIAssetClass(AssetPolicyType assetClass)
        {
            _uiAssetClass = assetClass;
            // The header includes the asset class, so it is rebuilt whenever the class changes.
            UpdateHeaderText();
        }

		protected virtual int GetDefaultQty(Contract contract)
        {
            OrderDefault def = Global.GlobalConfig.OrderDefaults[_uiAssetClass];
            // If no default is configured for the asset class, GTX falls back to
            // Global.DefaultGTXQuantity and every other class to Global.DefaultQuantity; the
            // result is then passed with the contract to Favorites.GetDefaultQty.
            int qty = def == null ? (_uiAssetClass == AssetPolicyType.GTX ? Global.DefaultGTXQuantity : Global.DefaultQuantity) : def.Qty;
            return Global.GlobalConfig.Favorites.GetDefaultQty(contract, qty);
        }

		protected virtual bool IsContractSupported(Contract contract)
        {
			// A contract is supported only when its own policy type equals the ticket's asset
			// class.
			return AssetClassConditions.GetPolicy(contract).Type == _uiAssetClass;
        }

        protected void FillTemplates<T>(IList<T> lst, TORLAFEN.UI.Actions.Action actTemplates, ComboBox templateCombo) where T : MultiAssetTemplate
        {
			// The action receives the full list, but the combo shows only templates of the current
			// asset class; clearing selection and text leaves no template chosen.
			actTemplates.Cases = lst;
			templateCombo.Items.Clear();
            foreach (T template in lst)
                if (template.UIAssetClass == _uiAssetClass)
                    templateCombo.Items.Add(template);
			templateCombo.SelectedValue = null;
			templateCombo.Text = "";
        }

        protected string GetTemplateName(List <string> lst, string defName)
        {
            // Sorts the caller's list in place.
            lst.Sort();
            do
            {
                defName = InputBox.ExecuteLocalized("Save Template", "Select or enter template name:", defName, lst);
                if (String.IsNullOrEmpty(defName)) return null;
            } while (lst.Contains(defName) && !MessageDialog.ConfirmLocalized(FindForm(), "Template with same name already exists.\r\nOverwrite existing template?", null, true));
            return defName;
        }

		protected string GetTemplateName<T>(List<T> lst, string defName) where T : MultiAssetTemplate
		{
		    return GetTemplateName(GetTemplateNames(lst), defName);
		}

        /// <summary>
        /// Returns only the names for the current asset class, so a same-named template of another
        /// class does not trigger the overwrite prompt in GetTemplateName.
        /// </summary>
        protected List<string> GetTemplateNames<T>(List<T> lst) where T : MultiAssetTemplate
		{
            var names = new List<string>();
            foreach (var template in lst)
                if (template.UIAssetClass == CurrentAsset)
                    names.Add(template.Name);
            return names;
        }
        
		protected bool IsEqualsOrders(OrderDraftSerializable[] orderDraftSpecs, OrderDraft[] orderDrafts)
		{
			if (orderDraftSpecs == null) throw new ArgumentNullException("orderDraftSpecs");
			if (orderDrafts == null) throw new ArgumentNullException("orderDrafts");
			// Iterates over orderDrafts, so orderDraftSpecs needs at least as many entries or
			// indexing throws; extra specs are ignored. Each draft is converted into the shared
			// _orderSpec and compared with Equals.
			for (int i = 0; i < orderDrafts.Length; ++i)
			{
				_orderSpec.FromDraft(orderDrafts[i]);
				if (!_orderSpec.Equals(orderDraftSpecs[i])) return false;
			}
			return true;
		}

        protected bool IsEqualsOrders(OrderDraftSerializable[] orderDraftSpecs, OrderDraftSerializable[] orderDraftSpecs2)
        {
            // Same length rule as above: the first array needs at least as many entries as the
            // second, and neither array is null-checked.
            for (int i = 0; i < orderDraftSpecs2.Length; ++i)
            {
                if (!orderDraftSpecs[i].Equals(orderDraftSpecs2[i])) return false;
            }
            return true;
        }

        internal virtual void OnTicketHide(OrderEntry orderEntry)
        {
		}

        internal virtual void OnTicketShow(OrderEntry orderEntry)
        {
		}

		internal virtual void OnTicketToolBarVisibleChanged(bool visible)
		{
		    OnToolBarVisibleChanged(visible);
            // Lets the hosting OrderEntry recompute its minimum size after the toolbar's height
            // changes.
            if (OrderEntry != null)
                OrderEntry.UpdateMinSize(this);
        }

        protected void SetBidAsk(IOCOTicket ticket, int leg, bool isBid)
        {
            Contract contract = ticket.ContractCombo(leg).SelectedValue;
            ticket.SideCombo(leg).SelectedValue = APITools.GetSide(contract, isBid);
            // An At order is switched to Limit before the bid or ask is copied into both the limit
            // and aux price editors; prices are left alone when the contract or its price is
            // missing.
            if (ticket.OrderTypeCombo(leg).SelectedValue == OrderType.At) ticket.OrderTypeCombo(leg).SelectedValue = OrderType.Limit;
            if (contract != null && contract.CurrentPrice != null)
                ticket.PedLimit(leg).Price = ticket.PedAux(leg).Price = isBid ? contract.CurrentPrice.BidPrice : contract.CurrentPrice.AskPrice;
        }

		protected NewOrderDraft GetDefaultDraft(Contract contract)
		{
			return Global.GlobalConfig.OrderDefaults.CreateDraft(_uiAssetClass, contract);
		}

		protected NewOrderDraft GetDefaultDraft()
		{
			return Global.GlobalConfig.OrderDefaults.CreateDraft(_uiAssetClass);
		}

		protected void UpdateMinWidth(int width)
		{
			// Changes only the width and keeps the current minimum height.
			MinimumSize = new System.Drawing.Size(width, MinimumSize.Height);
			if (OrderEntry != null) OrderEntry.UpdateMinSize(this);
		}

        protected internal override void OnShow()
        {
            // OnFirstShown runs before base.OnShow, once per instance.
            if (!_isFirstShown)
            {
                OnFirstShown();
                _isFirstShown = true;
            }
            base.OnShow();
            StartTicketPriceSubscription();
            AssertShowStatus();
			// Re-applying the current asset class refreshes the header text.
			SetUIAssetClass(CurrentAsset);
            var orderEntry = OrderEntry;
            _orderEntry = null;
            if (orderEntry != null)
            {
                _orderEntry = orderEntry;
                // The handler is attached before FireSelectedAccountChanged so this ticket
                // receives that call.
                orderEntry.AccountSelector.SelectedAccountChanged += OnSelectedAccountChanged;
                orderEntry.AccountSelector.FireSelectedAccountChanged();
            }
        }

        protected virtual void OnSelectedAccountChanged(IAccountOrBlock accountOrBlock)
        {
            UpdateHeaderText();
        }

        protected virtual void OnFirstShown()
        {}
        
        /// <summary>
        /// Reverses OnShow: it detaches the account handler, clears _shown, unsubscribes prices and
        /// the login handler, and stops the contract resolver.
        /// </summary>
        protected internal override void OnHide()
        {
            if (_orderEntry != null)
            {
                _orderEntry.AccountSelector.SelectedAccountChanged -= OnSelectedAccountChanged;
            }
            AssertHideStatus();
            StopTicketPriceSubscription();
            _contractResolver.StopAll();
            base.OnHide();
        }

        private void AssertShowStatus()
        {
            if (_shown)
                throw new Exception("internal error: ticket already shown");
            _shown = true;
            Console.WriteLine(this + " is shown");
        }

        private void AssertHideStatus()
        {
            if (!_shown)
                throw new Exception("internal error: already hidden");
            _shown = false;
            Console.WriteLine(this + " is hidden");
        }

        /// <summary>
        /// Subclasses yield the lookups whose selections should be price-subscribed; OnLoad reads
        /// it once, so lookups added later are not tracked.
        /// </summary>
        protected virtual IEnumerable<ContractLookup> ContractSelectorsForSubscription { get { yield break; } }

        protected IEnumerable<Contract> SubscribedContracts { get { foreach (Contract c in _lastSubsribed) if (c != null) yield return c; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (var spec in ContractSelectorsForSubscription)
            {
                spec.SelectedValueChanged += contractLookup_SelectedValueChanged;
                _contractLookups.Add(spec);
                _lastSubsribed.Add(null);
            }
        }

        /// <summary>
        /// Detaches the selection handlers that OnLoad attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_contractLookups != null)
            {
                foreach (var spec in _contractLookups)
                    spec.SelectedValueChanged -= contractLookup_SelectedValueChanged;
            }
            base.Dispose(disposing);
        }

        private void contractLookup_SelectedValueChanged(object sender, EventArgs e)
        {
            // The sender's position in _contractLookups gives its slot in _lastSubsribed.
            SubscribePrice(((ContractLookup)sender).SelectedValue, _contractLookups.IndexOf((ContractLookup)sender));
        }

        /// <summary>
        /// Example: slot holds A and the user selects B, so A is unsubscribed and no longer
        /// awaited, B is subscribed and awaited if it has no price, and the slot becomes B.
        /// Reselecting A returns early, so no duplicate subscribe.
        /// </summary>
        private void SubscribePrice(Contract value, int idx)
        {
            if (_lastSubsribed[idx] == value) return;
            if (_lastSubsribed[idx] != null)
            {
                TORLAFENClient.Global.Unsubscribe(_lastSubsribed[idx]);
                Console.WriteLine("Ticket unsubscribed from price: " + _lastSubsribed[idx].Symbol);
                StopResolvePrice(_lastSubsribed[idx]);
            }
            if (value != null)
            {
                TORLAFENClient.Global.Subscribe(value, false);
                Console.WriteLine("Ticket subscribed on price: " + value.Symbol);
                ResolvePrice(value);
            }
            _lastSubsribed[idx] = value;
        }

        private void ResolvePrice(Contract contract)
        {
            // Contracts that already have a price are never awaited, and a symbol is added only
            // once.
            if (contract.CurrentPrice == null && !_awaitingPriceContracts.Contains(contract.Symbol))
            {
                Console.WriteLine("Waiting price for: " + contract.Symbol);
                _awaitingPriceContracts.Add(contract.Symbol);
                // The handler is attached only on the transition from zero to one awaited symbol,
                // so it is never attached twice.
                if (_awaitingPriceContracts.Count == 1)
                {
                    TORLAFENClient.Global.OnPriceChanged += GlobalOnPriceChanged;
                    Console.WriteLine("Listening prices by {0} started", HeaderText);
                }
            }
        }

        private void StopResolvePrice(Contract contract)
        {
            if (_awaitingPriceContracts.Contains(contract.Symbol))
            {
                Console.WriteLine("Waiting price for: " + contract.Symbol + " stopped.");
                _awaitingPriceContracts.Remove(contract.Symbol);
                // The handler is detached only when the last awaited symbol is removed, matching
                // the attach in ResolvePrice.
                if (_awaitingPriceContracts.Count == 0)
                {
                    TORLAFENClient.Global.OnPriceChanged -= GlobalOnPriceChanged;
                    Console.WriteLine("Listening prices by {0} stopped", HeaderText);
                }
            }
        }

        /// <summary>
        /// Runs on whichever thread raises the event; BeginInvoke marshals OnPriceAvailable onto
        /// the control's thread. Calling StopResolvePrice first means each awaited symbol triggers
        /// at most once.
        /// </summary>
        private void GlobalOnPriceChanged(Contract contract, Price price)
        {
            if (_awaitingPriceContracts.Contains(contract.Symbol))
            {
                Console.WriteLine("Price available for: " + contract.Symbol);
                StopResolvePrice(contract);
                BeginInvoke(new System.Action<Contract>(OnPriceAvailable), contract);
            }
        }

        protected virtual void OnPriceAvailable(Contract contract)
        {
        }

        private void StartTicketPriceSubscription()
        {
            // After every login completes, Resubscribe restores the stored subscriptions; if
            // already connected, they are restored now.
            TORLAFENClient.Global.OnLoginComplete += GlobalOnLoginComplete;
            if (TORLAFENClient.Global.CompleteConnected)
                Resubscribe();
        }

        /// <summary>
        /// Unsubscribes but keeps the contracts in _lastSubsribed, so the next OnShow can
        /// resubscribe them.
        /// </summary>
        private void StopTicketPriceSubscription()
        {
            foreach (var contract in _lastSubsribed)
                if (contract != null)
                {
                    TORLAFENClient.Global.Unsubscribe(contract);
                    Console.WriteLine("Ticket unsubscribed from price: " + contract.Symbol);
                    StopResolvePrice(contract);
                }
            TORLAFENClient.Global.OnLoginComplete -= GlobalOnLoginComplete;
        }

        /// <summary>
        /// Subscribes every stored contract again and waits for the price of any that still have
        /// none.
        /// </summary>
        private void Resubscribe()
        {
            foreach (var contract in _lastSubsribed)
                if (contract != null)
                {
                    TORLAFENClient.Global.Subscribe(contract, false);
                    Console.WriteLine("Ticket subscribed on price: " + contract.Symbol);
                    ResolvePrice(contract);
                }
        }

        private void GlobalOnLoginComplete()
        {
            Resubscribe();
        }

        /// <summary>
        /// -1 means the ticket has no legs.
        /// </summary>
        internal virtual int LegCount { get { return -1; } }

        /// <summary>
        /// Puts the contract into the given 1-based leg. OrderEntry.SetLeg calls it only for legs up
        /// to LegCount, so a ticket without legs (LegCount -1) is never asked.
        /// </summary>
        internal virtual void SetLegContract(int leg, Contract contract)
        {
        }

        protected int GetExtQty(QuantityExtEditor quantityExtEditor, OrderDraftSerializable draft)
        {
            return GetExtQty(quantityExtEditor, draft.ResolvedContract, draft.Type, draft.Price, draft.Price2);
        }

        protected int GetExtQty(QuantityExtEditor quantityExtEditor, OrderDraft draft)
        {
            return GetExtQty(quantityExtEditor, draft.Contract, draft.Type, draft.Price, draft.Price2);
        }

        private int GetExtQty(QuantityExtEditor quantityExtEditor, Contract contract, OrderType orderType, double price, double price2)
        {
            // When the editor is not in amount mode, Qty is truncated to a whole number of units.
            decimal dec = quantityExtEditor.Qty;
            if (!quantityExtEditor.IsAmount)
                return (int)dec;
            // In amount mode, Qty is money divided by a unit price: Limit uses price, Stop uses
            // price2, and any other type uses the contract's last price, or 0 when unknown.
            double priceForOrder;
            if (orderType == OrderType.Limit)
            {
                priceForOrder = price;
            }
            else if (orderType == OrderType.Stop)
            {
                priceForOrder = price2;
            }
            else
            {
                priceForOrder = contract == null || contract.CurrentPrice == null ? 0 : contract.CurrentPrice.LastPrice;
            }
            if (AssetClassConditions.GetPolicy(contract).Type == AssetPolicyType.EquityOptions)
                priceForOrder *= 100;
            // Example: amount 1000 at limit 25 gives 40; an EquityOptions contract at 2.5 is
            // scaled to 250 and gives 4. A non-positive price yields 0.
            return priceForOrder > 0 ? (int)Math.Floor((double)dec / priceForOrder) : 0;
        }
    }
}
