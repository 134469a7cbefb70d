/*
 * Builds and sends a group of up to three linked orders from a three-leg ticket control. The
 * transmit path runs from the controls through GetDraft, then Hub.ConfirmOrders, then
 * Hub.SendLinkedOrders. The OCO checkbox decides whether leg 3 is included. Combo-box events keep
 * each leg's prices, layout, default quantity and allowed order types up to date. A
 * TicketUpdateMonitor calls OnTicketChanged so that Transmit and Save Template are enabled only
 * while the drafts are valid. Ticket contents can be saved as named templates, and they are also
 * kept per UI asset class so that switching class and back restores them.
 */
namespace TORLAFEN.API.UI
{
    [TORLAFEN.UI.Layout.BusinessPanelAttribute("OSO Order Entry", MultipleMode = (TORLAFEN.UI.Layout.MultipleMode)0, TabHeader = "OSO", SuperCategory = "Order Tickets", Order = 20)]
    [OSOEnabledPanelAttribute]
    public class OSOOrderPanel : MultiAssetTicket
    {
        /// <summary>
        /// Leg 1's contract before its latest change. When leg 1 changes, SelectedContractChanged
        /// moves legs 2 and 3 to the new contract only if they still show this value, so legs the
        /// user pointed elsewhere are left alone.
        /// </summary>
        private TORLAFEN.API.Contract _prevMainContractSelection;
        /// <summary>
        /// True only while SetSelectedContractInternal sets a combo. SelectedContractChanged then
        /// skips repricing from the market, so prices that came from a draft or template are not
        /// overwritten.
        /// </summary>
        private bool _internalContractSet;
        /// <summary>
        /// Created in OnLoad and suspended and resumed around bulk edits in InitTicket and
        /// Initialize. It must exist before either of those runs.
        /// </summary>
        private TORLAFEN.API.UI.Classes.TicketUpdateMonitor _ticketUpdateMonitor;
        /// <summary>
        /// Legs are numbered 1 to 3. Per-leg arrays such as _needUpdatePrice are indexed by leg
        /// minus 1.
        /// </summary>
        public const int OSOTicketLegCount = 3;
        private System.ComponentModel.IContainer components;
        private TORLAFEN.UI.Actions.ActionGroup groupOperations;
        private TORLAFEN.UI.Actions.Action actTransmit;
        private TORLAFEN.UI.Actions.Action actClear;
        private System.Windows.Forms.Button btnDeleteTemplate;
        private System.Windows.Forms.Button btnSaveTemplate;
        private System.Windows.Forms.ComboBox templateCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnTransmit;
        private TORLAFEN.UI.Actions.ActionGroup groupQuickOrders;
        private TORLAFEN.UI.Actions.Action actBuyBracket;
        private TORLAFEN.UI.Actions.Action actSellBracket;
        private TORLAFEN.UI.Actions.ActionGroup groupTemplates;
        private TORLAFEN.UI.Actions.Action actSaveTemplate;
        private TORLAFEN.UI.Actions.Action actDeleteTemplate;
        private TORLAFEN.UI.Actions.Action actTemplates;
        protected System.Windows.Forms.Panel pnlBottomButtons;
        private TORLAFEN.API.UI.Controls.OrderTicket.OSOTicket osoTicket;
        public event SendOrderEvent ExtSendOrder;
        public event SnapshotEvent Snapshot;
        /// <summary>
        /// Per leg, true after SetContractPrice filled prices from the market, so OnPriceAvailable
        /// refreshes the leg when a quote for its contract arrives. SetDraftPrice sets it to false
        /// so draft prices stay.
        /// </summary>
        private readonly bool[] _needUpdatePrice = new bool[OSOTicketLegCount];
        /// <summary>
        /// Ticket contents saved by SaveDraft under the asset class being left, and restored by
        /// LoadDraft when that class is selected again.
        /// </summary>
        private System.Collections.Generic.SortedList<AssetPolicyType, OSOOrderTemplate> _safedDrafts = new System.Collections.Generic.SortedList<AssetPolicyType, OSOOrderTemplate>();
        /// <summary>
        /// Builds the designer controls, then sets the header and drawing styles. When
        /// ControlHelper.IsTDM is true, the panel, the ticket control and the minimum height each
        /// grow by 27 pixels.
        /// </summary>
        public OSOOrderPanel()
        {
            InitializeComponent();
            Init();
            if (TORLAFEN.UI.Classes.ControlHelper.IsTDM())
            {
                this.Height += 27;
                osoTicket.Height += 27;
                this.MinimumSize = new System.Drawing.Size(this.MinimumSize.Width, this.MinimumSize.Height + 27);
            }
        }
        /// <summary>
        /// Virtual so a derived panel can supply another IOSOTicket. Every method in this class
        /// reaches the leg controls through it.
        /// </summary>
        protected virtual TORLAFEN.API.UI.Controls.OrderTicket.IOSOTicket Ticket
        {
            get
            {
                return osoTicket;
            }
        }
        public override UITicketType TicketType
        {
            get
            {
                return UITicketType.OSO;
            }
        }
        /// <summary>
        /// Yields the contract combo of each leg from 1 to TicketLegCount, lazily and in leg order.
        /// With the default count this gives three selectors.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<TORLAFEN.API.UI.Controls.ContractLookup> ContractSelectorsForSubscription
        {
            get
            {
                int leg = 1;
                while (leg <= TicketLegCount)
                {
                    yield return Ticket.ContractCombo(leg);
                    leg++;
                }
            }
        }
        /// <summary>
        /// Clears the header and turns on double buffering with transparent back colors disabled.
        /// </summary>
        private void Init()
        {
            ClearHeaderText();
            this.DoubleBuffered = true;
            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, false);
        }
        /// <summary>
        /// The monitor is created before base.OnLoad and InitTicket, because InitTicket suspends
        /// and resumes it. Outside design mode, LoginComplete is subscribed for later logins and
        /// also called directly when already connected, so maximum quantities are set either way.
        /// The ticket is cleared only when the hub has a selected account with a value.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            _ticketUpdateMonitor = new TORLAFEN.API.UI.Classes.TicketUpdateMonitor(osoTicket, OnTicketChanged);
            base.OnLoad(e);
            if (!this.DesignMode)
            {
                TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete += LoginComplete;
                InitTicket();
                if (TORLAFEN.API.TORLAFENClient.Global.CompleteConnected)
                    LoginComplete();
                if (Hub != null && Hub.SelectedAccount != null && Hub.SelectedAccount.Value != null)
                    Clear();
            }
        }
        /// <summary>
        /// Runs with the monitor suspended, so setting defaults does not call OnTicketChanged once
        /// per control. The OCO box is checked before its handler is attached, so this first check
        /// does not run OCOCheckBox_CheckedChanged.
        /// </summary>
        private void InitTicket()
        {
            _ticketUpdateMonitor.SuspendMonitor();
            Ticket.OCOCheckBox.Checked = true;
            Ticket.OCOCheckBox.CheckedChanged += OCOCheckBox_CheckedChanged;
            Ticket.OrderGroupingMethod.SelectedValue = TORLAFEN.Data.OSOGroupingMethod.NoGrouping;
            for (int leg = 1; leg <= OSOTicketLegCount; leg++)
            {
                // The side handler is attached before SelectedIndex is set, so that assignment can
                // already trigger a reprice of the leg.
                Ticket.SideCombo(leg).SelectedIndexChanged += cbSellBuy_SelectedIndexChanged;
                Ticket.SideCombo(leg).SelectedIndex = 0;
                // The order type is set before its handler is attached, so layout is done
                // explicitly by UpdatePriceControlsLayout below.
                Ticket.OrderTypeCombo(leg).SelectedIndex = 0;
                Ticket.OrderTypeCombo(leg).SelectedIndexChanged += orderTypeCombo_SelectedIndexChanged;
                Ticket.ContractCombo(leg).SelectedValueChanged += ContractComboSelectedValueChanged;
                UpdatePriceControlsLayout(leg);
            }
            _ticketUpdateMonitor.ResumeMonitor();
        }
        /// <summary>
        /// Applies the global OCO policy. When it forbids OCO, the checkbox is unchecked and
        /// hidden, and so is every control named with a trailing "3" in leg 3's container.
        /// </summary>
        public override void HideUnaccessible()
        {
            base.HideUnaccessible();
            Ticket.OrderFlagsCombo.UpdateAssetClass(this.AssetPolicy, TicketType);
            bool enableOCO = AssetClassConditions.GetGlobalPolicy().OCO;
            if (!enableOCO)
                Ticket.OCOCheckBox.Checked = false;
            Ticket.OCOCheckBox.Visible = enableOCO;
            foreach (System.Windows.Forms.Control ctrl in Ticket.GetFactor(3).Parent.Controls)
            {
                if (ctrl.Name.EndsWith("3"))
                    ctrl.Visible = enableOCO;
            }
            UpdatePriceControlsLayout(3);
            Ticket.UpdateQuotesLinkVisiblity();
            // The minimum height is the bottom of the last visible contract combo, plus the bottom
            // panel height, plus 5. For example, a leg 3 combo bottom of 180 with a 30-pixel panel
            // gives 215.
            var minConrolBottom = enableOCO ? Ticket.ContractCombo(3).Bottom : Ticket.ContractCombo(2).Bottom;
            this.MinimumSize = new System.Drawing.Size(this.MinimumSize.Width, this.pnlBottomButtons.Height + minConrolBottom + 5);
            TORLAFEN.UI.Layout.DockContainer.PropagateMinSize(this);
        }
        private void FillTemplates()
        {
            this.FillTemplates<OSOOrderTemplate>(Global.GlobalConfig.OSOTemplates.List, actTemplates, templateCombo);
        }
        /// <summary>
        /// Refreshes each leg's maximum quantity once the login completes.
        /// </summary>
        private void LoginComplete()
        {
            for (int i = 1; i <= OSOTicketLegCount; i++)
            {
                Ticket.UpdateMaxQty(i);
            }
        }
        /// <summary>
        /// The bottom buttons are bound to the same actions as the toolbar, so they are hidden
        /// while the toolbar is visible.
        /// </summary>
        protected internal override void OnToolBarVisibleChanged(bool visible)
        {
            pnlBottomButtons.Visible = !visible;
        }
        /// <summary>
        /// Subscribes to hub contract changes and routes ExtSendOrder to Hub.SendOrder. OnHide
        /// undoes both, so ExtSendOrder has this handler only while the panel is shown, and the
        /// canTransmit checks depend on that.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            Hub.SelectedContract.OnPropertyChanged += SelectedHubContractChanged;
            ExtSendOrder += this.Hub.SendOrder;
            OrderEntry oe = OrderEntry;
            if (oe != null)
                oe.IsAccountOrBlockReadOnly = false;
        }
        /// <summary>
        /// Does nothing for a null account. Otherwise each leg's quantity multiplier becomes the
        /// account's minimum quantity for that leg's selected contract.
        /// </summary>
        protected override void OnSelectedAccountChanged(TORLAFEN.API.IAccountOrBlock accountOrBlock)
        {
            base.OnSelectedAccountChanged(accountOrBlock);
            if (accountOrBlock != null)
            {
                TORLAFEN.API.IMultiAssetAccountOrBlock maab = MultiAssetAccountOrBlock.Get(accountOrBlock);
                for (int i = 1; i <= OSOTicketLegCount; i++)
                {
                    SetMultiplier(i, maab.GetMinQty(Ticket.ContractCombo(i).SelectedValue));
                }
            }
        }
        protected internal override void OnHide()
        {
            Hub.SelectedContract.OnPropertyChanged -= SelectedHubContractChanged;
            ExtSendOrder -= this.Hub.SendOrder;
            ClearHeaderText();
            base.OnHide();
        }
        /// <summary>
        /// Ignores null or unsupported contracts. Otherwise it puts the hub's contract on every
        /// leg, reprices all legs from the market and updates OCO availability for that contract.
        /// </summary>
        private void SelectedHubContractChanged(TORLAFEN.API.Contract value)
        {
            if (value == null || !IsContractSupported(value))
                return;
            for (int leg = 1; leg <= TicketLegCount; leg++)
            {
                Ticket.ContractCombo(leg).SelectedValue = value;
            }
            SetContractPrices();
            OnFirstLegContractChanged(value);
        }
        /// <summary>
        /// Fills the default quantity only into an empty quantity field, so a quantity the user
        /// typed survives a contract change.
        /// </summary>
        private void SetDefQty(int idx, TORLAFEN.API.Contract contract)
        {
            if (Ticket.IsQtyEmpty(idx))
                Ticket.SetQty(idx, GetDefaultQty(contract));
        }
        /// <summary>
        /// Enables OCO only when the contract's asset policy allows it, and unchecks the box when
        /// it does not. SelectedContractChanged calls this with leg 2's contract.
        /// </summary>
        private void OnFirstLegContractChanged(TORLAFEN.API.Contract value)
        {
            bool canAssignOCO = AssetClassConditions.GetPolicy(value).OCO;
            Ticket.OCOCheckBox.Enabled = canAssignOCO;
            if (!canAssignOCO)
                Ticket.OCOCheckBox.Checked = false;
        }
        /// <summary>
        /// Leg 3 takes part only when the OCO box is checked, visible and enabled at once. Legs 2
        /// and 3 must then share an asset class, or an alert is shown and nothing is sent.
        /// </summary>
        private void actTransmit_Click(object sender, System.EventArgs e)
        {
            bool hasThirdLeg = Ticket.OCOCheckBox.Checked && Ticket.OCOCheckBox.Visible && Ticket.OCOCheckBox.Enabled;
            bool ordersConfirmed;
            if (hasThirdLeg)
            {
                var secondLeg = this.GetDraft(2);
                var thirdLeg = this.GetDraft(3);
                if (AssetClassConditions.GetAssetClass(secondLeg.Contract) != AssetClassConditions.GetAssetClass(thirdLeg.Contract))
                {
                    TORLAFEN.UI.MessageDialog.AlertLocalized(FindForm(), "Contracts of diffrent asset classes cannot be commingled in OCO");
                    ordersConfirmed = false;
                }
                else
                {
                    ordersConfirmed = Hub.ConfirmOrders("OSO", new TORLAFEN.API.OrderDraft[] { this.GetDraft(1), secondLeg, thirdLeg});
                }

            }
            else
            {
                ordersConfirmed = Hub.ConfirmOrders("OSO", new TORLAFEN.API.OrderDraft[] { this.GetDraft(1), this.GetDraft(2) });
            }
            // GetDraft builds a new draft from the controls on each call, so the drafts sent are
            // rebuilt here rather than reused from the confirmation. The ticket is cleared
            // afterwards only when the ClearOrder setting is on.
            if (ordersConfirmed)
            {
                if (hasThirdLeg)
                {
                    Hub.SendLinkedOrders(this.GetDraft(1), Ticket.OrderGroupingMethod.SelectedValue, this.GetDraft(2), this.GetDraft(3));
                }
                else
                {
                    Hub.SendLinkedOrders(this.GetDraft(1), Ticket.OrderGroupingMethod.SelectedValue, this.GetDraft(2));
                }
                if (Global.GlobalConfig.ClearOrder)
                    Clear();
            }
        }
        /// <summary>
        /// Shared by Buy Bracket and Sell Bracket. Each leg starts from its current draft, and a
        /// missing contract falls back to the hub's selected contract. OCO is checked whenever the
        /// box is enabled and visible.
        /// </summary>
        private void OnRapidAction(object sender, System.EventArgs e)
        {
            Ticket.OCOCheckBox.Checked = Ticket.OCOCheckBox.Enabled && Ticket.OCOCheckBox.Visible;
            for (int i = 1; i <= OSOTicketLegCount; i++)
            {
                var _draft = GetDraft(i);
                if (_draft.Contract == null) _draft.Contract = (TORLAFEN.API.Contract)Hub.SelectedContract;
                if (_draft == null)
                    _draft = GetDefaultDraft();
                // For Buy Bracket, leg 1 gets the buy opening side and legs 2 and 3 get the
                // closing side of the opposite direction. Leg 2 becomes a Limit order and leg 3 a
                // Trigger order. Sell Bracket mirrors the sides.
                if (sender == actBuyBracket)
                {
                    if (i == 1) _draft.Side = APITools.GetOpenSide(_uiAssetClass, true);
                    else _draft.Side = APITools.GetCloseSide(_uiAssetClass, false);

                    if (i == 2)
                    {
                        _draft.Type = TORLAFEN.Data.OrderType.Limit;
                    }

                    if (i == 3)
                    {
                        _draft.Type = TORLAFEN.Data.OrderType.Trigger;
                    }
                }
                if (sender == actSellBracket)
                {
                    if (i == 1) _draft.Side = APITools.GetOpenSide(_uiAssetClass, false);
                    else _draft.Side = APITools.GetCloseSide(_uiAssetClass, true);

                    if (i == 2)
                    {
                        _draft.Type = TORLAFEN.Data.OrderType.Limit;
                    }

                    if (i == 3)
                    {
                        _draft.Type = TORLAFEN.Data.OrderType.Trigger;
                    }
                }
                // Legs 2 and 3 copy leg 1's contract. This works because leg 1 was initialized in
                // the first pass of the loop, which put its contract in combo 1.
                if (i != 1) {
                    _draft.Contract = Ticket.ContractCombo(1).SelectedValue;
                }
                // Passing false makes Initialize price every leg from current market quotes rather
                // than from the draft.
                Initialize(_draft, i, false);
                if (_draft.Contract != null && Snapshot != null && _draft.Contract.CurrentPrice != null)
                {
                    Snapshot(_draft.Contract);
                }
            }
        }
        public bool IsValid
        {
            get
            {
                // Leg 3 is validated only while the OCO box is checked. Legs 1 and 2 must always
                // report OrderParts.None.
                bool thirdValid = !Ticket.OCOCheckBox.Checked || GetDraft(3).GetInvalidParts() == TORLAFEN.API.OrderParts.None;
                return GetDraft(1).GetInvalidParts() == TORLAFEN.API.OrderParts.None &&
                       GetDraft(2).GetInvalidParts() == TORLAFEN.API.OrderParts.None &&
                       thirdValid;
            }
        }
        /// <summary>
        /// Transmit needs a send handler, a complete connection and valid drafts. Saving a template
        /// needs only valid drafts.
        /// </summary>
        private void OnTicketChanged(object sender, System.EventArgs eventArgs)
        {
            var hasAccess = TORLAFEN.API.TORLAFENClient.Global.CompleteConnected;
            bool canTransmit = ExtSendOrder != null && hasAccess;
            actTransmit.Enabled = canTransmit && IsValid;
            actSaveTemplate.Enabled = btnSaveTemplate.Enabled = IsValid;
        }
        /// <summary>
        /// Refreshes action states and the localized bracket captions, which use the opening side
        /// formatted for the asset class. Delete Template is available only when templates exist.
        /// </summary>
        private void actionList_Update(object sender, System.EventArgs e)
        {
            bool hasAccess = TORLAFEN.API.TORLAFENClient.Global.CompleteConnected;
            actSellBracket.Enabled =
            actClear.Enabled = actBuyBracket.Enabled = ExtSendOrder != null && hasAccess;
            actBuyBracket.Text = TORLAFEN.UI.Resources.Localize("{0} Bracket", AssetPolicy.OrderSideShortFormatter.Format(APITools.GetOpenSide(_uiAssetClass, true)));
            actSellBracket.Text = TORLAFEN.UI.Resources.Localize("{0} Bracket", AssetPolicy.OrderSideShortFormatter.Format(APITools.GetOpenSide(_uiAssetClass, false)));
            templateCombo.Enabled = hasAccess;
            btnDeleteTemplate.Enabled = actDeleteTemplate.Enabled = templateCombo.Items.Count > 0;
            // Deselects the template once the ticket or its OCO state no longer matches it. This
            // is skipped while the dropdown is open or contracts are still resolving, so a
            // template still loading keeps its selection.
            if (templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !_contractResolver.InProgress)
            {
                var selectedTemplate = templateCombo.SelectedItem as OSOOrderTemplate;
                if (!IsEqualsOrders(selectedTemplate.OrderSpecs, new[] {GetDraft(1), GetDraft(2), GetDraft(3)}) ||
                    selectedTemplate.Linked != Ticket.OCOCheckBox.Checked)
                {
                    templateCombo.SelectedItem = null;
                }
            }
        }
        private Hub Hub
        {
            get { return TORLAFEN.API.UI.Hub.Instance; }
        }
        /// <summary>
        /// Resets every leg to the default draft. When the current asset class has no order
        /// defaults, the controls are also forced to their first entries, zero values and no
        /// contract.
        /// </summary>
        protected virtual void Clear()
        {
            ClearHeaderText();
            for (int i = 1; i <= TicketLegCount; i++)
            {
                Initialize(GetDefaultDraft(), i, false);
            }
            if (Global.GlobalConfig.OrderDefaults[_uiAssetClass] == null)
            {
                for (int i = 1; i <= TicketLegCount; i++)
                {
                    Ticket.OrderTypeCombo(i).SelectedIndex = 0;
                    Ticket.SideCombo(i).SelectedIndex = 0;
                    Ticket.SetQty(i, 0);
                    Ticket.OrderFlagsCombo.SelectedIndex = 0;
                    Ticket.PedLimit(i).Price = 0;
                    Ticket.GetFactor(i).Price = 0;
                    Ticket.QeDripQty(i).Value = 0;
                    Ticket.ContractCombo(i).SelectedValue = null;
                }
            }
            Ticket.OrderTimeEditor.Clear();
        }
        private void actNewOrder_Click(object sender, System.EventArgs e)
        {
            Clear();
        }
        /// <summary>
        /// Returns the result of the ExtSendOrder invocation. With several subscribers, that is the
        /// last handler's result.
        /// </summary>
        protected virtual TORLAFEN.API.Order SendOrder(TORLAFEN.API.OrderDraft draft)
        {
            return this.ExtSendOrder(draft);
        }
        /// <summary>
        /// Loads one draft into leg idx with the monitor suspended. The multiplier is the
        /// allocation block's TotalLots with a floor of 1, or 1 without a block. For example, 0
        /// lots gives 1 and 5 lots gives 5.
        /// </summary>
        private void Initialize(TORLAFEN.API.OrderDraft draft, int idx, bool setDraftPrice)
        {
            _ticketUpdateMonitor.SuspendMonitor();
            Ticket.SideCombo(idx).SelectedValue = draft.Side;
            var lots = 1;
            if (draft.AllocationBlock != null)
            {
                lots = System.Math.Max(1, draft.AllocationBlock.TotalLots);
            }
            this.SetMultiplier(idx, lots);
            Ticket.SetQty(idx, draft.Quantity);
            // The contract is set through the internal path, so SelectedContractChanged does not
            // replace prices that are set next.
            SetSelectedContractInternal(idx, draft.Contract);
            Ticket.OrderTypeCombo(idx).SelectedValue = draft.Type;
            Ticket.OrderFlagsCombo.InitEditor(draft);
            if (setDraftPrice)
            {
                this.SetDraftPrice(draft, idx);
            }
            else
            {
                // This reprices every leg from the market, not only leg idx.
                this.SetContractPrices();
            }
            UpdateHeaderText();
            _ticketUpdateMonitor.ResumeMonitor();
        }
        private void SetMultiplier(int idx, int mult)
        {
            Ticket.SetMultiplier(idx, mult);
        }
        /// <summary>
        /// Uses the draft's two prices and marks the leg so later quotes do not replace them.
        /// </summary>
        private void SetDraftPrice(TORLAFEN.API.OrderDraft draft, int idx)
        {
            _needUpdatePrice[idx - 1] = false;
            SetPrices(draft.Contract, idx, draft.Price, draft.Price2);
        }
        private void SetContractPrices()
        {
            for (int idx = 1; idx <= TicketLegCount; idx++)
                SetContractPrice(idx);
        }
        /// <summary>
        /// A buy side uses the ask price and any other side uses the bid price, each falling back
        /// to the last price when it is 0. For example, a buy with ask 0 and last 101.5 puts 101.5
        /// into both price fields. Without a contract or quote the price is 0, and the leg stays
        /// flagged for OnPriceAvailable.
        /// </summary>
        private void SetContractPrice(int idx)
        {
            _needUpdatePrice[idx - 1] = true;
            var contract = Ticket.ContractCombo(idx).SelectedValue;
            double price = 0;
            if ((contract != null) && (contract.CurrentPrice != null))
            {
                if (TORLAFEN.Tools.IsBuySide(Ticket.SideCombo(idx).SelectedValue))
                    price = contract.CurrentPrice.AskPrice != 0 ? contract.CurrentPrice.AskPrice : contract.CurrentPrice.LastPrice;
                else
                    price = contract.CurrentPrice.BidPrice != 0 ? contract.CurrentPrice.BidPrice : contract.CurrentPrice.LastPrice;
            }
            SetPrices(contract, idx, price, price);
        }
        /// <summary>
        /// Configures leg idx's limit, aux and factor editors. Without a contract they get fixed
        /// defaults and the factor is reset to 0. With a contract they take its settings and the
        /// factor keeps its current value.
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
                // Compound and TAS contracts allow prices down to -1000000. Other contracts have
                // the tick size as their minimum.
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
            // The tracking contract is assigned even when it is null.
            Ticket.PedAux(idx).AssignTrackingContract(contract);
            Ticket.PedLimit(idx).AssignTrackingContract(contract);
            Ticket.GetFactor(idx).AssignTrackingContract(contract);
            
        }
        /// <summary>
        /// Refreshes only legs still waiting for a market price whose combo holds the contract that
        /// just got a price.
        /// </summary>
        protected override void OnPriceAvailable(TORLAFEN.API.Contract contract)
        {
            for (int idx = 1; idx <= TicketLegCount; idx++)
            {
                if (_needUpdatePrice[idx - 1] && contract == Ticket.ContractCombo(idx).SelectedValue)
                {
                    SetContractPrice(idx);
                }
            }
        }
        /// <summary>
        /// The number of price fields comes from the selected order type: one or more shows the
        /// limit field, two or more shows the aux field. The leg 3 override to NotDefined comes
        /// after priceCount is computed, so it affects only the QuickDrip check.
        /// </summary>
        protected virtual void UpdatePriceControlsLayout(int idx)
        {
            var orderType = Ticket.OrderTypeCombo(idx).SelectedValue;
            int priceCount = TORLAFEN.API.OrderDraft.GetPriceCount(orderType);
            if (idx == 3 && !Ticket.OrderTypeCombo(idx).Visible)
                orderType = TORLAFEN.Data.OrderType.NotDefined;
            Ticket.PriceLabel(idx).Visible =
                Ticket.PedLimit(idx).Visible = priceCount > 0;
            Ticket.PedAux(idx).Visible = priceCount > 1;
            Ticket.QeDripQty(idx).Visible = orderType == TORLAFEN.Data.OrderType.QuickDrip;
            var paramLabel = Ticket.ParamLabel(idx);
            paramLabel.Visible = Ticket.PedAux(idx).Visible || Ticket.QeDripQty(idx).Visible;
            if (Ticket.PedAux(idx).Visible)
            {
                paramLabel.Text = "Limit";
            }
            else if (Ticket.QeDripQty(idx).Visible)
            {
                paramLabel.Text = "Volume";
                // A QuickDrip volume of 0 is raised to 1 when that type is selected.
                if (Ticket.QeDripQty(idx).Value == 0 && Ticket.OrderTypeCombo(idx).SelectedValue == TORLAFEN.Data.OrderType.QuickDrip)
                    Ticket.QeDripQty(idx).Value = 1;
            }
            else
            {
                paramLabel.Text = string.Empty;
            }
            // The factor editor appears only for StopOnTrade and MIT. For MIT it sits at the aux
            // field's left edge; for StopOnTrade it sits 3 pixels right of the aux field.
            if ((Ticket.OrderTypeCombo(idx).SelectedValue == TORLAFEN.Data.OrderType.StopOnTrade) || (Ticket.OrderTypeCombo(idx).SelectedValue == TORLAFEN.Data.OrderType.MIT))
            {
                if (Ticket.OrderTypeCombo(idx).SelectedValue == TORLAFEN.Data.OrderType.MIT)
                {
                    Ticket.GetFactor(idx).Left = Ticket.GetFactorLabel(idx).Left = Ticket.PedAux(idx).Left;
                }
                else
                {
                    Ticket.GetFactor(idx).Left = Ticket.GetFactorLabel(idx).Left = Ticket.PedAux(idx).Right + 3;
                }
                Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = true;
            }
            else
            {
                Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = false;
            }
        }
        /// <summary>
        /// Returns null in design mode. Otherwise it builds a new draft from leg idx's controls on
        /// each call, including the account from OrderEntry and the shared comments.
        /// </summary>
        protected virtual TORLAFEN.API.OrderDraft GetDraft(int idx)
        {
            if (this.DesignMode)
                return null;
            var draft = TORLAFEN.API.TORLAFENClient.Global.CreateDraft();
            draft.Side =  Ticket.SideCombo(idx).SelectedValue;
            draft.Contract =  Ticket.ContractCombo(idx).SelectedValue;
            draft.Quantity =  Ticket.GetQty(idx);
            draft.Type = Ticket.OrderTypeCombo(idx).SelectedValue;
            Ticket.OrderFlagsCombo.FillOrder(draft);
            draft.Price =  Ticket.PedLimit(idx).Price;
            draft.Price2 =  Ticket.PedAux(idx).Price;
            this.Hub.SetAccount(draft, OrderEntry?.AccountOrBlock);
            // Iceberg data is set only when the drip field is visible and the type is QuickDrip.
            // In every other case the extra data is cleared.
            if (Ticket.QeDripQty(idx).Visible)
            {
                if (draft.Type == TORLAFEN.Data.OrderType.QuickDrip)
                    draft.SetIcebergData(Ticket.QeDripQty(idx).Value);
                else
                    draft.ClearExtData();
            }
            else
                draft.ClearExtData();
            if (Ticket.GetFactor(idx).Visible)
                this.Hub.SetTSData(draft, draft.Contract, Ticket.GetFactor(idx).Price);
            draft.Comments = Ticket.Comments;
            // Only leg 1 carries the order time settings.
            if (idx == 1)
                Ticket.OrderTimeEditor.FillOrder(draft);
            return draft;
        }
        /// <summary>
        /// A side change reprices that leg. A change on leg 2 also reprices leg 3. GetIndex throws
        /// if the sender is not one of the side combos.
        /// </summary>
        private void cbSellBuy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int idx = GetIndex(i => Ticket.SideCombo(i) == sender);
            SetContractPrice(idx);
            if (idx == 2)
                SetContractPrice(3);
        }
        /// <summary>
        /// An order type change shows or hides that leg's price controls and then recomputes the
        /// ticket width.
        /// </summary>
        private void orderTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int idx = GetIndex(i => Ticket.OrderTypeCombo(i) == sender);
            UpdatePriceControlsLayout(idx);
            UpdateRightBorder();
        }
        /// <summary>
        /// Takes the largest right edge among the visible type, price, factor and drip controls of
        /// all legs, starting from leg 1's type combo, and adds 4. For example, a rightmost edge of
        /// 420 gives 424.
        /// </summary>
        private void UpdateRightBorder()
        {
            int right = Ticket.OrderTypeCombo(1).Right;
            for (int i = 1; i <= TicketLegCount; ++i)
            {
                foreach (var ctrl in new System.Windows.Forms.Control[] {
                    Ticket.OrderTypeCombo(i),
                    Ticket.PedLimit(i),
                    Ticket.PedAux(i),
                    Ticket.GetFactor(i),
                    Ticket.QeDripQty(i)
                })
                    if (ctrl.Visible)
                        right = System.Math.Max(right, ctrl.Right);
            }
            SetRightBorder(right + 4);
        }
        /// <summary>
        /// The width never drops below the bottom panel width or the ticket's own minimum width.
        /// </summary>
        protected virtual void SetRightBorder(int right)
        {
            osoTicket.Width = System.Math.Max(right, System.Math.Max(pnlBottomButtons.Width, Ticket.MinWidth));
            UpdateMinWidth(osoTicket.Width);
        }
        private void ContractComboSelectedValueChanged(object sender, System.EventArgs e)
        {
            SelectedContractChanged(GetIndex(i => Ticket.ContractCombo(i) == sender));
        }
        /// <summary>
        /// Runs for every contract change, including internal ones. Market repricing is skipped for
        /// internal sets, and a leg 2 change also reprices leg 3 and decides OCO availability.
        /// </summary>
        protected virtual void SelectedContractChanged(int idx)
        {
            UpdateHeaderText();
            if (!_internalContractSet)
            {
                SetContractPrice(idx);
                if (idx == 2)
                    SetContractPrice(3);
            }

            SetDefQty(idx, Ticket.ContractCombo(idx).SelectedValue);
            if (idx == 2)
                OnFirstLegContractChanged(Ticket.ContractCombo(2).SelectedValue);
            // If legs 1 to 3 all show contract A and leg 1 changes to B, then legs still on A move
            // to B. A leg on contract C stays on C.
            if (idx == 1)
            {
                for (int i = 2; i <= 3; ++i)
                    if (Ticket.ContractCombo(i).SelectedValue == _prevMainContractSelection)
                        Ticket.ContractCombo(i).SelectedValue = Ticket.ContractCombo(idx).SelectedValue;
                _prevMainContractSelection = Ticket.ContractCombo(idx).SelectedValue;
            }
            UpdateOrderTypes();
        }
        /// <summary>
        /// Returns the first leg from 1 to OSOTicketLegCount that matches, or throws
        /// ArgumentException when none does.
        /// </summary>
        private static int GetIndex(System.Predicate<int> check)
        {
            for (int idx = 1; idx <= OSOTicketLegCount; ++idx)
                if (check(idx))
                    return idx;
            throw new System.ArgumentException("no such index");
        }
        /// <summary>
        /// Sets a leg's contract with _internalContractSet raised, so SelectedContractChanged keeps
        /// existing prices.
        /// </summary>
        private void SetSelectedContractInternal(int idx, TORLAFEN.API.Contract contract)
        {
            _internalContractSet = true;
            Ticket.ContractCombo(idx).SelectedValue = contract;
            _internalContractSet = false;
        }
        /// <summary>
        /// Leg 3's side, type, limit, aux and factor editors follow the OCO box. Its contract and
        /// quantity are not touched. Order types are refreshed because the list for legs 2 and 3
        /// depends on the box.
        /// </summary>
        private void OCOCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            int leg = 3;
            var enableSecondLeg = (sender as System.Windows.Forms.CheckBox).Checked;
            var thirdLegSide = this.Ticket.SideCombo(leg);
            var thirdLegType = this.Ticket.OrderTypeCombo(leg);
            var thirdLegLimit = this.Ticket.PedAux(leg);
            thirdLegSide.Enabled = thirdLegType.Enabled = thirdLegLimit.Enabled = this.Ticket.PedLimit(leg).Enabled = this.Ticket.GetFactor(leg).Enabled = enableSecondLeg;
            UpdateOrderTypes();
        }
        /// <summary>
        /// Wraps a draft for template storage. The leg index is not used here.
        /// </summary>
        public virtual TORLAFEN.API.UI.OrderDraftSerializable CreateOrderDraftSerializable(int ind, TORLAFEN.API.OrderDraft draft)
        {
            return new OrderDraftSerializable(draft);
        }
        public virtual void InitializeFromOrderDraftSerializable(int ind, TORLAFEN.API.UI.OrderDraftSerializable draft)
        {

        }
        /// <summary>
        /// The proposed name is the selected template's name, or the three drafts joined with "/".
        /// When GetTemplateName returns null or empty, nothing is saved.
        /// </summary>
        private void SaveTemplate(OSOOrderTemplate orderTemplate)
        {
            var draft1 = this.GetDraft(1);
            var draft2 = this.GetDraft(2);
            var draft3 = this.GetDraft(3);
            string proposedName = orderTemplate != null ? orderTemplate.ToString() : $"{draft1}/{draft2}/{draft3}";
            string templateName = GetTemplateName(Global.GlobalConfig.OSOTemplates.List, proposedName);
            if (!string.IsNullOrEmpty(templateName))
            {
                System.DateTime startTime, endTime;
                Ticket.OrderTimeEditor.GetRelatedOrderTime(out startTime, out endTime);
                var dr1 = CreateOrderDraftSerializable(1, draft1);
                var dr2 = CreateOrderDraftSerializable(2, draft2);
                var dr3 = CreateOrderDraftSerializable(3, draft3);
                // All three legs are stored whatever the OCO state; Linked records the OCO state
                // separately. The list is then refilled and the saved template reselected.
                var ot = Global.GlobalConfig.OSOTemplates.SetTemplate(templateName, new[] { dr1, dr2, dr3 }, _uiAssetClass, startTime, endTime);
                ot.Linked = Ticket.OCOCheckBox.Checked;
                FillTemplates();
                templateCombo.SelectedItem = Global.GlobalConfig.OSOTemplates.GetTemplate(templateName, CurrentAsset);
            }
        }
        private void actSaveTemplate_Click(object sender, System.EventArgs e)
        {
            SaveTemplate(templateCombo.SelectedItem as OSOOrderTemplate);
        }
        /// <summary>
        /// Offers the template names sorted and preselects the current one. The chosen name is
        /// removed for the current asset.
        /// </summary>
        private void actDeleteTemplate_Click(object sender, System.EventArgs e)
        {
            var names = GetTemplateNames(Global.GlobalConfig.OSOTemplates.List);
            names.Sort();
            string selected = string.Empty;
            if (templateCombo.SelectedItem != null)
                selected = templateCombo.SelectedItem.ToString();
            var result = TORLAFEN.UI.InputBox.ExecuteLocalized("Remove Template", "Select template:", selected, names, true);
            if (!string.IsNullOrEmpty(result))
            {
                Global.GlobalConfig.OSOTemplates.RemoveTemplate(result, CurrentAsset);
                FillTemplates();
            }
        }
        private void actTemplates_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            LoadTemplate((OSOOrderTemplate)Case);
        }
        /// <summary>
        /// Clears the ticket, then loads each draft with the template's own prices. A leg whose
        /// contract is missing gets it later through the resolver callback. Setting Linked last
        /// runs the OCO handler, which enables or disables leg 3.
        /// </summary>
        private void LoadTemplate(OSOOrderTemplate ot)
        {
            actNewOrder_Click(null, System.EventArgs.Empty);
            TORLAFEN.API.OrderDraft[] drafts = ot.CreateDrafts();
            for (int i = 0; i < drafts.Length; i++)
            {
                Hub.SetAccount(drafts[i]);
                Initialize(drafts[i], i + 1, true);
                InitializeFromOrderDraftSerializable(i + 1, ot.OrderSpecs[i]);
                if (drafts[i].Contract == null)
                {
                    _contractResolver.ResolveContract(ot.OrderSpecs[i], true,
                        orderDraft => TemplateContractResolved(orderDraft, ot));
                }
            }
            Ticket.OrderTimeEditor.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);
            Ticket.OCOCheckBox.Checked = ot.Linked;
        }
        /// <summary>
        /// Fills only the leg whose spec matches c and whose combo is still empty, so a contract
        /// the user picked meanwhile is kept. The internal set keeps the template prices.
        /// </summary>
        private void TemplateContractResolved(TORLAFEN.API.UI.OrderDraftSerializable c, OSOOrderTemplate ot)
        {
            for (int i = 0; i < ot.OrdersCount; i++)
                if (ot.OrderSpecs[i] == c && Ticket.ContractCombo(i + 1).SelectedValue == null)
                {
                    SetSelectedContractInternal(i + 1, c.ResolvedContract);
                    break;
                }
        }
        private void templateCombo_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (templateCombo.SelectedItem != null)
            {
                LoadTemplate((OSOOrderTemplate)templateCombo.SelectedItem);
            }
        }
        /// <summary>
        /// Appends leg 1's contract header when leg 1 has a contract.
        /// </summary>
        protected override string GetHeaderText()
        {
            if (Ticket.ContractCombo(1).SelectedValue == null)
                return base.GetHeaderText();
            return $"{base.GetHeaderText()} ({APITools.GetContractTicketHeader(Ticket.ContractCombo(1).SelectedValue)})";
        }
        /// <summary>
        /// Forex and Futures are the only UI asset classes offered.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<AssetPolicyType> SupportedUIAssets
        {
            get
            {
                yield return AssetPolicyType.Forex;
                yield return AssetPolicyType.Futures;
            }
        }
        /// <summary>
        /// Saves the ticket under the old class before switching. Each leg's side selection, if
        /// any, is reapplied after the side list is reloaded. Forex limit prices have a minimum of
        /// 0 and other classes -1000000. The saved ticket for the new class is then restored, or
        /// the ticket is cleared.
        /// </summary>
        public override void SetUIAssetClass(AssetPolicyType assetClass)
        {
            var modeChanged = _uiAssetClass != assetClass;
            if (modeChanged)
                SaveDraft(_uiAssetClass);
            base.SetUIAssetClass(assetClass);
            Ticket.OrderFlagsCombo.UpdateAssetClass(AssetPolicy, TicketType);
            for (int i = 1; i <= OSOTicketLegCount; i++)
            {
                Ticket.ContractCombo(i).ContractKindFilter = OCOOrderPanel.GetExcludeOCOContractKinds(this.AssetPolicy.ContractKinds);
                TORLAFEN.Data.OrderSide? orderSide = Ticket.SideCombo(i).SelectedIndex > -1
                    ? Ticket.SideCombo(i).SelectedValue
                    : (TORLAFEN.Data.OrderSide?)null;
                Ticket.SideCombo(i).Load(AssetPolicy.OrderSides, AssetPolicy.OrderSideFormatter);
                if (orderSide.HasValue)
                {
                    Ticket.SideCombo(i).SelectedValue = orderSide.Value;
                }

                Ticket.PedLimit(i).MinValue = assetClass == AssetPolicyType.Forex ? 0 : -1000000;
            }
            UpdateOrderTypes();
            if (modeChanged)
                LoadDraft(_uiAssetClass);
            FillTemplates();
        }
        /// <summary>
        /// Extra arguments go to UpdateAssetClass for contracts on the exchange named "CFE" (MIT)
        /// and for legs 2 and 3 while OCO is checked (NotDefined). If a rebuilt list loses the
        /// selection, the first entry is chosen.
        /// </summary>
        private void UpdateOrderTypes()
        {
            for (int leg = 1; leg <= OSOTicketLegCount; leg++)
            {
                var orderTypeCombo = Ticket.OrderTypeCombo(leg);
                var contract = Ticket.ContractCombo(leg).SelectedValue;
                if (contract != null && contract.Exchange.Name == "CFE")
                {
                    if (leg == 1 || !Ticket.OCOCheckBox.Checked)
                        orderTypeCombo.UpdateAssetClass(AssetPolicy, TORLAFEN.Data.OrderType.MIT);
                    else
                        orderTypeCombo.UpdateAssetClass(AssetPolicy, TORLAFEN.Data.OrderType.MIT, TORLAFEN.Data.OrderType.NotDefined);
                }
                else
                {
                    if (leg == 1 || !Ticket.OCOCheckBox.Checked)
                        orderTypeCombo.UpdateAssetClass(AssetPolicy);
                    else
                        orderTypeCombo.UpdateAssetClass(AssetPolicy, new TORLAFEN.Data.OrderType[] { TORLAFEN.Data.OrderType.NotDefined });
                }
                if (orderTypeCombo.SelectedIndex == -1)
                {
                    orderTypeCombo.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Restores the saved legs with their saved prices and the order times. If nothing was
        /// saved for the class, the ticket is cleared.
        /// </summary>
        private void LoadDraft(AssetPolicyType _uiAssetClass)
        {
            if (_safedDrafts.ContainsKey(_uiAssetClass))
            {
                OSOOrderTemplate template = _safedDrafts[_uiAssetClass];
                TORLAFEN.API.OrderDraft[] drafts = template.CreateDrafts();
                for (int i = 0; i < drafts.Length; i++)
                {
                    Initialize(drafts[i], i + 1, true);
                }
                Ticket.OrderTimeEditor.SetRelatedOrderTime(template.RelatedOrderStartTime, template.RelatedOrderEndTime);
            }
            else
                Clear();
        }

        /// <summary>
        /// Saves only when all three drafts are NewOrderDraft. Otherwise any older entry for the
        /// class is removed, so LoadDraft clears instead of restoring stale contents.
        /// </summary>
        private void SaveDraft(AssetPolicyType uiAssetClass)
        {
            var newDraft1 = GetDraft(1) as TORLAFEN.API.NewOrderDraft;
            var newDraft2 = GetDraft(2) as TORLAFEN.API.NewOrderDraft;
            var newDraft3 = GetDraft(3) as TORLAFEN.API.NewOrderDraft;
            if (newDraft1 != null && newDraft2 != null && newDraft3 != null)
            {
                System.DateTime startTime, endTime;
                Ticket.OrderTimeEditor.GetRelatedOrderTime(out startTime, out endTime);
                _safedDrafts[uiAssetClass] = new OSOOrderTemplate
                {
                    OrderSpecs = new []
                    {
                        new OrderDraftSerializable(newDraft1),
                        new OrderDraftSerializable(newDraft2),
                        new OrderDraftSerializable(newDraft3)
                    },
                    RelatedOrderStartTime = startTime,
                    RelatedOrderEndTime = endTime
                };
            }
            else
                _safedDrafts.Remove(uiAssetClass);
        }
        /// <summary>
        /// Virtual leg count used by the loops over TicketLegCount; here it is 3.
        /// </summary>
        protected virtual int TicketLegCount
        {
            get
            {
                return OSOTicketLegCount;
            }
        }
        internal override int LegCount
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Assigns a contract to a leg only when IsContractSupported accepts it.
        /// </summary>
        internal override void SetLegContract(int leg, TORLAFEN.API.Contract contract)
        {
            if (IsContractSupported(contract))
                Ticket.ContractCombo(leg).SelectedValue = contract;
        }
        /// <summary>
        /// Removes the login handler, which OnLoad subscribed only outside design mode.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.DesignMode)
                TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete -= LoginComplete;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls and binds the actions. F12 transmits, F8 clears, and F3 and F4 run
        /// Buy Bracket and Sell Bracket. The bottom buttons run the same actions through
        /// actionList.SetAction, and the Templates action lists its templates as cases.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSOOrderPanel));
            this.groupOperations = new TORLAFEN.UI.Actions.ActionGroup();
            this.actTransmit = new TORLAFEN.UI.Actions.Action();
            this.actClear = new TORLAFEN.UI.Actions.Action();
            this.pnlBottomButtons = new System.Windows.Forms.Panel();
            this.btnDeleteTemplate = new System.Windows.Forms.Button();
            this.btnSaveTemplate = new System.Windows.Forms.Button();
            this.templateCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnTransmit = new System.Windows.Forms.Button();
            this.groupQuickOrders = new TORLAFEN.UI.Actions.ActionGroup();
            this.actBuyBracket = new TORLAFEN.UI.Actions.Action();
            this.actSellBracket = new TORLAFEN.UI.Actions.Action();
            this.groupTemplates = new TORLAFEN.UI.Actions.ActionGroup();
            this.actSaveTemplate = new TORLAFEN.UI.Actions.Action();
            this.actDeleteTemplate = new TORLAFEN.UI.Actions.Action();
            this.actTemplates = new TORLAFEN.UI.Actions.Action();
            this.osoTicket = new TORLAFEN.API.UI.Controls.OrderTicket.OSOTicket();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.pnlBottomButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.ActionGroups.Add(this.groupQuickOrders);
            this.actionList.ActionGroups.Add(this.groupTemplates);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupOperations
            // 
            this.groupOperations.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
								this.actTransmit,
								this.actClear});
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // actTransmit
            // 
            this.actTransmit.Click += new System.EventHandler(this.actTransmit_Click);
            this.actTransmit.Name = "actTransmit";
            this.actTransmit.Shortcut = System.Windows.Forms.Keys.F12;
            resources.ApplyResources(this.actTransmit, "actTransmit");
            // 
            // actClear
            // 
            this.actClear.Click += new System.EventHandler(this.actNewOrder_Click);
            this.actClear.Name = "actClear";
            this.actClear.Shortcut = System.Windows.Forms.Keys.F8;
            resources.ApplyResources(this.actClear, "actClear");
            // 
            // pnlBottomButtons
            // 
            resources.ApplyResources(this.pnlBottomButtons, "pnlBottomButtons");
            this.pnlBottomButtons.Controls.Add(this.btnDeleteTemplate);
            this.pnlBottomButtons.Controls.Add(this.btnSaveTemplate);
            this.pnlBottomButtons.Controls.Add(this.templateCombo);
            this.pnlBottomButtons.Controls.Add(this.label1);
            this.pnlBottomButtons.Controls.Add(this.panel2);
            this.pnlBottomButtons.Controls.Add(this.button3);
            this.pnlBottomButtons.Controls.Add(this.button4);
            this.pnlBottomButtons.Controls.Add(this.panel1);
            this.pnlBottomButtons.Controls.Add(this.btnClear);
            this.pnlBottomButtons.Controls.Add(this.btnTransmit);
            this.pnlBottomButtons.Name = "pnlBottomButtons";
            // 
            // btnDeleteTemplate
            // 
            this.actionList.SetAction(this.btnDeleteTemplate, "actDeleteTemplate");
            resources.ApplyResources(this.btnDeleteTemplate, "btnDeleteTemplate");
            this.btnDeleteTemplate.Name = "btnDeleteTemplate";
            this.btnDeleteTemplate.UseVisualStyleBackColor = true;
            // 
            // btnSaveTemplate
            // 
            this.actionList.SetAction(this.btnSaveTemplate, "actSaveTemplate");
            resources.ApplyResources(this.btnSaveTemplate, "btnSaveTemplate");
            this.btnSaveTemplate.Name = "btnSaveTemplate";
            this.btnSaveTemplate.UseVisualStyleBackColor = true;
            // 
            // templateCombo
            // 
            this.templateCombo.FormattingEnabled = true;
            resources.ApplyResources(this.templateCombo, "templateCombo");
            this.templateCombo.Name = "templateCombo";
            this.templateCombo.SelectionChangeCommitted += new System.EventHandler(this.templateCombo_SelectionChangeCommitted);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // button3
            // 
            this.actionList.SetAction(this.button3, "actSellBracket");
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.actionList.SetAction(this.button4, "actBuyBracket");
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnClear
            // 
            this.actionList.SetAction(this.btnClear, "actClear");
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // btnTransmit
            // 
            this.actionList.SetAction(this.btnTransmit, "actTransmit");
            resources.ApplyResources(this.btnTransmit, "btnTransmit");
            this.btnTransmit.Name = "btnTransmit";
            this.btnTransmit.UseVisualStyleBackColor = true;
            // 
            // groupQuickOrders
            // 
            this.groupQuickOrders.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
								this.actBuyBracket,
								this.actSellBracket});
            this.groupQuickOrders.Name = "groupQuickOrders";
            resources.ApplyResources(this.groupQuickOrders, "groupQuickOrders");
            // 
            // actBuyBracket
            // 
            this.actBuyBracket.Click += new System.EventHandler(this.OnRapidAction);
            this.actBuyBracket.Name = "actBuyBracket";
            this.actBuyBracket.Shortcut = System.Windows.Forms.Keys.F3;
            resources.ApplyResources(this.actBuyBracket, "actBuyBracket");
            // 
            // actSellBracket
            // 
            this.actSellBracket.Click += new System.EventHandler(this.OnRapidAction);
            this.actSellBracket.Name = "actSellBracket";
            this.actSellBracket.Shortcut = System.Windows.Forms.Keys.F4;
            resources.ApplyResources(this.actSellBracket, "actSellBracket");
            // 
            // groupTemplates
            // 
            this.groupTemplates.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
								this.actSaveTemplate,
								this.actDeleteTemplate,
								this.actTemplates});
            this.groupTemplates.Name = "groupTemplates";
            resources.ApplyResources(this.groupTemplates, "groupTemplates");
            // 
            // actSaveTemplate
            // 
            this.actSaveTemplate.Click += new System.EventHandler(this.actSaveTemplate_Click);
            this.actSaveTemplate.Enabled = false;
            this.actSaveTemplate.Name = "actSaveTemplate";
            resources.ApplyResources(this.actSaveTemplate, "actSaveTemplate");
            // 
            // actDeleteTemplate
            // 
            this.actDeleteTemplate.Click += new System.EventHandler(this.actDeleteTemplate_Click);
            this.actDeleteTemplate.Enabled = false;
            this.actDeleteTemplate.Name = "actDeleteTemplate";
            resources.ApplyResources(this.actDeleteTemplate, "actDeleteTemplate");
            // 
            // actTemplates
            // 
            this.actTemplates.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actTemplates_CaseClick);
            this.actTemplates.HasCases = true;
            this.actTemplates.Name = "actTemplates";
            resources.ApplyResources(this.actTemplates, "actTemplates");
            // 
            // osoTicket
            // 
            this.osoTicket.Comments = "OSO";
            resources.ApplyResources(this.osoTicket, "osoTicket");
            this.osoTicket.Name = "osoTicket";
            // 
            // OSOOrderPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.osoTicket);
            this.Controls.Add(this.pnlBottomButtons);
            this.MinimumSize = new System.Drawing.Size(662, 277);
            this.Name = "OSOOrderPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.pnlBottomButtons.ResumeLayout(false);
            this.pnlBottomButtons.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
