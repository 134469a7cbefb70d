/*
 * Lets the user build, send and modify algo orders by combining a ticket control for the current
 * asset type, the parameters editor for the chosen algorithm and the order-time editor into one
 * draft. The tickets list holds one ticket per asset type, and currentTicketIndex picks the one
 * hosted in ticketContainer; nearly every handler works through CurrentTicket. OnShow subscribes
 * to client and hub events and replays the current contract and order, and OnHide unsubscribes.
 * Selecting a live root order in the hub switches the panel into modify mode, and ClearPanel
 * returns it to new-order mode. Templates are saved and loaded per asset type through the global
 * config.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN;
using TORLAFEN.API.Bases;
using TORLAFEN.API.OSM;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Controls.OrderTicket;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using TORLAFEN.API.OSM.Info;
using Contract = TORLAFEN.API.Contract;
using NewOrderDraft = TORLAFEN.API.NewOrderDraft;
using OrderDraft = TORLAFEN.API.OrderDraft;
namespace TORLAFEN.API.UI.Panels
{
    [OsmPanel]
    [BusinessPanel("Algo Order", SuperCategory = "Repeating Orders", TabHeader = "Algo", Order = 30, MultipleMode = MultipleMode.SingleOrMulti)]
    public class OSMOrderPanel : BasePanel
    {        
        /// <summary>
        /// Holds one ticket control per asset type; GetTicketIndex searches it by AssetType, so a
        /// second ticket with the same type would never be reached.
        /// </summary>
        private List<OsmTicketBase> tickets;
    
        /// <summary>
        /// Sentinel for currentTicketIndex meaning no ticket is hosted; CurrentTicket is then null
        /// and the container is empty.
        /// </summary>
        private const int InvalidTicketIndex = -1;
        private int currentTicketIndex = InvalidTicketIndex;
    
        public OSMOrderPanel()
        {
            // InitializeComponent must run first so ticketContainer exists when CreateTickets
            // hosts the first ticket, and CreateTickets must run before FillTemplates reads
            // CurrentTicket.AssetType.
            InitializeComponent();
            CreateTickets();
            
            orderTimeEditor.Visible = Global.TimeReleased; 
    
            FillTemplates(Global.GlobalConfig.OsmTemplates, CurrentTicket.AssetType);
            // Keeps the ticket's algorithm in step with the one picked in the parameters editor.
            osmParamsEditor.AlgorithmChanged +=
                new OSMParamsEditor.OnAlgorithmChanged(ParamsEditor_onAlgorithmChanged);
        }

    	#region Creation of ticket controls

        private void CreateTickets()
        {
            // Only one ticket is created, so index 0 is the only valid ticket index.
            tickets = new List<OsmTicketBase> 
            {
                new OsmTicket()
            };

            // Hosts the first ticket without resetting it; SetEventHandlers resets every ticket
            // when the panel is shown.
            ActivateTicket(0, false);
        }
        
        private void SetAssetTypeComboItems()
        {
            // Hides from the combo whatever Tools.Minus returns for all AssetPolicyType values
            // against the asset types the tickets cover.
            assetTypeCombo.ExcludeItems =
                Tools.Minus(
                    TORLAFEN.Enum<AssetPolicyType>.GetValues(), 
                    tickets.ConvertAll(delegate(OsmTicketBase ticket) { return ticket.AssetType; }));

            // Choosing index 0 raises SelectedIndexChanged when the index actually changes, which
            // activates the matching ticket and refills the templates.
            if (assetTypeCombo.Items.Count > 0)
                assetTypeCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Linear search returning the first ticket whose AssetType matches, or InvalidTicketIndex
        /// when none does.
        /// </summary>
        private int GetTicketIndex(AssetPolicyType assetType)
        {
            for (int i = 0; i < tickets.Count; i++)
                if (tickets[i].AssetType == assetType)
                    return i;
            return InvalidTicketIndex;
        }
        #endregion
        #region Event Handlers
        private void TicketOrderTypeChanged(object sender, OsmTicketBase.OrderTypeChangedEventArgs e)
        {
            // The ticket's order type decides which time fields the editor enables.
            orderTimeEditor.UpdateEnableState(e.OrderType);
        }

        private void TicketOrderFlagsChanged(object sender, OsmTicketBase.OrderFlagsChangedEventArgs e)
        {
            // The end date is shown only for GoodUntil; any other flag value hides it.
            orderTimeEditor.ShowEndDate = e.OrderFlags == TORLAFEN.Data.OrderFlags.GoodUntil;
        }

        private void ActivateTicket(int index, bool resetTicket)
        {
            // Clearing first keeps at most one ticket in the container; a negative index leaves it
            // empty.
            ticketContainer.Controls.Clear();
            currentTicketIndex = index;
            if (currentTicketIndex < 0) 
                return;
            
            OsmTicketBase ticket = tickets[currentTicketIndex];
            ticket.Dock = DockStyle.Fill;
            // Passing true puts the ticket back into new-order mode; the asset type handler passes
            // false so a ticket keeps its state across switches.
            if(resetTicket)
                ticket.SetNewOrderMode();

            ticketContainer.Controls.Add(ticket);

        }

        /// <summary>
        /// Null when no ticket is hosted.
        /// </summary>
        private OsmTicketBase CurrentTicket
        {
            get { return currentTicketIndex < 0 ? null : tickets[currentTicketIndex]; }
        }
        #endregion

        /// <summary>
        /// Null both when no ticket is hosted and when the hosted ticket is not modifying an order;
        /// the handlers read null as new-order mode.
        /// </summary>
        public Order ModifyingOrder
        {
            get { return CurrentTicket == null ? null : CurrentTicket.ModifyingOrder; }
        }

        #region Event Subscription

        protected void SetEventHandlers()
        {
            foreach (OsmTicketBase ticket in tickets)
            {
                // Subscribing here and unsubscribing in RemoveEventHandlers ties all event traffic
                // to the panel being shown.
                ticket.OrderFlagsChanged += TicketOrderFlagsChanged;
                ticket.OrderTypeChanged += TicketOrderTypeChanged;
                ticket.SetNewOrderMode();
            }

            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Client_OnLoginComplete);
                TORLAFENClient.Global.OnOsmAlgoListUpdated += new OnOsmAlgoListUpdatedEvent(Client_OnOsmAlgoListUpdated);
                TORLAFENClient.Global.OnOsmAlgoListLoaded += new OnOsmAlgoListLoadedEvent(Client_OnOsmAlgoListLoaded);
                TORLAFENClient.Global.OnCommandUpdated += new OnCommandUpdatedEvent(Client_OnCommandUpdated);
                TORLAFENClient.Global.OnOrderStateChanged += new OnOrderStateChangedEvent(Client_OnOrderStateChanged);
            }

            // Hub selection changes feed the selected contract and order into the current ticket.
            Hub.Instance.SelectedContract.OnPropertyChanged += new TrackedProperty<Contract>.OnPropertyChangedEvent(SelectedContract_Changed);
            Hub.Instance.SelectedOrder.OnPropertyChanged += new TrackedProperty<Order>.OnPropertyChangedEvent(SelectedOrder_Changed);

            // When the client is already fully connected, the login handler is run directly so the
            // algo list still loads and ticket controls are verified.
            if (TORLAFENClient.Global.CompleteConnected)
                Client_OnLoginComplete();
            
        }
        
        protected void RemoveEventHandlers()
        {
            if (TORLAFENClient.Global != null)
            {
                // Removing a newly created delegate works because delegates with the same target
                // and method compare equal, so the handlers added in SetEventHandlers are
                // detached.
                TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Client_OnLoginComplete);
                TORLAFENClient.Global.OnOsmAlgoListUpdated -= new OnOsmAlgoListUpdatedEvent(Client_OnOsmAlgoListUpdated);
                TORLAFENClient.Global.OnOsmAlgoListLoaded -= new OnOsmAlgoListLoadedEvent(Client_OnOsmAlgoListLoaded);
                TORLAFENClient.Global.OnCommandUpdated -= new OnCommandUpdatedEvent(Client_OnCommandUpdated);
                TORLAFENClient.Global.OnOrderStateChanged -= new OnOrderStateChangedEvent(Client_OnOrderStateChanged);
            }
            
            Hub.Instance.SelectedContract.OnPropertyChanged -= new TrackedProperty<Contract>.OnPropertyChangedEvent(SelectedContract_Changed);
            Hub.Instance.SelectedOrder.OnPropertyChanged -= new TrackedProperty<Order>.OnPropertyChangedEvent(SelectedOrder_Changed);
            
            foreach (OsmTicketBase ticket in tickets)
            {
                ticket.OrderFlagsChanged -= TicketOrderFlagsChanged;
                ticket.OrderTypeChanged -= TicketOrderTypeChanged;
                // Tickets are reset on hide as well, dropping any order being modified.
                ticket.SetNewOrderMode();
            }
        }
        #endregion Event Subscription

        protected internal override void OnShow()
        {
            base.OnShow();

            // Handlers are attached before the combo is filled, and the hub's current contract and
            // order are replayed by calling the change handlers directly with their present
            // values.
            SetEventHandlers();
            SetAssetTypeComboItems();
           
            osmParamsEditor.SetOsmAlgoList(TORLAFENClient.Global.OsmAlgoList);
            SelectedContract_Changed(Hub.Instance.SelectedContract.Value);
            SelectedOrder_Changed(Hub.Instance.SelectedOrder.Value);
            // Runs after the replay, so the ticket is put back into new-order mode with
            // SetNewOrderMode even if the replayed order entered modify mode.
            ClearPanel();

            RefreshAlgoList();
            assetTypeCombo.Select();
        }

        protected internal override void OnHide()
        {
            base.OnHide();

            // Detaches everything SetEventHandlers attached and resets the tickets.
            RemoveEventHandlers();
        }

        void Client_OnOrderStateChanged(Order Order, TORLAFEN.Data.OrderState OldOrderState)
        {
            // Clears the panel once the order being edited reaches a final state; state changes of
            // other orders are ignored.
            if (ModifyingOrder != null && ModifyingOrder.ID == Order.ID && Order.IsFinalState)
                ClearPanel();
        }

        void Client_OnCommandUpdated(Order Order, Command Command)
        {
            // Once a command on the order being edited reaches Accepted, the panel returns to
            // new-order mode.
            if (ModifyingOrder != null && ModifyingOrder.ID == Order.ID && Command.State == TORLAFEN.Data.CommandState.Accepted)
                ClearPanel();
        }

        private void SelectedOrder_Changed(Order order)
        {
        	// A cleared selection resets the panel, but a child order, a finished order or one
        	// whose contract kind the ticket cannot handle leaves the panel untouched.
        	if(order == null)
			{
				ClearPanel();
				return;
			}
        	
        	if(!order.IsOsmRoot || order.IsFinalState)
				return;

            if (!CurrentTicket.SupportsContractKind(order.Contract.BaseContract.ContractKind))
                return;

            SetModifyingOrder(order);
        }
            
        /// <summary>
        /// An empty caption marks new-order mode; otherwise the label shows the order's ticket
        /// number and text.
        /// </summary>
        private void SetModifyingOrderCaption(Order order)
        {
            if (order == null)
            	ModifyingLabel.Text = string.Empty;
        	else
                ModifyingLabel.Text = Resources.Localize("Modifying #{0} {1}",
                                                         order.TicketNumber, order);
        }

        private void SetOrderTimeControl(Order order)
        {
            // The time editor is initialized from a draft, so a throwaway draft carries the
            // current version's start and end and the order type; with no order or no current
            // version the editor is cleared.
            if(order != null && order.Versions.Current != null)
            {
                NewOrderDraft orderDraft = TORLAFENClient.Global.CreateDraft();
                orderDraft.Start = order.Versions.Current.Start;
                orderDraft.End = order.Versions.Current.End;
                orderDraft.Type = order.Type;
                orderTimeEditor.InitEditor(orderDraft);
            }
            else orderTimeEditor.Clear();
        }

        private void SetModifyingOrder(Order order)
        {
            // Clears first so nothing from a previous order or template survives, then loads the
            // order into the params editor, caption, ticket and time editor.
            ClearPanel();
            osmParamsEditor.SetModifyingOrder(order);
            SetModifyingOrderCaption(order);
            CurrentTicket.SetModifyOrderMode(order);
            SetOrderTimeControl(order);
        }

        private void SelectedContract_Changed(Contract contract)
        {
            // While an order is being modified, hub contract changes are ignored so that order
            // keeps its contract.
            if (ModifyingOrder != null)
                return;
                
            CurrentTicket.SetContract(contract);
		}

        private void ParamsEditor_onAlgorithmChanged(IAlgo algo)
        {
            CurrentTicket.SetOsmAlgo(algo);
        }
        #region Algo list functions
        /// <summary>
        /// The params editor receives a list only through Client_OnOsmAlgoListLoaded or OnShow;
        /// this method just clears the panel and asks the client to load.
        /// </summary>
        private void RefreshAlgoList()
        {
            ClearPanel();
            TORLAFENClient.Global.LoadOsmAlgoList();
        }

        /// <summary>
        /// An algo list update triggers a full reload, which also clears the panel.
        /// </summary>
        private void Client_OnOsmAlgoListUpdated()
        {
            RefreshAlgoList();
        }

        private void Client_OnOsmAlgoListLoaded(IAlgoList algoList)
        {
            osmParamsEditor.SetOsmAlgoList(algoList);
        }
        #endregion Algo list functions

        private void Client_OnLoginComplete()
        {
            // Reloads algos and lets the ticket re-check its control settings.
            RefreshAlgoList();
            CurrentTicket.VerifyControlsSettings();
        }

        # region commands handlers

        /// <summary>
        /// Shared by transmit and save template: the ticket builds the base draft from the hub, the
        /// params editor supplies ExtData, which save template expects to be a RootOrder, the
        /// comment is fixed to "OSM" and the time editor adds timing.
        /// </summary>
        internal NewOrderDraft CreateNewOrderDraft()
        {
            var draft = CurrentTicket.CreateNewOrderDraft(Hub.Instance);
            draft.ExtData = osmParamsEditor.CreateExtendedData();
            draft.Comments = "OSM";
            orderTimeEditor.FillOrder(draft);
            return draft;
        }
        
        /// <summary>
        /// Three gates in order: the draft must report no invalid parts, the algo list must accept
        /// it as a root draft (any exception is shown with its message), and the user must confirm
        /// when confirmations are on. The ref argument lets the dialog change that setting itself.
        /// The outer catch reports failures from draft building or SendOrder.
        /// </summary>
        private void actTransmit_Click(object sender, EventArgs e)
        {
            try
            {
                var draft = CreateNewOrderDraft();
                if(draft.GetInvalidParts() != OrderParts.None)
                {
                    MessageBox.Show(this,
                        Resources.Localize("Invalid order parameters: {0}", draft),
                        Resources.Localize("Sending OSM order failed"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                try
                {
                    TORLAFENClient.Global.OsmAlgoList.ValidateRootDraft(draft);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(this,
                        Resources.Localize("Invalid order parameters: {0}" + Environment.NewLine
                            + "Error: {1}", draft, exc.Message),
                        Resources.Localize("Sending OSM order failed"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if(Global.GlobalConfig.Alerts.ConfirmationOrder)
                    if(!OrderConfirmationDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationOrder, null, draft))
                        return;

                TORLAFENClient.Global.SendOrder(draft);
                
                // The ClearOrder setting decides whether the panel resets after a successful send.
                if (Global.GlobalConfig.ClearOrder)
                    ClearPanel();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, 
                    Resources.Localize("Sending OSM order failed"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void actionList_Update(object sender, EventArgs e)
        {
            // A selected algorithm is required for transmit and for new order.
            bool bAlgoListisValid = osmParamsEditor.SelectedAlgo != null;
            
            // Transmit needs side, quantity, contract and algo, no order being modified and a full
            // connection; modify needs an order being modified, so the two are never enabled
            // together.
            actTransmit.Enabled = CurrentTicket.IsSideSpecified &&
                CurrentTicket.IsQuantitySpecified &&
                CurrentTicket.IsContractSpecified && bAlgoListisValid && 
                ModifyingOrder == null && TORLAFENClient.Global.CompleteConnected;

            actModify.Enabled = ModifyingOrder != null && TORLAFENClient.Global.CompleteConnected;
            actNewOrder.Enabled = bAlgoListisValid && TORLAFENClient.Global.CompleteConnected;
            // Saving a template needs the same complete new-order state as transmit.
            actSaveTemplate.Enabled = actTransmit.Enabled;
            templatesComboBox.Enabled = TORLAFENClient.Global.CompleteConnected;
        }
        
        /// <summary>
        /// Returns to new-order mode; the ticket is handed the params editor's algo after the reset
        /// so both end up on the same algorithm.
        /// </summary>
        protected void ClearPanel()
        {
            SetModifyingOrderCaption(null);
            CurrentTicket.SetNewOrderMode();
            osmParamsEditor.Reset();
            CurrentTicket.SetOsmAlgo(osmParamsEditor.SelectedAlgo);
            orderTimeEditor.Clear();
        }
        
        private void actNewOrder_Click(object sender, EventArgs e)
        {
            ClearPanel();
        }

        private void actModify_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirrors transmit with a modify draft: no "OSM" comment is set and the panel is
                // not cleared here; Client_OnCommandUpdated clears it when the modify command
                // reaches Accepted.
                var orderDraft = CurrentTicket.CreateModifyOrderDraft(Hub.Instance);
                orderDraft.ExtData = osmParamsEditor.CreateExtendedData();
                orderTimeEditor.FillOrder(orderDraft);
                
                if(orderDraft.GetInvalidParts() != OrderParts.None)
                {
                    MessageBox.Show(this,
                        Resources.Localize("Invalid order parameters: {0}", orderDraft),
                        Resources.Localize("Sending modify OSM order failed"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                try
                {
                    TORLAFENClient.Global.OsmAlgoList.ValidateRootDraft(orderDraft);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(this,
                        Resources.Localize("Invalid order parameters: {0}" + Environment.NewLine
                            + "Error: {1}", orderDraft, exc.Message),
                        Resources.Localize("Sending OSM order failed"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if(Global.GlobalConfig.Alerts.ConfirmationOrder)
                    if(!OrderConfirmationDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationOrder, null, orderDraft))
                        return;

                TORLAFENClient.Global.ModifyOrder(orderDraft);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message,
                    Resources.Localize("Sending modify OSM order failed"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void actRefreshAlgoList_Click(object sender, EventArgs e)
        {
            RefreshAlgoList();
        }

        private void actSaveTemplate_Click(object sender, EventArgs e)
        {
            // The suggested name is the draft's text followed by the algo order's text; without a
            // RootOrder in ExtData nothing is saved.
            var orderDraft = CreateNewOrderDraft();
            var algoOrder = orderDraft.ExtData as RootOrder;
            if (algoOrder == null) return;
        
            string text = orderDraft + " " + algoOrder;
            OsmOrderTemplate template = null;
            DialogResult dr;
            // An empty or null name aborts; a name unused for this asset type leaves the loop with
            // template null; an existing name asks Yes/No/Cancel, where No prompts again with that
            // name prefilled and Yes leaves with template set. Example: enter "A" (exists), answer
            // No, enter "B" (free), and "B" is added with nothing removed.
            do
            {
                text = InputBox.ExecuteLocalized("Save Template", "Enter template name:", text);
                if (string.IsNullOrEmpty(text)) 
                    return;

                template = Global.GlobalConfig.OsmTemplates.FindTemplate(text, CurrentTicket.AssetType);
                if (template == null) 
                    break;
                
                dr = MessageBox.Show(this, 
                    Resources.Localize("Template "+Environment.NewLine+"\"{0}\"" + Environment.NewLine + "already exists, overwrite?", text),
                    Resources.Localize("Save Template"), 
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel) 
                    return;
            }
            while (dr == DialogResult.No);
            // After Yes on an existing name, the old template is removed before the new one is
            // added under the same name.
            if (template != null)
                Global.GlobalConfig.OsmTemplates.RemoveTemplate(text, CurrentTicket.AssetType);

            OsmOrderTemplate.Parameters parameters = CurrentTicket.GetOrderTemplateParams();
            // The template captures the draft, the ticket's own parameters and the asset type.
            template = new OsmOrderTemplate(text, orderDraft, parameters, CurrentTicket.AssetType);
            Global.GlobalConfig.OsmTemplates.AddTemplate(template);

            FillTemplates(Global.GlobalConfig.OsmTemplates, CurrentTicket.AssetType);
            templatesComboBox.SelectedValue = template;
        }

        private void FillTemplates(OsmOrderTemplates templates, AssetPolicyType assetType)
        {
            // Only templates for the given asset type are listed, shown in sort order because the
            // combo is Sorted; clearing selection and text leaves the change handler with no item
            // to load.
            templatesComboBox.Items.Clear();
            foreach(OsmOrderTemplate template in templates.ForAssetType(assetType))
                templatesComboBox.Items.Add(template);
            
            templatesComboBox.SelectedValue = null;
            templatesComboBox.Text = string.Empty;
        }

        private void actDeleteTemplate_Click(object sender, EventArgs e)
        {
            // Names are sorted for the picker, and the combo's current item text is the default
            // choice.
            List<OsmOrderTemplate> templates = new List<OsmOrderTemplate>(Global.GlobalConfig.OsmTemplates.ForAssetType(CurrentTicket.AssetType));
            List<string> names = templates.ConvertAll(
                delegate(OsmOrderTemplate t) { return t.Name; });
            names.Sort();

            string selTemplateName = string.Empty;
            if (templatesComboBox.SelectedItem != null)
                selTemplateName = templatesComboBox.SelectedItem.ToString();

            string templateName =
                InputBox.ExecuteLocalized("Remove Template", "Select template:", selTemplateName, names, true);
            // An empty result removes nothing; otherwise the named template for the current asset
            // type is removed and the combo refilled.
            if (!string.IsNullOrEmpty(templateName))
            {
                Global.GlobalConfig.OsmTemplates.RemoveTemplate(templateName, CurrentTicket.AssetType);
                FillTemplates(Global.GlobalConfig.OsmTemplates, CurrentTicket.AssetType);
            }
        }

        /// <summary>
        /// Wired to SelectedIndexChanged, so it also runs when code clears or refills the
        /// selection; the null check skips those cleared states.
        /// </summary>
        private void templatesComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (templatesComboBox.SelectedItem != null)
            {
                LoadTemplate((OsmOrderTemplate)templatesComboBox.SelectedItem);
            }
        }

        private void LoadTemplate(OsmOrderTemplate template)
        {
            // Clears first so no earlier values mix with the template; if the template's draft has
            // no RootOrder, the panel is left cleared.
            ClearPanel();

            NewOrderDraft orderDraft = template.CreateDraft();

            var algoOrder = orderDraft.ExtData as OSM.RootOrder;
            if (algoOrder == null) return;

            // Hands the draft to Hub.Instance.SetAccount before the params editor, ticket and time
            // editor are filled.
            Hub.Instance.SetAccount(orderDraft);
            osmParamsEditor.SetValues(algoOrder);
            CurrentTicket.SetNewOrderTemplate(orderDraft, template.Params);
            orderTimeEditor.InitEditor(orderDraft);
            
            // Clearing the selection lets the same template be chosen again as a new index change;
            // the handler sees a null item for this call.
            templatesComboBox.SelectedItem = null;
        }

		private void assetTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switches the hosted ticket without resetting it, then rebuilds caption, time editor
            // and params editor from that ticket's ModifyingOrder, or resets the params editor
            // when there is none.
            ActivateTicket(GetTicketIndex(assetTypeCombo.SelectedValue), false);
            SetModifyingOrderCaption(ModifyingOrder);
            SetOrderTimeControl(ModifyingOrder);
            if (ModifyingOrder!=null)
            {
            	osmParamsEditor.SetModifyingOrder(ModifyingOrder);
            }else //nothing to modify
            {
            	osmParamsEditor.Reset();
            }
            // Either way the ticket ends up with the params editor's selected algo.
            CurrentTicket.SetOsmAlgo(osmParamsEditor.SelectedAlgo);
            
            // A modify target that has finished in the meantime is dropped by clearing the panel.
            if (ModifyingOrder != null && ModifyingOrder.IsFinalState)            
                ClearPanel();
            
            // Templates are kept per asset type, so the list is refilled for the new one.
            FillTemplates(Global.GlobalConfig.OsmTemplates, CurrentTicket.AssetType);
        }

        # endregion


        #region Windows Forms Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			// Designer components are disposed only on an explicit Dispose call, not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        

        private System.ComponentModel.IContainer components;
    	private ActionGroup groupOrders;
    	private TORLAFEN.UI.Actions.Action actNewOrder;
		private TORLAFEN.UI.Actions.Action actTransmit;
		private TORLAFEN.UI.Actions.Action actModify;
        private Button modifyButton;
        private Button newButton;
        private Button transmitButton;
        private Label ModifyingLabel;
    	private OSMParamsEditor osmParamsEditor;
    	private ActionGroup groupAlgos;
		private TORLAFEN.UI.Actions.Action actRefreshAlgoList;
		private Button refreshButton;
		private ActionGroup groupTemplates;
		private TORLAFEN.UI.Actions.Action actSaveTemplate;
		private TORLAFEN.UI.Actions.Action actDeleteTemplate;
		private GroupBox templatesGroupBox;
		private Button deleteTemplateButton;
		private Button saveTemplateButton;
		private System.Windows.Forms.ComboBox templatesComboBox;
		private OrderTimeEditor orderTimeEditor;
		private Label label1;
		/// <summary>
		/// Hosts only the active ticket control; ActivateTicket swaps its contents.
		/// </summary>
		private System.Windows.Forms.Panel ticketContainer;
		/// <summary>
		/// Its selection decides which ticket is active.
		/// </summary>
		private AssetClassCombo assetTypeCombo;
		
		#region InitializeComponent
		/// <summary>
		/// The action list's Update event drives actionList_Update, which enables the actions;
		/// buttons bind to actions by name through SetAction, and F8, F12 and F10 trigger new
		/// order, transmit and modify. actRefreshAlgoList is hidden. templatesComboBox is a sorted
		/// drop-down list, so names cannot be typed in, and its SelectedIndexChanged goes to
		/// templatesComboBox_SelectionChangeCommitted.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSMOrderPanel));
			this.groupOrders = new TORLAFEN.UI.Actions.ActionGroup();
			this.actNewOrder = new TORLAFEN.UI.Actions.Action();
			this.actTransmit = new TORLAFEN.UI.Actions.Action();
			this.actModify = new TORLAFEN.UI.Actions.Action();
			this.refreshButton = new System.Windows.Forms.Button();
			this.modifyButton = new System.Windows.Forms.Button();
			this.newButton = new System.Windows.Forms.Button();
			this.transmitButton = new System.Windows.Forms.Button();
			this.ModifyingLabel = new System.Windows.Forms.Label();
			this.groupAlgos = new TORLAFEN.UI.Actions.ActionGroup();
			this.actRefreshAlgoList = new TORLAFEN.UI.Actions.Action();
			this.groupTemplates = new TORLAFEN.UI.Actions.ActionGroup();
			this.actSaveTemplate = new TORLAFEN.UI.Actions.Action();
			this.actDeleteTemplate = new TORLAFEN.UI.Actions.Action();
			this.templatesGroupBox = new System.Windows.Forms.GroupBox();
			this.deleteTemplateButton = new System.Windows.Forms.Button();
			this.saveTemplateButton = new System.Windows.Forms.Button();
			this.templatesComboBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ticketContainer = new System.Windows.Forms.Panel();
			this.assetTypeCombo = new TORLAFEN.API.UI.AssetClassCombo();
			this.orderTimeEditor = new TORLAFEN.API.UI.Controls.OrderTimeEditor();
			this.osmParamsEditor = new TORLAFEN.API.UI.Controls.OSMParamsEditor();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.templatesGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupOrders);
			this.actionList.ActionGroups.Add(this.groupAlgos);
			this.actionList.ActionGroups.Add(this.groupTemplates);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// groupOrders
			// 
			this.groupOrders.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
									this.actNewOrder,
									this.actTransmit,
									this.actModify});
			this.groupOrders.Name = "groupOrders";
			resources.ApplyResources(this.groupOrders, "groupOrders");
			// 
			// actNewOrder
			// 
			this.actNewOrder.IntroductionDate = new System.DateTime(2008, 11, 20, 19, 14, 7, 162);
			this.actNewOrder.Name = "actNewOrder";
			this.actNewOrder.Shortcut = System.Windows.Forms.Keys.F8;
			resources.ApplyResources(this.actNewOrder, "actNewOrder");
			this.actNewOrder.Click += new System.EventHandler(this.actNewOrder_Click);
			// 
			// actTransmit
			// 
			this.actTransmit.IntroductionDate = new System.DateTime(2008, 11, 23, 15, 47, 22, 465);
			this.actTransmit.Name = "actTransmit";
			this.actTransmit.Shortcut = System.Windows.Forms.Keys.F12;
			resources.ApplyResources(this.actTransmit, "actTransmit");
			this.actTransmit.Click += new System.EventHandler(this.actTransmit_Click);
			// 
			// actModify
			// 
			this.actModify.IntroductionDate = new System.DateTime(2008, 12, 16, 14, 45, 29, 83);
			this.actModify.Name = "actModify";
			this.actModify.Shortcut = System.Windows.Forms.Keys.F10;
			resources.ApplyResources(this.actModify, "actModify");
			this.actModify.Click += new System.EventHandler(this.actModify_Click);
			// 
			// refreshButton
			// 
			this.actionList.SetAction(this.refreshButton, "actRefreshAlgoList");
			resources.ApplyResources(this.refreshButton, "refreshButton");
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.UseVisualStyleBackColor = true;
			// 
			// modifyButton
			// 
			this.actionList.SetAction(this.modifyButton, "actModify");
			resources.ApplyResources(this.modifyButton, "modifyButton");
			this.modifyButton.Name = "modifyButton";
			this.modifyButton.UseVisualStyleBackColor = true;
			// 
			// newButton
			// 
			this.actionList.SetAction(this.newButton, "actNewOrder");
			resources.ApplyResources(this.newButton, "newButton");
			this.newButton.Name = "newButton";
			this.newButton.UseVisualStyleBackColor = true;
			// 
			// transmitButton
			// 
			this.actionList.SetAction(this.transmitButton, "actTransmit");
			resources.ApplyResources(this.transmitButton, "transmitButton");
			this.transmitButton.Name = "transmitButton";
			this.transmitButton.UseVisualStyleBackColor = true;
			// 
			// ModifyingLabel
			// 
			resources.ApplyResources(this.ModifyingLabel, "ModifyingLabel");
			this.ModifyingLabel.ForeColor = System.Drawing.Color.Red;
			this.ModifyingLabel.Name = "ModifyingLabel";
			// 
			// groupAlgos
			// 
			this.groupAlgos.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
									this.actRefreshAlgoList});
			this.groupAlgos.Name = "groupAlgos";
			resources.ApplyResources(this.groupAlgos, "groupAlgos");
			// 
			// actRefreshAlgoList
			// 
			this.actRefreshAlgoList.IntroductionDate = new System.DateTime(2008, 12, 22, 16, 11, 12, 392);
			this.actRefreshAlgoList.Name = "actRefreshAlgoList";
			resources.ApplyResources(this.actRefreshAlgoList, "actRefreshAlgoList");
			this.actRefreshAlgoList.Visible = false;
			this.actRefreshAlgoList.Click += new System.EventHandler(this.actRefreshAlgoList_Click);
			// 
			// groupTemplates
			// 
			this.groupTemplates.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
									this.actSaveTemplate,
									this.actDeleteTemplate});
			this.groupTemplates.Name = "groupTemplates";
			resources.ApplyResources(this.groupTemplates, "groupTemplates");
			// 
			// actSaveTemplate
			// 
			this.actSaveTemplate.IntroductionDate = new System.DateTime(2009, 01, 30, 21, 41, 37, 780);
			this.actSaveTemplate.Name = "actSaveTemplate";
			resources.ApplyResources(this.actSaveTemplate, "actSaveTemplate");
			this.actSaveTemplate.Click += new System.EventHandler(this.actSaveTemplate_Click);
			// 
			// actDeleteTemplate
			// 
			this.actDeleteTemplate.IntroductionDate = new System.DateTime(2009, 01, 30, 21, 44, 08, 721);
			this.actDeleteTemplate.Name = "actDeleteTemplate";
			resources.ApplyResources(this.actDeleteTemplate, "actDeleteTemplate");
			this.actDeleteTemplate.Click += new System.EventHandler(this.actDeleteTemplate_Click);
			// 
			// templatesGroupBox
			// 
			resources.ApplyResources(this.templatesGroupBox, "templatesGroupBox");
			this.templatesGroupBox.Controls.Add(this.deleteTemplateButton);
			this.templatesGroupBox.Controls.Add(this.saveTemplateButton);
			this.templatesGroupBox.Controls.Add(this.templatesComboBox);
			this.templatesGroupBox.Name = "templatesGroupBox";
			this.templatesGroupBox.TabStop = false;
			// 
			// deleteTemplateButton
			// 
			this.actionList.SetAction(this.deleteTemplateButton, "actDeleteTemplate");
			resources.ApplyResources(this.deleteTemplateButton, "deleteTemplateButton");
			this.deleteTemplateButton.Name = "deleteTemplateButton";
			this.deleteTemplateButton.UseVisualStyleBackColor = true;
			// 
			// saveTemplateButton
			// 
			this.actionList.SetAction(this.saveTemplateButton, "actSaveTemplate");
			resources.ApplyResources(this.saveTemplateButton, "saveTemplateButton");
			this.saveTemplateButton.Name = "saveTemplateButton";
			this.saveTemplateButton.UseVisualStyleBackColor = true;
			// 
			// templatesComboBox
			// 
			resources.ApplyResources(this.templatesComboBox, "templatesComboBox");
			this.templatesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.templatesComboBox.FormattingEnabled = true;
			this.templatesComboBox.Name = "templatesComboBox";
			this.templatesComboBox.Sorted = true;
			this.templatesComboBox.SelectedIndexChanged += new System.EventHandler(this.templatesComboBox_SelectionChangeCommitted);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ticketContainer
			// 
			resources.ApplyResources(this.ticketContainer, "ticketContainer");
			this.ticketContainer.Name = "ticketContainer";
			this.ticketContainer.TabStop = true;
			// 
			// assetTypeCombo
			// 
			this.assetTypeCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.assetTypeCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.assetTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.assetTypeCombo.DropDownHeight = 150;
			this.assetTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.assetTypeCombo.FormattingEnabled = true;
			resources.ApplyResources(this.assetTypeCombo, "assetTypeCombo");
			this.assetTypeCombo.Name = "assetTypeCombo";
			this.assetTypeCombo.SelectedValue = TORLAFEN.API.UI.AssetPolicyType.Futures;
			this.assetTypeCombo.SelectedIndexChanged += new System.EventHandler(this.assetTypeCombo_SelectedIndexChanged);
			// 
			// orderTimeEditor
			// 
			resources.ApplyResources(this.orderTimeEditor, "orderTimeEditor");
			this.orderTimeEditor.Name = "orderTimeEditor";
			this.orderTimeEditor.ShowEndDate = false;
			this.orderTimeEditor.ShowStartDate = true;
			this.orderTimeEditor.ShowTitlesInLine = false;
			// 
			// osmParamsEditor
			// 
			resources.ApplyResources(this.osmParamsEditor, "osmParamsEditor");
			this.osmParamsEditor.Name = "osmParamsEditor";
			// 
			// OSMOrderPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.assetTypeCombo);
			this.Controls.Add(this.ticketContainer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ModifyingLabel);
			this.Controls.Add(this.modifyButton);
			this.Controls.Add(this.transmitButton);
			this.Controls.Add(this.orderTimeEditor);
			this.Controls.Add(this.newButton);
			this.Controls.Add(this.osmParamsEditor);
			this.Controls.Add(this.templatesGroupBox);
			this.MinimumSize = new System.Drawing.Size(400, 260);
			this.Name = "OSMOrderPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.templatesGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		# endregion

        
        #endregion
    }
}
