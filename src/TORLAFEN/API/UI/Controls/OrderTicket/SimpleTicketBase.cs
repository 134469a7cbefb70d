/*
 * Base order-ticket control whose virtual members return null, true or do nothing until a derived
 * ticket supplies the real contract selector, price boxes, draft and time editor. When the control
 * loads outside the designer, it subscribes to the global client's login-complete event, runs
 * LoginComplete at once if the client is already connected, and then refreshes the price controls.
 * Prices reach the two price boxes in one of two ways. They come either from a draft, which clears
 * the pending-update flag, or from the selected contract's live quote, which sets it. Because of
 * this, ContractPriceAvailable refreshes the prices only after the live-quote path has been used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
    public class SimpleTicketBase : UserControl
    {
        protected AssetPolicyType _uiAssetClass;
        /// <summary>
        /// Set by SetContractPrices and cleared by SetDraftPrices, so incoming quotes never
        /// overwrite prices that came from a draft.
        /// </summary>
        bool _needPriceUpdate;

        public SimpleTicketBase()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, false);
        }

        protected sealed override bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skipped in the designer and whenever there is no global client, so the designer
            // never touches the live connection.
            if ((DesignMode == false) && (TORLAFENClient.Global != null))
            {
                TORLAFENClient.Global.OnLoginComplete += LoginComplete;
                if (TORLAFENClient.Global.CompleteConnected)
                    LoginComplete();

                UpdatePriceControls();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((DesignMode == false) && (TORLAFENClient.Global != null))
            {
                // Unsubscribes so that the global client's event no longer refers to this control
                // after disposal.
                TORLAFENClient.Global.OnLoginComplete -= LoginComplete;
            }

            base.Dispose(disposing);
        }

        public virtual void ContractPriceAvailable(Contract contract)
        {
            // Compares the contract to the current selection and needs a ContractSelector
            // override; the base version returns null.
            if (_needPriceUpdate && (ContractSelector.SelectedValue == contract))
                SetContractPrices();
        }

		public event Action<Contract> ContractSelectionChanged;

        /// <summary>
        /// Will return the contract currently being used. Some tickets use multiple contracts, and this is the primary contract.
        /// </summary>
        public virtual ContractLookup ContractSelector { get { return null; } }

        /// <summary>
        /// Will return the primary/main price box containing the target price (NOT the stop price) to use in panIB ranges.
        /// </summary>
        public virtual PriceEditBox PedLimit { get { return null; } }

        /// <summary>
        /// Will return the auxillary price box to adjust all offset type tickets (stop price etc).
        /// </summary>
        public virtual PriceEditBox PedAux { get { return null; } }

        /// <summary>
        /// Will return true if the AdvancedTradingInstance is being used in a "buy" or "long" context (otherwise it is a sell or a short). 
        /// This is useful for adjusting prices to/from market prices by the current spread.
        /// </summary>
        public virtual bool IsBuy { get { return true; } }

        protected virtual void LoginComplete()
        {

        }

        protected virtual void UpdatePriceControls()
        {

        }

        protected virtual void OnContractSelectionChanged(Contract contract)
        {
            if (ContractSelectionChanged != null)
                ContractSelectionChanged(contract);
        }

        public bool IsValid
        {
            get
            {
                // Depends on a GetDraft override, because the base version returns null.
                return GetDraft().GetInvalidParts() == OrderParts.None;
            }
        }

        protected int GetDefaultQty(Contract contract)
        {
            // Uses the order-default quantity for the ticket's asset class, or
            // Global.DefaultQuantity when that class has no entry; favorites can then adjust it
            // for each contract.
            var defaults = Global.GlobalConfig.OrderDefaults;
            var orderDefault = defaults[_uiAssetClass];
            var defaultQty = orderDefault != null ? orderDefault.Qty : Global.DefaultQuantity;
            return Global.GlobalConfig.Favorites.GetDefaultQty(contract, defaultQty);
        }

        public virtual OrderDraft GetDraft()
        {
            return null;
        }

        public virtual void SetMultiplier(int qty)
        {

        }

        public void Initialize(OrderDraft draft) { Initialize(draft, false); }
        /// <summary>
        /// The single-argument overload passes false for setDraftPrice.
        /// </summary>
        public virtual void Initialize(OrderDraft draft, bool setDraftPrice)
        {
        }

        /// <summary>
        /// The draft is passed by ref so an override can replace it entirely.
        /// </summary>
        public virtual void SetOsmIcebergDraft(ref OrderDraft draft)
        {
        }

        public virtual void SetUIAssetClass(AssetPolicyType uiAssetClass)
        {
            _uiAssetClass = uiAssetClass;
        }

        protected void SetDraftPrices(OrderDraft draft)
        {
            _needPriceUpdate = false;
            SetPrices(draft.Contract, draft.Price, draft.Price2);
        }

        protected void SetContractPrices()
        {
            var price = 0.0;
            // The flag is set even when no contract or quote exists; in that case both boxes
            // receive 0.0.
            _needPriceUpdate = true;
            var contract = ContractSelector.SelectedValue;
            if ((contract != null) && (contract.CurrentPrice != null))
                price = GetPrice(contract);

            SetPrices(contract, price, price);
        }

        protected double GetPrice(Contract contract)
        {
            // A buy uses the ask and a sell uses the bid, and a zero quote falls back to the last
            // price. For example, a buy with ask 0.0 and last 101.5 gives 101.5. The caller must
            // make sure CurrentPrice is not null.
            if (IsBuy)
            {
                if (contract.CurrentPrice.AskPrice == 0.0)
                    return contract.CurrentPrice.LastPrice;

                return contract.CurrentPrice.AskPrice;
            }
            else
            {
                if (contract.CurrentPrice.BidPrice == 0.0)
                    return contract.CurrentPrice.LastPrice;

                return contract.CurrentPrice.BidPrice;
            }
        }

        protected virtual void SetPrices(Contract contract, double price1, double price2)
        {
            if (contract == null)
            {
                // With no contract, both boxes use fixed parameters instead of ones taken from a
                // contract.
                PedLimit.setParameters(2, 0, 0.01, price1);
                PedAux.setParameters(2, 0, 0.01, price2);
                return;
            }

            PedLimit.setParameters(contract, price1);
            PedAux.setParameters(contract, price2);
        }

        protected virtual OrderTimeEditor OrderTimeEditor { get { return null; } }

        public virtual string Comments { get { return null; } set { } }

        public virtual bool CommentsEnabled { get { return false; } set { } }

        internal void GetRelatedOrderTime(out DateTime relatedStart, out DateTime relatedEnd)
        {
            // Both time methods need an OrderTimeEditor override, because the base version returns
            // null.
            OrderTimeEditor.GetRelatedOrderTime(out relatedStart, out relatedEnd);
        }

        internal void SetRelatedOrderTime(DateTime relatedStart, DateTime relatedEnd)
        {
            OrderTimeEditor.SetRelatedOrderTime(relatedStart, relatedEnd);
        }

        /// <summary>
        /// Will set up the ticket to use the chosen contract 
        /// </summary>
        /// <param name="contract"></param>
        public void SetContractInternal(Contract contract)
        {
            // The flag is raised only during the assignment, so code that checks it can tell this
            // selection apart from a user's. An existing selection is never replaced.
            _internalContractSet = true;
            if (ContractSelector.SelectedValue == null)
                ContractSelector.SelectedValue = contract;

            _internalContractSet = false;
        }

        protected bool _internalContractSet;

        #region Designer Generated Code

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // SimpleTicketBase
            // 
            Name = "SimpleTicketBase";
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// An empty hook that derived tickets can override.
        /// </summary>
        internal virtual void OnShow() {}
    }
}
