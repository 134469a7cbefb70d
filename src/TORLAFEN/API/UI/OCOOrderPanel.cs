/*
 * Runs a two-leg OCO order ticket. Each leg has its own side, order type, contract, quantity and
 * price editors inside the embedded ticket control, while order flags, comments and order time are
 * shared by both legs. GetDraft reads a leg's editors into an OrderDraft and Initialize writes a
 * draft back, so transmitting, saving templates, the per-asset-class draft cache and the
 * template-match check in actionList_Update all use this pair. Edits made by code are bracketed by
 * SuspendMonitor and ResumeMonitor on the ticket update monitor, which calls
 * OcoTicketOnTicketChanged to enable transmit and save from IsValid. Leg prices come either from a
 * draft or from the contract's current quote, and OnPriceAvailable fills in legs still waiting for
 * a quote.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Controls.OrderTicket;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using Action=TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.API.UI
{
	[BusinessPanel("OCO Order Entry", TabHeader = "OCO", SuperCategory = "Order Tickets", MultipleMode = MultipleMode.Global, Order = 10)]
	[OCOEnabledPanel]
	public class OCOOrderPanel : MultiAssetTicket
	{
	    /// <summary>
	    /// Leg 1's contract as of the last SelectedContractChanged. Leg 2 follows leg 1 only while
	    /// it still holds this value, so a contract picked for leg 2 on its own is kept.
	    /// </summary>
	    private Contract _prevMainContractSelection;
        /// <summary>
        /// Legs are numbered from 1 to this count throughout, and per-leg arrays such as
        /// _needUpdatePrice are indexed with idx - 1.
        /// </summary>
        public const int OCOTicketLegCount = 2;
		
		/// <summary>
		/// True only while SetSelectedContractInternal assigns a contract, so that
		/// SelectedContractChanged skips reloading quote prices over prices that a draft supplies.
		/// </summary>
		private bool _internalContractSet;
	    /// <summary>
	    /// Per leg, true when its prices came from the contract quote (0 if no quote had arrived)
	    /// and false once a draft supplied them. OnPriceAvailable refreshes only the legs still
	    /// marked true.
	    /// </summary>
	    private readonly bool[] _needUpdatePrice = new bool[OCOTicketLegCount];
        /// <summary>
        /// Ticket contents per asset class. SaveDraft stores them when the class is switched away
        /// and LoadDraft restores them when it is switched back.
        /// </summary>
        private readonly SortedList<AssetPolicyType, OCOOrderTemplate> _safedDrafts =
            new SortedList<AssetPolicyType, OCOOrderTemplate>();
	    /// <summary>
	    /// Created in OnLoad. InitTicket, Clear, Initialize and SelectedContractChanged suspend and
	    /// resume it, so they need OnLoad to have run first.
	    /// </summary>
	    private TicketUpdateMonitor _ticketUpdateMonitor;

		private IContainer components;
		private ActionGroup groupOperations;
		private Action actTransmit;
		private Action actClear;
		private Button btnDeleteTemplate;
		private Button btnSaveTemplate;
		private ComboBox templateCombo;
		private Label label1;
		private Panel panel2;
		private Button button5;
		private Button button6;
		private Button button3;
		private Button button4;
		private Panel panel1;
		private Button btnClear;
		private Button btnTransmit;
		private ActionGroup groupQuickOrders;
		private Action actBuyStopOrLimit;
		private Action actBuyOrSellStop;
		private Action actSellStopOrLimit;
		private Action actBuyOrSellLimit;
		private ActionGroup groupTemplates;
		private Action actSaveTemplate;
		private Action actDeleteTemplate;
		private Action actTemplates;
		protected Panel pnlBottomButtons;
		private OCOTicket ocoTicket;

		/// <summary>
		/// Subscribed to Hub.SendOrder only while the panel is shown. While it is null, transmit
		/// and the quick-order actions stay disabled.
		/// </summary>
		public event SendOrderEvent ExtSendOrder;
		public event SnapshotEvent Snapshot;

		/// <summary>
		/// When IsTDM is true, the panel, the ticket and the minimum height all grow by the same 27
		/// pixels, so the ticket keeps its share of the panel.
		/// </summary>
		public OCOOrderPanel()
		{
			InitializeComponent();
			Init();
		    if (TORLAFEN.UI.Classes.ControlHelper.IsTDM())
		    {
		        Height += 27;
		        ocoTicket.Height += 27;
                MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + 27);
		    }
		}

		/// <summary>
		/// Legs are reached through this interface so derived panels can supply another ticket;
		/// SetRightBorder still sizes the ocoTicket field directly.
		/// </summary>
		protected virtual IOCOTicket Ticket
		{
		    get { return ocoTicket; }
		}

		public override UITicketType TicketType
		{
		    get { return UITicketType.OCO; }
		}

		/// <summary>
		/// Yields one contract selector for each leg, 1 through TicketLegCount.
		/// </summary>
		protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription
		{
			get
			{
				for (int i = 1; i <= TicketLegCount; i++)
					yield return Ticket.ContractCombo(i);
			}
		}

		private void Init()
		{
			ClearHeaderText();
			DoubleBuffered = true;
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
		}

		/// <summary>
		/// The monitor must exist before InitTicket and Clear suspend it. LoginComplete is
		/// subscribed and is also called directly when the client is already connected, so max
		/// quantities are set whether login finishes before or after load. Clear runs only once an
		/// account is selected.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
            _ticketUpdateMonitor = new TicketUpdateMonitor(ocoTicket, OcoTicketOnTicketChanged);
			base.OnLoad(e);
			if (!DesignMode)
			{
				TORLAFENClient.Global.OnLoginComplete += LoginComplete;

				InitTicket();

				if (TORLAFENClient.Global.CompleteConnected)
				{
					LoginComplete();
				}

				if (Hub != null && Hub.SelectedAccount != null && Hub.SelectedAccount.Value != null)
				{
					Clear();
				}
			}
		}

		/// <summary>
		/// Sides and types are reset to index 0 before their change handlers are attached, so the
		/// resets do not trigger them. Only leg 1's contract combo gets a handler, so only leg 1
		/// drives SelectedContractChanged.
		/// </summary>
		private void InitTicket()
		{
            _ticketUpdateMonitor.SuspendMonitor();

			for (int i = 1; i <= OCOTicketLegCount; ++i)
			{
				Ticket.SideCombo(i).SelectedIndex = 0;
				Ticket.SideCombo(i).SelectedIndexChanged += cbSellBuy_SelectedIndexChanged;
				Ticket.OrderTypeCombo(i).SelectedIndex = 0;
				Ticket.OrderTypeCombo(i).SelectedIndexChanged += orderTypeCombo_SelectedIndexChanged;
				UpdatePriceControlsLayout(i);
			}

			Ticket.ContractCombo(1).SelectedValueChanged += ContractComboSelectedValueChanged;

			_ticketUpdateMonitor.ResumeMonitor();
		}

		/// <summary>
		/// Falls back to the first order type for any leg whose type combo has no selection (index
		/// -1).
		/// </summary>
		private void ValdateOrderType()
		{
			for (int i = 1; i <= OCOTicketLegCount; i++)
			{
				OrderTypeCombo orderTypeCombo = Ticket.OrderTypeCombo(i);
				if (orderTypeCombo.SelectedIndex == -1)
					orderTypeCombo.SelectedIndex = 0;
			}
		}

		private void FillTemplates()
		{
			FillTemplates(Global.GlobalConfig.OCOTemplates.List, actTemplates, templateCombo);
		}

		private void LoginComplete()
		{
			for (int i = 1; i <= OCOTicketLegCount; ++i)
			{
				Ticket.UpdateMaxQty(i);
			}
		}

		/// <summary>
		/// The bottom button panel is shown exactly when the toolbar is hidden.
		/// </summary>
		protected internal override void OnToolBarVisibleChanged(bool visible)
		{
			pnlBottomButtons.Visible = !visible;
		}

		/// <summary>
		/// Each subscription here is removed in OnHide. While the panel is shown, the hub's
		/// contract selection is pushed into the legs, and ExtSendOrder becomes non-null, which
		/// lets actionList_Update enable the actions.
		/// </summary>
		protected internal override void OnShow()
		{
            base.OnShow();
            Hub.SelectedContract.OnPropertyChanged += SelectedHubContractChanged;
            ExtSendOrder += Hub.SendOrder;
            ValdateOrderType();
            var entry = OrderEntry;
            if (entry != null)
                entry.IsAccountOrBlockReadOnly = false;
		}

        protected internal override void OnHide()
        {
            Hub.SelectedContract.OnPropertyChanged -= SelectedHubContractChanged;
            ExtSendOrder -= Hub.SendOrder;
            ClearHeaderText();
            base.OnHide();
        }

        /// <summary>
        /// Sets each leg's quantity multiplier to the account or block's minimum quantity for that
        /// leg's current draft. A null selection leaves the multipliers unchanged.
        /// </summary>
        protected override void OnSelectedAccountChanged(IAccountOrBlock accountOrBlock)
		{
            base.OnSelectedAccountChanged(accountOrBlock);
            if (accountOrBlock == null)
				return;

            var maob = MultiAssetAccountOrBlock.Get(accountOrBlock);
			for (int i = 1; i <= OCOTicketLegCount; ++i)
				SetMultiplier(i, maob.GetMinQty(GetDraft(i)));
		}

		/// <summary>
		/// Copies a supported hub contract into every leg and then reloads every leg's price from
		/// quotes. Null or unsupported contracts are ignored.
		/// </summary>
		private void SelectedHubContractChanged(Contract value)
		{
		    if ((value == null) || !IsContractSupported(value)) return;
		    for (int i = 1; i <= TicketLegCount; i++)
		        Ticket.ContractCombo(i).SelectedValue = value;
		    SetContractPrices();
		}

		/// <summary>
		/// Fills in the default quantity only when the leg's quantity is empty, so a quantity the
		/// user typed survives a contract change.
		/// </summary>
		private void SetDefQty(int idx, Contract contract)
		{
			if (Ticket.IsQtyEmpty(idx))
				Ticket.SetQty(idx, GetDefaultQty(contract));
		}

		/// <summary>
		/// Both legs must share an asset class. They are confirmed and sent together as one OCO
		/// pair. Declining the confirmation leaves the ticket unchanged, and Clear runs only when
		/// the global ClearOrder option is on.
		/// </summary>
		private void actTransmit_Click(object sender, EventArgs e)
		{
			OrderDraft draft1 = GetDraft(1);
			OrderDraft draft2 = GetDraft(2);

			if (AssetClassConditions.GetAssetClass(draft1.Contract) != AssetClassConditions.GetAssetClass(draft2.Contract))
			{
				MessageDialog.AlertLocalized(FindForm(), "Contracts of diffrent asset classes cannot be commingled in OCO");
				return;
			}
            
			if (Hub.ConfirmOrders("OCO", new[] { draft1, draft2 }))
			{
				Hub.SendOCOOrders(false, new[] { draft1, draft2 });

				if (Global.GlobalConfig.ClearOrder)
				{
					Clear();
				}
			}
		}

		/// <summary>
		/// Fills both legs for a quick-order action, with prices reloaded from quotes. The
		/// buy-or-sell actions give leg 1 the opening buy side and leg 2 the opening sell side,
		/// both with the same type. The stop-or-limit actions give both legs one side, with leg 1 a
		/// stop market and leg 2 a limit. For example, actSellStopOrLimit produces a sell stop
		/// market on leg 1 and a sell limit on leg 2.
		/// </summary>
		private void OnRapidAction(object sender, EventArgs e)
		{
			for (int i = 1; i <= OCOTicketLegCount; ++i)
			{
				var draft = GetDraft(i);
				// A leg without a contract takes the hub's currently selected contract.
				if (draft.Contract == null)
				    draft.Contract = (Contract)Hub.SelectedContract;

				// Buy for first
				if (sender == actBuyOrSellLimit)
				{
					if (i==1)
						draft.Side = APITools.GetOpenSide(_uiAssetClass, true);
					else
						draft.Side = APITools.GetOpenSide(_uiAssetClass, false);
					draft.Type = OrderType.Limit;
				}

				if (sender == actBuyOrSellStop)
                {
                    if (i == 1)
                        draft.Side = APITools.GetOpenSide(_uiAssetClass, true);
                    else
                        draft.Side = APITools.GetOpenSide(_uiAssetClass, false);
                    draft.Type = OrderType.StopMarket;
				}

				if (sender == actBuyStopOrLimit)
				{
					draft.Side = APITools.GetOpenSide(_uiAssetClass, true);
					if (i == 1)
						draft.Type = OrderType.StopMarket;
					else
						draft.Type = OrderType.Limit;
				}

				if (sender == actSellStopOrLimit)
				{
					draft.Side = APITools.GetOpenSide(_uiAssetClass, false);
					if (i == 1)
						draft.Type = OrderType.StopMarket;
					else
						draft.Type = OrderType.Limit;
				}

				// Leg 2 always takes leg 1's combo contract, which Initialize set on the previous
				// pass of this loop.
				if (i != 1)
				    draft.Contract = Ticket.ContractCombo(1).SelectedValue;

			    // Passing false loads the prices from current quotes rather than from the draft.
			    Initialize(draft, i, false);

                if (draft.Contract != null && Snapshot != null && draft.Contract.CurrentPrice != null)
					Snapshot(draft.Contract);
            }
		}

	    /// <summary>
	    /// Rebuilds both drafts on every read. The ticket is valid only when neither draft reports
	    /// an invalid part.
	    /// </summary>
	    public bool IsValid
		{
			get { return GetDraft(1).GetInvalidParts() == OrderParts.None && GetDraft(2).GetInvalidParts() == OrderParts.None; }
		}

		/// <summary>
		/// Called by the ticket update monitor. Transmit also needs a completed connection and a
		/// send subscriber, while saving a template needs only valid legs.
		/// </summary>
		private void OcoTicketOnTicketChanged(object sender, EventArgs eventArgs)
		{
			bool extEventConnected = TORLAFENClient.Global.CompleteConnected;
			bool connected = ExtSendOrder != null && extEventConnected;
			actTransmit.Enabled = connected && IsValid;
			actSaveTemplate.Enabled = btnSaveTemplate.Enabled = IsValid;
		}

		/// <summary>
		/// Runs on each action list update. It enables the quick orders and Clear according to the
		/// connection state, and labels the quick orders with the asset class's short names for its
		/// opening buy and sell sides.
		/// </summary>
		private void actionList_Update(object sender, EventArgs e)
		{
			bool extEventConnected = TORLAFENClient.Global.CompleteConnected;
			actBuyStopOrLimit.Enabled = actBuyOrSellStop.Enabled = actSellStopOrLimit.Enabled = actBuyOrSellLimit.Enabled = actClear.Enabled =
				ExtSendOrder != null && extEventConnected;
			string buy = AssetPolicy.OrderSideShortFormatter.Format(APITools.GetOpenSide(_uiAssetClass, true));
			string sell = AssetPolicy.OrderSideShortFormatter.Format(APITools.GetOpenSide(_uiAssetClass, false));
			actBuyStopOrLimit.Text = Resources.Localize("{0} Stop or Limit", buy);
			actBuyOrSellStop.Text = Resources.Localize("{0} or {1} Stop", buy, sell);
			actSellStopOrLimit.Text = Resources.Localize("{0} Stop or Limit", sell);
			actBuyOrSellLimit.Text = Resources.Localize("{0} or {1} Limit", buy, sell);

			templateCombo.Enabled = extEventConnected;
			actDeleteTemplate.Enabled = btnDeleteTemplate.Enabled = templateCombo.Items.Count > 0;

			// Drops the template selection once the legs no longer match it. The check is skipped
			// while the list is open or while a template contract is still resolving, because the
			// legs may not be complete yet.
			if (templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !_contractResolver.InProgress)
			{
				var tmpl = templateCombo.SelectedItem as OCOOrderTemplate;
				if (!IsEqualsOrders(tmpl.OrderSpecs, new[] { GetDraft(1), GetDraft(2) }))
				{
					templateCombo.SelectedItem = null;
				}
			}
		}

		private Hub Hub
		{
            get { return Hub.Instance; }
		}

		/// <summary>
		/// Resets every leg to the default draft. When the current asset class has no order
		/// defaults, each leg is also forced to the first type and side, the global default
		/// quantity, zero prices and drip volume, and no contract. The shared order time is cleared
		/// last.
		/// </summary>
		protected virtual void Clear()
		{
            _ticketUpdateMonitor.SuspendMonitor();
			ClearHeaderText();
			for (int i = 1; i <= TicketLegCount; ++i)
			{
				Initialize(GetDefaultDraft(), i, false);
			}

			if (Global.GlobalConfig.OrderDefaults[_uiAssetClass] == null)
			{
				for (int i = 1; i <= TicketLegCount; ++i)
				{
					Ticket.OrderTypeCombo(i).SelectedIndex = 0;
					Ticket.SideCombo(i).SelectedIndex = 0;
					// GTX uses its own default quantity; every other class uses
					// Global.DefaultQuantity.
					Ticket.SetQty(i, _uiAssetClass == AssetPolicyType.GTX ? Global.DefaultGTXQuantity : Global.DefaultQuantity);
					Ticket.OrderFlagsCombo.SelectedIndex = 0;
					Ticket.PedLimit(i).Price = 0;
					Ticket.GetFactor(i).Price = 0;
					Ticket.QeDripQty(i).Value = 0;
				    
                    Ticket.ContractCombo(i).SelectedValue = null;
				}
			}

			Ticket.OrderTimeEditor.Clear();
            _ticketUpdateMonitor.ResumeMonitor();
		}

		private void actNewOrder_Click(object sender, EventArgs e)
		{
			Clear();
		}

		/// <summary>
		/// Needs a subscriber on ExtSendOrder, which is present only between OnShow and OnHide.
		/// </summary>
		protected virtual Order SendOrder(OrderDraft draft)
		{
			return ExtSendOrder(draft);
		}

		/// <summary>
		/// Writes a draft into leg idx. The multiplier is the allocation block's total lots with a
		/// floor of 1 (a block of 0 lots, or no block, gives 1). The contract is set through
		/// SetSelectedContractInternal so the leg-1 handler does not reprice. With setDraftPrice
		/// false, SetContractPrices reprices every leg, so initializing leg 2 also reprices leg 1.
		/// </summary>
		private void Initialize(OrderDraft draft, int idx, bool setDraftPrice)
		{
            _ticketUpdateMonitor.SuspendMonitor();
			Ticket.SideCombo(idx).SelectedValue = draft.Side;
			int mult = 1;
			if (draft.AllocationBlock != null)
				mult = Math.Max(1, draft.AllocationBlock.TotalLots);
			SetMultiplier(idx, mult);
			Ticket.SetQty(idx, draft.Quantity);
			SetSelectedContractInternal(idx, draft.Contract);
			Ticket.OrderTypeCombo(idx).SelectedValue = draft.Type;
			Ticket.OrderFlagsCombo.InitEditor(draft);
			
            if (setDraftPrice)
				SetDraftPrice(draft, idx);
			else
				SetContractPrices();

		    var orderFlagsCombo = Ticket.OrderFlagsCombo;
		    Ticket.SideCombo(idx).Enabled = Ticket.ContractCombo(idx).Enabled = orderFlagsCombo.Enabled = true;

		    UpdateHeaderText();
            _ticketUpdateMonitor.ResumeMonitor();
		}

		private void SetMultiplier(int idx, int mult)
		{
			Ticket.SetMultiplier(idx, mult);
		}

		/// <summary>
		/// Clears the leg's flag so that a later quote does not overwrite prices that came from the
		/// draft.
		/// </summary>
		private void SetDraftPrice(OrderDraft draft, int idx)
		{
			_needUpdatePrice[idx - 1] = false;
			SetPrices(draft.Contract, idx, draft.Price, draft.Price2);
		}

		private void SetContractPrices()
		{
			for (int i = 1; i <= TicketLegCount; i++)
				SetContractPrice(i);
		}

		/// <summary>
		/// A buy leg takes the ask price and a sell leg takes the bid price, each falling back to
		/// the last price when it is 0. For example, a buy with ask 0 and last 101.5 gets 101.5.
		/// With no contract or no quote the price is 0, and the leg stays marked so
		/// OnPriceAvailable can retry. The limit and aux editors get the same value.
		/// </summary>
		private void SetContractPrice(int idx)
		{
			_needUpdatePrice[idx - 1] = true;
			Contract c = Ticket.ContractCombo(idx).SelectedValue;
			double price = 0;
			if (c != null && c.CurrentPrice != null)
			{
				price = Tools.IsBuySide(Ticket.SideCombo(idx).SelectedValue)
							? ((c.CurrentPrice.AskPrice != 0) ? c.CurrentPrice.AskPrice : c.CurrentPrice.LastPrice)
							: ((c.CurrentPrice.BidPrice != 0) ? c.CurrentPrice.BidPrice : c.CurrentPrice.LastPrice);
			}
			SetPrices(c, idx, price, price);
		}

		/// <summary>
		/// Without a contract, the three editors get fixed fallback parameters and the factor
		/// resets to 0. With a contract, they take the contract's settings and the factor keeps its
		/// current value. Compound and TAS contracts allow limit and aux prices down to -1000000;
		/// other contracts are floored at the tick size. Every editor then tracks the contract,
		/// including a null one.
		/// </summary>
		private void SetPrices(TORLAFEN.API.Contract contract, int idx, double price1, double price2)
		{
			Ticket.GetFactor(idx).SetMinValueToTickSize(contract);
			if (contract == null)
			{
				Ticket.PedLimit(idx).SetParameters(2, 0, 0.01, price1);
				Ticket.PedAux(idx).SetParameters(2, 0, 0.01, price2);
				Ticket.GetFactor(idx).SetParameters(2, 0, 0.01, 0);
			}
			else
			{
				Ticket.PedLimit(idx).setParameters(contract, price1);
				Ticket.PedAux(idx).setParameters(contract, price2);
				Ticket.GetFactor(idx).setParameters(contract, Ticket.GetFactor(idx).Price);
                if (contract.IsCompound || contract.IsTAS)
                {
                    Ticket.PedLimit(idx).MinValue = -1000000;
                    Ticket.PedAux(idx).MinValue = -1000000;
                }
                else
                {
                    Ticket.PedLimit(idx).MinValue = contract.TickSize;
                    Ticket.PedAux(idx).MinValue = contract.TickSize;
                }
			}

            Ticket.PedAux(idx).AssignTrackingContract(contract);
            Ticket.PedLimit(idx).AssignTrackingContract(contract);
            Ticket.GetFactor(idx).AssignTrackingContract(contract);
		}

		/// <summary>
		/// Reprices only the legs still waiting for a quote whose selected contract is the one that
		/// just got a price.
		/// </summary>
		protected override void OnPriceAvailable(Contract contract)
		{
			for (int i = 1; i <= TicketLegCount; ++i)
			{
				if (_needUpdatePrice[i - 1] && contract == Ticket.ContractCombo(i).SelectedValue)
					SetContractPrice(i);
			}
		}

		/// <summary>
		/// The order type's price count sets visibility: 0 hides the limit editor and its label, 1
		/// shows the limit editor, and 2 also shows the aux editor. Drip volume appears only for
		/// NQX_QuoteImprovement, where a value of 0 is raised to 1. The parameter label reads Limit
		/// when aux is shown, Volume for drip volume, and is empty otherwise.
		/// </summary>
		protected virtual void UpdatePriceControlsLayout(int idx)
		{
			OrderType orderType = Ticket.OrderTypeCombo(idx).SelectedValue;
			int priceCnt = OrderDraft.GetPriceCount(orderType);
			Ticket.PriceLabel(idx).Visible = Ticket.PedLimit(idx).Visible = priceCnt > 0;
			Ticket.PedAux(idx).Visible = priceCnt > 1;
			Ticket.QeDripQty(idx).Visible = orderType == OrderType.NQX_QuoteImprovement;
			var lbl = Ticket.ParamLabel(idx);
			lbl.Visible = Ticket.PedAux(idx).Visible || Ticket.QeDripQty(idx).Visible;
			if (Ticket.PedAux(idx).Visible)
				lbl.Text = "Limit";
			else if (Ticket.QeDripQty(idx).Visible)
			{
				lbl.Text = "Volume";
				if ((Ticket.QeDripQty(idx).Value == 0 && Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.NQX_QuoteImprovement))
					Ticket.QeDripQty(idx).Value = 1;	
			}
			else
				lbl.Text = string.Empty;
            // The factor editor and its label are shown only for the two TheStreet cross types.
            // They sit at aux's left edge for the market cross and 3 pixels right of aux for the
            // limit cross.
            if (Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TheStreetLimitCross ||
                Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TheStreetMarketCross)
            {
                if (Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TheStreetMarketCross)
                    Ticket.GetFactor(idx).Left = Ticket.GetFactorLabel(idx).Left = Ticket.PedAux(idx).Left;
                else
                    Ticket.GetFactor(idx).Left = Ticket.GetFactorLabel(idx).Left = Ticket.PedAux(idx).Right + 3;
                Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = true;
            }
            else
                Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = false;
		}

		/// <summary>
		/// Builds a new draft from leg idx and returns null in design mode. Flags, comments and
		/// order time come from the shared editors, so both legs carry the same values. Iceberg
		/// data is set only when drip volume is visible and the type is NQX_QuoteImprovement;
		/// otherwise the extra data is cleared. TS data is taken from the factor editor only while
		/// it is visible.
		/// </summary>
		protected virtual OrderDraft GetDraft(int idx)
		{
			if (DesignMode)
				return null;

			OrderDraft draft = TORLAFENClient.Global.CreateDraft();
			draft.Side = Ticket.SideCombo(idx).SelectedValue;
			draft.Contract = Ticket.ContractCombo(idx).SelectedValue;
			draft.Quantity = Ticket.GetQty(idx);
			draft.Type = Ticket.OrderTypeCombo(idx).SelectedValue;
			Ticket.OrderFlagsCombo.FillOrder(draft);
			draft.Price = Ticket.PedLimit(idx).Price;
			draft.Price2 = Ticket.PedAux(idx).Price;
			Hub.SetAccount(draft, OrderEntry?.AccountOrBlock);
			if (Ticket.QeDripQty(idx).Visible)
			{
				if (draft.Type == OrderType.NQX_QuoteImprovement)
				{
					draft.SetIcebergData(Ticket.QeDripQty(idx).Value);
				}
				else
					draft.ClearExtData();
			}
			else
				draft.ClearExtData();

			if (Ticket.GetFactor(idx).Visible)
                Hub.SetTSData(draft, draft.Contract, Ticket.GetFactor(idx).Price);

			draft.Comments = Ticket.Comments;
			Ticket.OrderTimeEditor.FillOrder(draft);

			return draft;
		}

		/// <summary>
		/// Finds the leg whose side combo fired. A side change switches between ask and bid, so
		/// that leg's price is reloaded.
		/// </summary>
		private void cbSellBuy_SelectedIndexChanged(object sender, EventArgs e)
		{
			int i = GetIndex(idx1 => Ticket.SideCombo(idx1) == sender);
			SetContractPrice(i);
		}

		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			int i = GetIndex(idx1 => Ticket.OrderTypeCombo(idx1) == sender);
			UpdatePriceControlsLayout(i);
			UpdateRightBorder();
		}

		/// <summary>
		/// Takes the widest right edge among the visible per-leg editors, starting from leg 1's
		/// type combo, and adds a 4-pixel margin.
		/// </summary>
		private void UpdateRightBorder()
		{
		    int right = Ticket.OrderTypeCombo(1).Right;
			for (int i = 1; i <= TicketLegCount; ++i)
			{
				foreach(Control c in new Control[]
				{
					Ticket.OrderTypeCombo(i),
					Ticket.PedLimit(i),
					Ticket.PedAux(i),
                    Ticket.GetFactor(i),
					Ticket.QeDripQty(i)
				})
				{
					if (c.Visible)
						right = Math.Max(right, c.Right);
				}
			}

			SetRightBorder(right + 4);
		}

		/// <summary>
		/// The ticket is never narrower than the bottom panel or the ticket's own minimum width.
		/// </summary>
		protected virtual void SetRightBorder(int right)
		{
			ocoTicket.Width = Math.Max(right, Math.Max(pnlBottomButtons.Width, Ticket.MinWidth));
			UpdateMinWidth(ocoTicket.Width);
		}

		private void ContractComboSelectedValueChanged(object sender, EventArgs e)
		{
			SelectedContractChanged();
		}

		/// <summary>
		/// Runs when leg 1's contract changes. Both legs are repriced unless the contract was set
		/// internally, and leg 1 gets a default quantity if its quantity is empty.
		/// </summary>
		protected virtual void SelectedContractChanged()
		{
            _ticketUpdateMonitor.SuspendMonitor();
            UpdateHeaderText();
			if (!_internalContractSet)
			{
				SetContractPrice(1);
				SetContractPrice(2);
			}

			SetDefQty(1, Ticket.ContractCombo(1).SelectedValue);
		    var contract = Ticket.ContractCombo(1).SelectedValue;
		    // When leg 1's exchange is named CFE, any leg on TheStreetMarketCross first moves to
		    // index 0, and Market plus TheStreetMarketCross are passed to UpdateAssetClass.
		    // Otherwise only Market is passed.
		    if ((contract != null) && (contract.Exchange.Name == "CFE"))
                for (int i = 1; i <= OCOTicketLegCount; i++)
                {
                    if (Ticket.OrderTypeCombo(i).SelectedValue == OrderType.TheStreetMarketCross)
                        Ticket.OrderTypeCombo(i).SelectedIndex = 0;
                    Ticket.OrderTypeCombo(i).UpdateAssetClass(AssetPolicy, new OrderType[]
                    {
                        OrderType.Market,
                        OrderType.TheStreetMarketCross
                    });
                }
			else
            for (int i = 1; i <= OCOTicketLegCount; i++)
                Ticket.OrderTypeCombo(i).UpdateAssetClass(AssetPolicy, new OrderType[] { OrderType.Market });

		    // Leg 2 follows leg 1 only if it still held leg 1's previous contract. For example,
		    // with both legs on X, changing leg 1 to Y moves leg 2 to Y. If leg 2 was on Z, it
		    // stays on Z.
		    if (Ticket.ContractCombo(2).SelectedValue == _prevMainContractSelection)
		        Ticket.ContractCombo(2).SelectedValue = Ticket.ContractCombo(1).SelectedValue;
            _prevMainContractSelection = Ticket.ContractCombo(1).SelectedValue;
            _ticketUpdateMonitor.ResumeMonitor();
		}

		/// <summary>
		/// Returns the first leg, 1 through TicketLegCount, that matches. It throws
		/// ArgumentException when the sender belongs to no leg.
		/// </summary>
		private int GetIndex(Predicate<int> check)
		{
			for (int i = 1; i <= TicketLegCount; ++i)
			{
				if (check(i))
					return i;
			}
			throw new ArgumentException("no such index");
		}

		/// <summary>
		/// The flag is true only around this assignment, so SelectedContractChanged sees it only
		/// when this assignment raises it.
		/// </summary>
		private void SetSelectedContractInternal(int idx, Contract contract)
		{
			_internalContractSet = true;
			Ticket.ContractCombo(idx).SelectedValue = contract;
			_internalContractSet = false;
		}

		/// <summary>
		/// ind is the 1-based leg. The default serializes the draft as is.
		/// </summary>
		public virtual OrderDraftSerializable CreateOrderDraftSerializable(int ind , OrderDraft draft)
		{
			return new OrderDraftSerializable(draft);
		}
		
		/// <summary>
		/// Does nothing here. LoadTemplate calls it for each leg after Initialize.
		/// </summary>
		public virtual void InitializeFromOrderDraftSerializable(int ind, OrderDraftSerializable draft)
		{			
		}

		/// <summary>
		/// The suggested name is the selected template's name, or both drafts joined by "/". An
		/// empty or cancelled name saves nothing. Otherwise the template is stored under the
		/// current UI asset class with the related order time, and the combo is refilled and
		/// reselected by that name.
		/// </summary>
		private void SaveTemplate(OCOOrderTemplate orderTemplate)
		{
			OrderDraft draft1 = GetDraft(1);
			OrderDraft draft2 = GetDraft(2);
			string defaultName = orderTemplate != null ? orderTemplate.ToString() : draft1.ToString() + "/" + draft2.ToString();
			string name = GetTemplateName(Global.GlobalConfig.OCOTemplates.List, defaultName);
			if (!string.IsNullOrEmpty(name))
			{
				DateTime orderStartTime, orderEndTime;
				Ticket.OrderTimeEditor.GetRelatedOrderTime(out orderStartTime, out orderEndTime);
				var draftSerializable1 = CreateOrderDraftSerializable(1, draft1);
                var draftSerializable2 = CreateOrderDraftSerializable(2, draft2);
                Global.GlobalConfig.OCOTemplates.SetTemplate(name, new[] { draftSerializable1, draftSerializable2 }, _uiAssetClass, orderStartTime, orderEndTime);
				FillTemplates();

				templateCombo.SelectedItem = Global.GlobalConfig.OCOTemplates.GetTemplate(name, CurrentAsset);
			}
		}

		private void actSaveTemplate_Click(object sender, EventArgs e)
		{
			SaveTemplate(templateCombo.SelectedItem as OCOOrderTemplate);
		}

		/// <summary>
		/// Offers the sorted template names with the current template preselected, and removes the
		/// chosen name from the current asset's templates.
		/// </summary>
		private void actDeleteTemplate_Click(object sender, EventArgs e)
		{
			List<string> list = GetTemplateNames(Global.GlobalConfig.OCOTemplates.List);
			list.Sort();
			string selected = string.Empty;
			if (templateCombo.SelectedItem != null)
				selected = templateCombo.SelectedItem.ToString();
			string name = InputBox.ExecuteLocalized("Remove Template", "Select template:", selected, list, true);
			if (!string.IsNullOrEmpty(name))
			{
				Global.GlobalConfig.OCOTemplates.RemoveTemplate(name, CurrentAsset);
				FillTemplates();
			}
		}

		private void actTemplates_CaseClick(Action sender, object Case)
		{
			LoadTemplate((OCOOrderTemplate)Case);
		}

		/// <summary>
		/// Clears the ticket first, then fills each leg with the template draft's own prices. A leg
		/// whose contract is not yet known starts resolving, and TemplateContractResolved fills it
		/// in later. The related order time is restored last.
		/// </summary>
		private void LoadTemplate(OCOOrderTemplate ot)
		{
			actNewOrder_Click(null, EventArgs.Empty);

			var drafts = ot.CreateDrafts();
			for (int i = 0; i < drafts.Length; ++i)
			{
			    Hub.SetAccount(drafts[i]);
				Initialize(drafts[i], i + 1, true);
				InitializeFromOrderDraftSerializable(i + 1, ot.OrderSpecs[i]);
				if (drafts[i].Contract == null)
					ot.OrderSpecs[i].ResolveContracts(true, c => TemplateContractResolved(c, ot));
			}
			Ticket.OrderTimeEditor.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);
		}

		private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (templateCombo.SelectedItem != null)
				LoadTemplate((OCOOrderTemplate)templateCombo.SelectedItem);
		}

		/// <summary>
		/// Finds the leg by reference to the resolved spec and fills it only if its combo is still
		/// empty, so a contract picked in the meantime is kept. The internal set keeps the template
		/// prices.
		/// </summary>
		private void TemplateContractResolved(OrderDraftSerializable c, OCOOrderTemplate ot)
		{
			for (int i = 0; i < ot.OrdersCount; ++i)
			{
				if (ReferenceEquals(ot.OrderSpecs[i], c) && Ticket.ContractCombo(i + 1).SelectedValue == null)
				{
					SetSelectedContractInternal(i + 1, c.ResolvedContract);
					break;
				}
			}
		}

		/// <summary>
		/// Repeated headers appear once. Legs with headers A and A give "base (A)", legs A and B
		/// give "base (A, B)", and two empty headers give just the base text.
		/// </summary>
		protected override string GetHeaderText()
		{
			var c = Ticket.ContractCombo(1).SelectedValue;
			var c2 = Ticket.ContractCombo(2).SelectedValue;

			var name1 = APITools.GetContractTicketHeader(c);
			var name2 = APITools.GetContractTicketHeader(c2);
			if (name1 == name2)
				name2 = string.Empty;

			var name = name1 + ((name2 != string.Empty && name1 != string.Empty) ? ", " : string.Empty) + name2;
			return !string.IsNullOrEmpty(name) ? string.Format("{0} ({1})",base.GetHeaderText(), name) : base.GetHeaderText();
		}

		public override IEnumerable<AssetPolicyType> SupportedUIAssets
		{
			get { return new[] { AssetPolicyType.Forex, AssetPolicyType.Futures }; }
		}

		/// <summary>
		/// On a real class change, the legs are saved under the old class before the base switches
		/// and restored, or cleared, after the combos are rebuilt for the new class. Each contract
		/// filter keeps only OCO-capable kinds, an existing side selection is carried over, and the
		/// limit floor is 0 for Forex and -1000000 otherwise.
		/// </summary>
		public override void SetUIAssetClass(AssetPolicyType assetClass)
		{
			bool classChanged = _uiAssetClass != assetClass;
			if (classChanged)
				SaveDraft(_uiAssetClass);

			base.SetUIAssetClass(assetClass);

		    Ticket.OrderFlagsCombo.UpdateAssetClass(AssetPolicy, TicketType);
		    for (int i = 1; i <= OCOTicketLegCount; i++)
			{
				Ticket.ContractCombo(i).ContractKindFilter = GetExcludeOCOContractKinds(AssetPolicy.ContractKinds);
				OrderSide? side = (Ticket.SideCombo(i).SelectedIndex > -1) ? Ticket.SideCombo(i).SelectedValue : default(OrderSide?);
				Ticket.SideCombo(i).UpdateAssetClass(AssetPolicy);
				if (side != null)
                    Ticket.SideCombo(i).SelectedValue = side.Value;
				Ticket.OrderTypeCombo(i).UpdateAssetClass(AssetPolicy, new [] { OrderType.Market });
			    Ticket.PedLimit(i).MinValue = assetClass == AssetPolicyType.Forex ? 0 : -1000000;
			}

			Ticket.QtyEditor.UpdateAssetClass(_uiAssetClass, null);

			if (classChanged)
				LoadDraft(_uiAssetClass);

			FillTemplates();
		}

		/// <summary>
		/// Keeps the kinds whose asset policy has OCO set, in input order. Empty input gives an
		/// empty list.
		/// </summary>
		public static List<ContractKind> GetExcludeOCOContractKinds(IEnumerable<ContractKind> all)
		{
			var list = new List<ContractKind>();
			foreach (ContractKind kind in all)
			{
				if (AssetClassConditions.GetPolicy(kind).OCO)
					list.Add(kind);
			}
			return list;
		}

		/// <summary>
		/// Restores both legs with their saved prices and related order time. Without a saved entry
		/// for the class, the ticket is cleared.
		/// </summary>
		private void LoadDraft(AssetPolicyType _uiAssetClass)
		{
			if (_safedDrafts.ContainsKey(_uiAssetClass))
			{
				var template = _safedDrafts[_uiAssetClass];

				var drafts = template.CreateDrafts();
				for (int i = 0; i < drafts.Length; ++i)
				{
					Initialize(drafts[i], i + 1, true);
				}
				Ticket.OrderTimeEditor.SetRelatedOrderTime(template.RelatedOrderStartTime, template.RelatedOrderEndTime);
			}
			else
			{
				Clear();
			}
		}

		/// <summary>
		/// Saves only when both drafts are NewOrderDraft instances. Otherwise any earlier entry for
		/// the class is removed, so LoadDraft clears the ticket instead of restoring older
		/// contents.
		/// </summary>
		private void SaveDraft(AssetPolicyType uiAssetClass)
		{
		    var newDraft1 = GetDraft(1) as NewOrderDraft;
		    var newDraft2 = GetDraft(2) as NewOrderDraft;
            if (newDraft1 != null && newDraft2 != null)
			{
				DateTime orderStartTime, orderEndTime;
				Ticket.OrderTimeEditor.GetRelatedOrderTime(out orderStartTime, out orderEndTime);
				_safedDrafts[uiAssetClass] = new OCOOrderTemplate
				{
					OrderSpecs = new [] { new OrderDraftSerializable(newDraft1), new OrderDraftSerializable(newDraft2) },
					RelatedOrderStartTime = orderStartTime,
					RelatedOrderEndTime = orderEndTime
				};
			}
			else
				_safedDrafts.Remove(uiAssetClass);
		}

		protected virtual int TicketLegCount
		{
			get { return OCOTicketLegCount; }
		}

		/// <summary>
		/// Reports a single leg to the base class, while TicketLegCount drives the two legs in this
		/// panel.
		/// </summary>
		internal override int LegCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// leg is used directly as the 1-based combo index, and unsupported contracts are ignored.
		/// </summary>
		internal override void SetLegContract(int leg, Contract contract)
		{
			if (IsContractSupported(contract))
                Ticket.ContractCombo(leg).SelectedValue = contract;
		}

		/// <summary>
		/// Removes the handler from the global client's login event, which would otherwise keep
		/// referring to this panel after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !DesignMode)
				TORLAFENClient.Global.OnLoginComplete -= LoginComplete;
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Binds each bottom button to its action by name through actionList.SetAction. Shortcuts
		/// are set on the actions: F12 transmits, F8 clears, and F3 to F6 run the quick orders.
		/// Save and delete template start disabled until the update handlers enable them. The
		/// ticket's comment defaults to "OCO", which GetDraft copies into both drafts.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(OCOOrderPanel));
			groupOperations = new ActionGroup();
			actTransmit = new Action();
			actClear = new Action();
			pnlBottomButtons = new Panel();
			btnDeleteTemplate = new Button();
			btnSaveTemplate = new Button();
			templateCombo = new ComboBox();
			label1 = new Label();
			panel2 = new Panel();
			button5 = new Button();
			button6 = new Button();
			button3 = new Button();
			button4 = new Button();
			panel1 = new Panel();
			btnClear = new Button();
			btnTransmit = new Button();
			groupQuickOrders = new ActionGroup();
			actBuyStopOrLimit = new Action();
			actBuyOrSellStop = new Action();
			actSellStopOrLimit = new Action();
			actBuyOrSellLimit = new Action();
			groupTemplates = new ActionGroup();
			actSaveTemplate = new Action();
			actDeleteTemplate = new Action();
			actTemplates = new Action();
			ocoTicket = new OCOTicket();
			((ISupportInitialize)actionList).BeginInit();
			pnlBottomButtons.SuspendLayout();
			SuspendLayout();
			// 
			// actionList
			// 
			actionList.ActionGroups.Add(groupOperations);
			actionList.ActionGroups.Add(groupQuickOrders);
			actionList.ActionGroups.Add(groupTemplates);
			actionList.Update += actionList_Update;
			// 
			// groupOperations
			// 
			groupOperations.Actions.AddRange(new Action[] { actTransmit, actClear });
			groupOperations.Name = "groupOperations";
			resources.ApplyResources(groupOperations, "groupOperations");
			// 
			// actTransmit
			// 
			actTransmit.Name = "actTransmit";
			actTransmit.Shortcut = Keys.F12;
			resources.ApplyResources(actTransmit, "actTransmit");
			actTransmit.Click += actTransmit_Click;
			// 
			// actClear
			// 
			actClear.Name = "actClear";
			actClear.Shortcut = Keys.F8;
			resources.ApplyResources(actClear, "actClear");
			actClear.Click += actNewOrder_Click;
			// 
			// pnlBottomButtons
			// 
			resources.ApplyResources(pnlBottomButtons, "pnlBottomButtons");
			pnlBottomButtons.Controls.Add(btnDeleteTemplate);
			pnlBottomButtons.Controls.Add(btnSaveTemplate);
			pnlBottomButtons.Controls.Add(templateCombo);
			pnlBottomButtons.Controls.Add(label1);
			pnlBottomButtons.Controls.Add(panel2);
			pnlBottomButtons.Controls.Add(button5);
			pnlBottomButtons.Controls.Add(button6);
			pnlBottomButtons.Controls.Add(button3);
			pnlBottomButtons.Controls.Add(button4);
			pnlBottomButtons.Controls.Add(panel1);
			pnlBottomButtons.Controls.Add(btnClear);
			pnlBottomButtons.Controls.Add(btnTransmit);
			pnlBottomButtons.Name = "pnlBottomButtons";
			// 
			// btnDeleteTemplate
			// 
			actionList.SetAction(btnDeleteTemplate, "actDeleteTemplate");
			resources.ApplyResources(btnDeleteTemplate, "btnDeleteTemplate");
			btnDeleteTemplate.Name = "btnDeleteTemplate";
			btnDeleteTemplate.UseVisualStyleBackColor = true;
			// 
			// btnSaveTemplate
			// 
			actionList.SetAction(btnSaveTemplate, "actSaveTemplate");
			resources.ApplyResources(btnSaveTemplate, "btnSaveTemplate");
			btnSaveTemplate.Name = "btnSaveTemplate";
			btnSaveTemplate.UseVisualStyleBackColor = true;
			// 
			// templateCombo
			// 
			templateCombo.FormattingEnabled = true;
			resources.ApplyResources(templateCombo, "templateCombo");
			templateCombo.Name = "templateCombo";
			templateCombo.SelectionChangeCommitted += templateCombo_SelectionChangeCommitted;
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// panel2
			// 
			panel2.BackColor = Color.Silver;
			resources.ApplyResources(panel2, "panel2");
			panel2.Name = "panel2";
			// 
			// button5
			// 
			actionList.SetAction(button5, "actBuyOrSellLimit");
			resources.ApplyResources(button5, "button5");
			button5.Name = "button5";
			button5.UseVisualStyleBackColor = true;
			// 
			// button6
			// 
			actionList.SetAction(button6, "actSellStopOrLimit");
			resources.ApplyResources(button6, "button6");
			button6.Name = "button6";
			button6.UseVisualStyleBackColor = true;
			// 
			// button3
			// 
			actionList.SetAction(button3, "actBuyOrSellStop");
			resources.ApplyResources(button3, "button3");
			button3.Name = "button3";
			button3.UseVisualStyleBackColor = true;
			// 
			// button4
			// 
			actionList.SetAction(button4, "actBuyStopOrLimit");
			resources.ApplyResources(button4, "button4");
			button4.Name = "button4";
			button4.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			panel1.BackColor = Color.Silver;
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// btnClear
			// 
			actionList.SetAction(btnClear, "actClear");
			resources.ApplyResources(btnClear, "btnClear");
			btnClear.Name = "btnClear";
			btnClear.UseVisualStyleBackColor = true;
			// 
			// btnTransmit
			// 
			actionList.SetAction(btnTransmit, "actTransmit");
			resources.ApplyResources(btnTransmit, "btnTransmit");
			btnTransmit.Name = "btnTransmit";
			btnTransmit.UseVisualStyleBackColor = true;
			// 
			// groupQuickOrders
			// 
			groupQuickOrders.Actions.AddRange(new Action[] { actBuyStopOrLimit, actBuyOrSellStop, actSellStopOrLimit, actBuyOrSellLimit });
			groupQuickOrders.Name = "groupQuickOrders";
			resources.ApplyResources(groupQuickOrders, "groupQuickOrders");
			// 
			// actBuyStopOrLimit
			// 
			actBuyStopOrLimit.Name = "actBuyStopOrLimit";
			actBuyStopOrLimit.Shortcut = Keys.F3;
			resources.ApplyResources(actBuyStopOrLimit, "actBuyStopOrLimit");
			actBuyStopOrLimit.Click += OnRapidAction;
			// 
			// actBuyOrSellStop
			// 
			actBuyOrSellStop.Name = "actBuyOrSellStop";
			actBuyOrSellStop.Shortcut = Keys.F5;
			resources.ApplyResources(actBuyOrSellStop, "actBuyOrSellStop");
			actBuyOrSellStop.Click += OnRapidAction;
			// 
			// actSellStopOrLimit
			// 
			actSellStopOrLimit.Name = "actSellStopOrLimit";
			actSellStopOrLimit.Shortcut = Keys.F4;
			resources.ApplyResources(actSellStopOrLimit, "actSellStopOrLimit");
			actSellStopOrLimit.Click += OnRapidAction;
			// 
			// actBuyOrSellLimit
			// 
			actBuyOrSellLimit.Name = "actBuyOrSellLimit";
			actBuyOrSellLimit.Shortcut = Keys.F6;
			resources.ApplyResources(actBuyOrSellLimit, "actBuyOrSellLimit");
			actBuyOrSellLimit.Click += OnRapidAction;
			// 
			// groupTemplates
			// 
			groupTemplates.Actions.AddRange(new Action[] { actSaveTemplate, actDeleteTemplate, actTemplates });
			groupTemplates.Name = "groupTemplates";
			resources.ApplyResources(groupTemplates, "groupTemplates");
			// 
			// actSaveTemplate
			// 
			actSaveTemplate.Enabled = false;
			actSaveTemplate.Name = "actSaveTemplate";
			resources.ApplyResources(actSaveTemplate, "actSaveTemplate");
			actSaveTemplate.Click += actSaveTemplate_Click;
			// 
			// actDeleteTemplate
			// 
			actDeleteTemplate.Enabled = false;
			actDeleteTemplate.Name = "actDeleteTemplate";
			resources.ApplyResources(actDeleteTemplate, "actDeleteTemplate");
			actDeleteTemplate.Click += actDeleteTemplate_Click;
			// 
			// actTemplates
			// 
			actTemplates.HasCases = true;
			actTemplates.Name = "actTemplates";
			resources.ApplyResources(actTemplates, "actTemplates");
			actTemplates.CaseClick += actTemplates_CaseClick;
			// 
			// ocoTicket
			// 
			ocoTicket.Comments = "OCO";
			resources.ApplyResources(ocoTicket, "ocoTicket");
			ocoTicket.Name = "ocoTicket";
			// 
			// OCOOrderPanel
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(ocoTicket);
			Controls.Add(pnlBottomButtons);
			MinimumSize = new Size(657, 277);
			Name = "OCOOrderPanel";
			((ISupportInitialize)actionList).EndInit();
			pnlBottomButtons.ResumeLayout(false);
			pnlBottomButtons.PerformLayout();
			ResumeLayout(false);
		}
	}
}
