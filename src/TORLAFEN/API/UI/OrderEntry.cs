/*
 * Hosts a set of order tickets, one per ticket type and asset class, and swaps the visible ticket
 * into a container panel whenever the asset or type combo changes. Tickets are built once in the
 * constructor and placed in a grid indexed by ticket type and asset class. Each ticket's toolbar
 * layout is kept as an XML string under a "type.asset" key and is saved with the panel state.
 * Static helpers build order drafts from a contract or position, price them from the current
 * quote, and hand them to an activated or newly created panel. A static reference to the most
 * recently shown or focused panel lets other code read and set legs on its active ticket.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Data;
using TORLAFEN.Strategies;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.Utils;
using Tools = TORLAFEN.Tools;
using Contract = TORLAFEN.API.Contract;
using OrderDraft = TORLAFEN.API.OrderDraft;
using OrderType = TORLAFEN.Data.OrderType;
using IContainer = System.ComponentModel.IContainer;

#endregion

namespace TORLAFEN.API.UI
{
    [BusinessPanelAttribute(
        "Order Entry", TabHeader = "Order", MultipleMode = MultipleMode.Yes,
        Order = 1, ReleaseAutoShow = true, CanResizeDockForm = false)]
    public class OrderEntry : BasePanel
    {
        /// <summary>
        /// Element that WriteState writes after the base state; ReadState looks for it among the
        /// children of the state element's parent.
        /// </summary>
        private const string DockConfigNodeName = "DockConfig";
        private const string ShowtoolbarsAttributeName = "ShowToolBars";
        /// <summary>
        /// Asset class requested through TicketAssetClass before the panel loads; OnLoad applies it
        /// to the combo.
        /// </summary>
        private AssetPolicyType _ticketAssetClass;
        /// <summary>
        /// Ticket type requested through TicketType before the panel loads; OnLoad applies it
        /// again, and it defaults to Standard with no property.
        /// </summary>
        private ExtUITicketType _ticketType = new ExtUITicketType {TicketType = UITicketType.Standard, Property = null};

        /// <summary>
        /// Rows are indexed by (int)UITicketType and columns by (int)AssetPolicyType, so each
        /// enum's numeric values must fall within 0 to count-1. A ticket fills one cell for each
        /// asset it supports, and cells no ticket claims stay null.
        /// </summary>
        private readonly BasePanel[,] _storage =
            new BasePanel[Enum<UITicketType>.GetValues().Length, Enum<AssetPolicyType>.GetValues().Length];

        /// <summary>
        /// Maps a GetConfigName key such as "Standard.Futures" to the Entry XML written by
        /// SaveDockConfig.
        /// </summary>
        private readonly Dictionary<string, string> _dockStates = new CreatingDictionary<string, string>();
        /// <summary>
        /// Kept in registration order, which is the order ShowOrder and PopulateOrder search when
        /// they look for a ticket that can take an order.
        /// </summary>
        private readonly List<MultiAssetTicket> _allTickets = new List<MultiAssetTicket>();

        /// <summary>
        /// Tickets must be registered before SetAvailableAssets runs, because the available assets
        /// come from _allTickets. With no tickets registered, every asset would be excluded.
        /// </summary>
        public OrderEntry()
        {
            InitializeComponent();
            foreach (var ticket in CreateTickets())
                RegisterTicket(ticket);
            SetAvailableAssets(GetAvailableUIAssets());
        }

        /// <summary>
        /// True while UpdateSelectors rebuilds cbType. Clearing and reloading its items raises
        /// SelectedIndexChanged, and this flag stops that event from switching tickets halfway
        /// through the rebuild.
        /// </summary>
        private bool _isUpdatingSelectors;

        public bool IsAccountOrBlockReadOnly
        {
            set { AccountSelector.IsReadOnly = value; }
            get { return this.AccountSelector.IsReadOnly; }
        }

        public IAccountOrBlock AccountOrBlock
        {
            get { return AccountSelector.AccountOrBlock.ValueOrNull(); }
            set { AccountSelector.AccountOrBlock = value.ToMaybe(); }
        }

        /// <summary>
        /// The setter also stores the value in _ticketType so that OnLoad can reapply it. The
        /// getter reads the combo directly.
        /// </summary>
        [XmlSerializable]
        public ExtUITicketType TicketType
        {
            set { cbType.SelectedValue = _ticketType = value; }
            get { return cbType.SelectedValue; }
        }

        [XmlSerializable]
        public AssetPolicyType TicketAssetClass
        {
            // Only Futures, Forex and GTX are accepted. Any other value leaves both the field and
            // the combo unchanged.
            set
            {
                if (value == AssetPolicyType.Futures || value == AssetPolicyType.Forex || value == AssetPolicyType.GTX)
                    cbAsset.SelectedValue = _ticketAssetClass = value;
            }
            get { return cbAsset.SelectedValue; }
        }

        /// <summary>
        /// Excludes every asset not in the list. If the current selection becomes excluded, the
        /// combo falls back to its first item; otherwise the earlier selection is assigned again
        /// after the exclusion list changes.
        /// </summary>
        private void SetAvailableAssets(IEnumerable<AssetPolicyType> assets)
        {
            var selected = cbAsset.SelectedValue;
            var excluded = new List<AssetPolicyType>(TORLAFEN.UI.Tools.Minus(Enum<AssetPolicyType>.GetValues(), assets));
            cbAsset.ExcludeItems = excluded;
            if (excluded.Contains(selected))
                cbAsset.SelectedIndex = 0;
            else
                cbAsset.SelectedValue = selected;
        }

        private IEnumerable<AssetPolicyType> GetAvailableUIAssets()
        {
            return GetAvailableUIAssets(_allTickets);
        }

        /// <summary>
        /// Flattens the supported assets of all given tickets and removes duplicates. For example,
        /// two tickets that both support Futures yield a single Futures entry.
        /// </summary>
        private IEnumerable<AssetPolicyType> GetAvailableUIAssets(IEnumerable<MultiAssetTicket> tickets)
        {
            var result = new List<AssetPolicyType>();
            foreach (var s in tickets)
            {
                foreach (var a in s.SupportedUIAssets)
                {
                    result.Add(a);
                }
            }
            return Tools.Distinct(result);
        }

        /// <summary>
        /// Registration order is the search order used by ShowOrder and PopulateOrder. Subclasses
        /// can override this to supply a different ticket set.
        /// </summary>
        protected virtual IEnumerable<MultiAssetTicket> CreateTickets()
        {
            yield return new AbbreviatedOrderPanel();
            yield return new OCOOrderPanel();
            yield return new OSOOrderPanel();
            yield return new CompoundOrderPanel();
            yield return new CustomCompoundOrderPanel();            
        }

        /// <summary>
        /// Reapplies the values stored by the TicketType and TicketAssetClass setters. If the
        /// stored type is not among the combo items (index -1), the first item is selected.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // _disposing is set at the start of Dispose, so show and load work that arrives during
            // teardown is skipped.
            if (_disposing) return;
            cbAsset.SelectedValue = _ticketAssetClass;
            cbType.SelectedValue = _ticketType;
            if (cbType.SelectedIndex == -1 && cbType.Items.Count > 0)
                cbType.SelectedIndex = 0;
        }

        /// <summary>
        /// Marks this panel as the last active one and subscribes to login completion. OnHide
        /// removes the subscription, so each show is balanced by a hide.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            if (_disposing) return;

            Ticket.CheckShowStatus();
            _lastActiveOrderEntry = this;
            TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
            Select();
            Ticket.Select();
        }

        /// <summary>
        /// Forces a rebuild of the type list even when the asset and type did not change, because
        /// UpdateSelectors would otherwise return early.
        /// </summary>
        private void Global_OnLoginComplete()
        {
            UpdateSelectors(true);
        }

        protected internal override void OnHide()
        {
            base.OnHide();
            if (_disposing) return;
            if (Ticket != null)
                Ticket.CheckShowStatus();
            TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
        }

        /// <summary>
        /// Limits the asset combo to the assets supported by tickets that IsAccessibleTicket
        /// accepts.
        /// </summary>
        public override void HideUnaccessible()
        {
            SetAvailableAssets(GetAvailableUIAssets(Tools.Filter(AllTickets, IsAccessibleTicket)));
        }

        /// <summary>
        /// A ticket is inaccessible only if one of its PanelAccessibilityAttribute instances,
        /// including inherited ones, has Accessible set to false. A ticket with no such attribute
        /// counts as accessible.
        /// </summary>
        private bool IsAccessibleTicket(MultiAssetTicket ticket)
        {
            var attributes = ticket.GetType().GetCustomAttributes(true);
            foreach (var attr in attributes)
            {
                var accessAttr = attr as PanelAccessibilityAttribute;
                if (accessAttr != null && accessAttr.Accessible == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The same ticket object fills one grid cell per supported asset. A later ticket
        /// registered for the same type and asset overwrites the earlier one in that cell.
        /// </summary>
        private void RegisterTicket(MultiAssetTicket ticket)
        {
            _allTickets.Add(ticket);
            foreach (var asset in ticket.SupportedUIAssets)
            {
                _storage[(int)ticket.TicketType, (int)asset] = ticket;
                ticket.Dock = DockStyle.Fill;
                ticket.Tag = ticket.TicketType;
                ticket.TextChanged += TicketTextChanged;
            }
        }

        /// <summary>
        /// Only the displayed ticket can change the panel header or trigger a selector rebuild.
        /// Hidden tickets' text changes are ignored.
        /// </summary>
        private void TicketTextChanged(object sender, EventArgs e)
        {
            if (sender == Ticket)
            {
                HeaderText = ((MultiAssetTicket)sender).HeaderText;
                UpdateSelectors();
            }
        }

        protected internal override void OnToolBarVisibleChanged(bool visible)
        {
            base.OnToolBarVisibleChanged(visible);
            if (Ticket != null)
            {
                Ticket.OnTicketToolBarVisibleChanged(visible);
            }
        }

        /// <summary>
        /// Both cbAsset and cbType raise this handler. The type list is first rebuilt for the
        /// selected asset; the grid cell for the chosen type and asset is then shown. A null cell
        /// makes SetTicket return early.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isUpdatingSelectors)
                return;
            UpdateSelectors();
            var ticket = ((MultiAssetTicket) _storage[(int) cbType.SelectedValue.TicketType, (int) cbAsset.SelectedValue]);
            SetTicket(ticket);
            cbType.AdjustWidth();
        }

        /// <summary>
        /// Excludes every StrategyType that the ticket does not report as valid. If the current
        /// selection becomes excluded, the selection is cleared and SetTicketStrategyType picks the
        /// first remaining item, or Other when none remain.
        /// </summary>
        internal void UpdateStrategyTypes(MultiAssetTicket ticket)
        {
            var excluded = new List<StrategyType>();
            var validStrategies = ticket.GetValidStrategyTypes().ToList();
            foreach (StrategyType item in Enum.GetValues(typeof (StrategyType)))
            {
                if (!validStrategies.Contains(item))
                {
                    excluded.Add(item);
                }
            }
            cbOptionType.ExcludeItems = excluded;
            if (excluded.Contains(cbOptionType.SelectedValue))
            {
                cbOptionType.SelectedIndex = -1;
                SetTicketStrategyType(ticket);
            }
        }

        /// <summary>
        /// One ticket object can serve several assets, so newTicket may be the displayed ticket
        /// itself. Its layout is saved under the old "type.asset" key before SetUIAssetClass
        /// changes CurrentAsset. The new key's layout is loaded afterwards.
        /// </summary>
        private void SetTicket(MultiAssetTicket newTicket)
        {
            try
            {
                if (newTicket == null) return;
                newTicket.TicketProperty = cbType.SelectedValue.Property;
                UpdateStrategyTypes(newTicket);

                if (Ticket != null)
                {
                    // Nothing to do when the same ticket already shows the selected type and
                    // asset. This also skips the save and hide steps.
                    if (newTicket == Ticket && Ticket.TicketType == cbType.SelectedValue.TicketType && Ticket.CurrentAsset == cbAsset.SelectedValue)
                        return;
                    SaveDockConfig();
                    Ticket.OnTicketHide(this);
                }
                Ticket = newTicket;
                Ticket.OnTicketShow(this);
                Ticket.SetUIAssetClass(cbAsset.SelectedValue);
                HeaderText = Ticket.HeaderText;
                LoadDockConfig();
            }
            finally
            {
                // Runs even on the early returns or on an exception, so the strategy label and
                // combo are visible only for an enabled ticket with a custom option type.
                lbStrategyType.Visible = cbOptionType.Visible = newTicket != null && newTicket.IsEnabled && newTicket.CustomOptionType;
            }
        }

        /// <summary>
        /// The displayed ticket is the single child of pnContainer. The setter sizes the panel for
        /// the new ticket before adding it, and the getter returns null while the container is
        /// empty.
        /// </summary>
        private MultiAssetTicket Ticket
        {
            set
            {
                pnContainer.Controls.Clear();
                UpdateMinSize(value);
                pnContainer.Controls.Add(value);
                value.CheckShowStatus();
            }
            get
            {
                if (pnContainer.Controls.Count > 0)
                    return (MultiAssetTicket) pnContainer.Controls[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Without force, nothing happens when the displayed ticket already matches the selected
        /// asset and type. Otherwise each enabled ticket in the asset's column adds one entry per
        /// available property, or a single entry with a null property. For example, properties p1
        /// and p2 give two entries of the same ticket type.
        /// </summary>
        private void UpdateSelectors(bool force = false)
        {
            var asset = cbAsset.SelectedValue;
            var type = cbType.SelectedValue;
            if (!force && Ticket != null && Ticket.CurrentAsset == asset && Ticket.TicketType == type.TicketType)
            {
                return;
            }

            _isUpdatingSelectors = true;
            cbType.Items.Clear();            
            var newItems = new List<ExtUITicketType>();
            string property = null;
            foreach (var value in Enum<UITicketType>.GetValues())
            {
                var ticket = _storage[(int) value, (int) asset] as MultiAssetTicket;
                if (ticket != null && ticket.IsEnabled)
                {
                    if (value == type.TicketType)
                    {
                        // The property of the currently selected type is taken from its ticket, so
                        // reselection keeps the ticket's own property.
                        property = ticket.TicketProperty;
                    }
                    if (ticket.AvailableTicketProperties.Length > 0)
                    {
                        foreach (var prop in ticket.AvailableTicketProperties)
                        {
                            newItems.Add(new ExtUITicketType(){TicketType = value, Property = prop });
                        }
                    }
                    else
                    {
                        newItems.Add(new ExtUITicketType() { TicketType = value, Property = null});
                    }
                }
            }
            cbType.Load(newItems, Singleton<CamelFormatter<ExtUITicketType>>.Instance);
            cbType.SelectedValue = new ExtUITicketType() {TicketType = type.TicketType, Property = property ?? type.Property}; 
            // An index of -1 means the previous type is not in the rebuilt list; the first entry
            // is chosen then.
            if (cbType.SelectedIndex < 1)
                cbType.SelectedIndex = 0;
            _isUpdatingSelectors = false;
            // The account selector follows the asset class after the guard flag is reset.
            AccountSelector.AssetPolicyType = asset;
        }

        /// <summary>
        /// Produces keys such as "Standard.Futures". WriteState uses the key as an XML element
        /// name.
        /// </summary>
        private string GetConfigName(MultiAssetTicket ticket)
        {
            return ticket.TicketType + "." + ticket.CurrentAsset;
        }

        /// <summary>
        /// Takes the ticket's action list, then restores the saved toolbar layout for its type and
        /// asset. With no saved entry, or an empty layout element, the default toolbox is used. The
        /// Entry root's first child holds what WriteToolStrips wrote.
        /// </summary>
        private void LoadDockConfig()
        {
            actionList = Ticket.actionList;
            var key = GetConfigName(Ticket);
            if (!_dockStates.ContainsKey(key))
            {
                ResetToolbox();
                return;
            }
            var xDoc = new XmlDocument {XmlResolver = null};
            xDoc.LoadXml(_dockStates[key]);
            if (xDoc.DocumentElement == null)
                throw new Exception("entry element not found");
            var dockConfig = xDoc.DocumentElement.FirstChild;
            if (dockConfig.HasChildNodes)
            {
                DockContainer.ReadToolStrips(dockConfig as XmlElement);
            }
            else
            {
                ResetToolbox();
            }
            //Load ToolStrips settings
            const string ShowToolStripsString = ShowtoolbarsAttributeName;
            if (xDoc.DocumentElement.Attributes[ShowToolStripsString] != null)
            {
                // bool.Parse accepts the "True" and "False" text that SaveDockConfig writes with
                // bool.ToString.
                DockContainer.ShowToolBars = bool.Parse(xDoc.DocumentElement.Attributes[ShowToolStripsString].Value);
            }
        }

        /// <summary>
        /// Default layout: toolbars are auto-configured with image-only items and then hidden.
        /// </summary>
        private void ResetToolbox()
        {
            DockContainer.AutoConfigure(false, false, true, ToolStripItemDisplayStyle.Image);
            DockContainer.ShowToolBars = false;
        }

        /// <summary>
        /// Writes an Entry element that carries the ShowToolBars attribute and wraps the toolstrip
        /// layout. No XML declaration is written, so WriteState can embed the text raw.
        /// </summary>
        private void SaveDockConfig()
        {
            var key = GetConfigName(Ticket);
            var buffer = new StringBuilder();
            var settings = new XmlWriterSettings {OmitXmlDeclaration = true};
            using (var writer = XmlWriter.Create(buffer, settings))
            {
                writer.WriteStartElement("Entry");
                writer.WriteAttributeString(ShowtoolbarsAttributeName, DockContainer.ShowToolBars.ToString());
                DockContainer.WriteToolStrips(writer);
                writer.WriteEndElement();
            }
            _dockStates[key] = buffer.ToString();
        }

        /// <summary>
        /// Drops all layouts held in memory, then loads one entry per child of DockConfig. The
        /// child element's name becomes the key and its inner XML the value. Without a DockConfig
        /// element, the dictionary stays empty.
        /// </summary>
        public override void ReadState(XmlElement state)
        {
            base.ReadState(state);
            _dockStates.Clear();
            var dockConfig = state.ParentNode.SelectSingleNode(DockConfigNodeName) as XmlElement;
            if (dockConfig == null)
                return;
            foreach (XmlNode child in dockConfig.ChildNodes)
                _dockStates.Add(child.Name, child.InnerXml);
        }

        /// <summary>
        /// Writes each layout as an element named by its key, with the stored XML written raw
        /// inside it. The finally block closes DockConfig even if an entry fails to write.
        /// </summary>
        public override void WriteState(XmlWriter state)
        {
            base.WriteState(state);
            state.WriteStartElement(DockConfigNodeName);
            try
            {
                foreach (var pair in _dockStates)
                {
                    state.WriteStartElement(pair.Key);
                    state.WriteRaw(pair.Value);
                    state.WriteEndElement();
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        private IEnumerable<MultiAssetTicket> AllTickets
        {
            get { return _allTickets; }
        }

        /// <summary>
        /// Adds the space taken outside the container to the ticket's minimum height. For example,
        /// Height 400 with a container of 350 leaves 50, so a ticket minimum of 200 gives 250. The
        /// minimum size is only reassigned when it changes.
        /// </summary>
        public void UpdateMinSize(MultiAssetTicket ticket)
        {
            var height = ticket.MinimumSize.Height + (Height - pnContainer.Height);
            if (MinimumSize.Width != ticket.MinimumSize.Width || MinimumSize.Height != height)
            {
                MinimumSize = new Size(ticket.MinimumSize.Width, height);
                if (DockContainer != null)
                    DockContainer.UpdateMinSize();
            }
        }

        /// <summary>
        /// Does nothing when no ticket fills the cell. Setting the two properties changes the
        /// combos, whose change handlers from InitializeComponent switch the displayed ticket. The
        /// ticket's first available property is used, or null when it has none.
        /// </summary>
        public void SetActiveTicket(AssetPolicyType policyType, UITicketType ticketType)
        {
            var ticket = (MultiAssetTicket) _storage[(int) ticketType, (int) policyType];
            if (ticket == null) return;
            TicketAssetClass = policyType;
            TicketType = new ExtUITicketType() { TicketType = ticketType, Property = (ticket.AvailableTicketProperties != null && ticket.AvailableTicketProperties.Length > 0) ? ticket.AvailableTicketProperties[0] : null };
        }

        /// <summary>
        /// Positions without a contract are ignored.
        /// </summary>
        public static void PopulateExitOrder(IPositionWrapper position, bool isLimit)
        {
            if (position.Contract != null)
            {
                PopulateExitOrder(position.Contract, position.Net.Volume, isLimit);
            }
        }

        /// <summary>
        /// The quantity is the absolute net volume, so a net of -5 gives 5, and the close side is
        /// derived with net &lt;= 0 as the flag. Only limit exits are priced from the quote; other
        /// exits keep the draft's default type.
        /// </summary>
        private static void PopulateExitOrder(Contract contract, int net, bool isLimit)
        {               
            var order = TORLAFENClient.Global.CreateDraft();
            order.Contract = contract;
            order.Quantity = Math.Abs(net);
            order.Side = APITools.GetCloseSide(AssetClassConditions.GetPolicy(contract).Type, net <= 0);
            if (isLimit)
            {
                order.Type = OrderType.Limit;
                SetPrice(order);
            }
            
            PopulateOrder(order);
        }

        public static void PopulateOrder(OrderDraft orderDraft)
        {
            PopulateOrder(orderDraft, false);
        }

        /// <summary>
        /// A draft with a contract takes its kind and policy from that contract. A draft with only
        /// a custom compound uses the Futures policy. A draft with neither is ignored.
        /// </summary>
        public static void PopulateOrder(OrderDraft orderDraft, bool newWindow)
        {
                ContractKind contractKind;
                AssetClassConditions.IAssetPolicy policy;
                if (orderDraft.Contract != null)
                {
                    contractKind = orderDraft.Contract.BaseContract.ContractKind;
                    policy = AssetClassConditions.GetPolicy(orderDraft.Contract);
                }
                else
                    if (orderDraft.CustomCompound != null)
                    {
                     contractKind = ContractKind.CustomCompound;
                     policy = AssetClassConditions.GetPolicy(AssetPolicyType.Futures);
                    }
                    else
                    {
                        return;
                    }

                // Either opens a new panel or activates an existing one. The first ticket that
                // supports the draft's contract kind is activated and filled (the order ticket
                // before the spread tickets, as ShowOrder picks them).
                var window = newWindow ? (OrderEntry)ViewManager.Manager.CreateNewView(typeof(OrderEntry), true) : (OrderEntry)ViewManager.Manager.Activate(typeof(OrderEntry));
           
                foreach (var ticket in window.AllTickets)
                {
                    var populatable = ticket as IShowOrderDraft;
                    if (populatable != null)
                    {
                        foreach (var kind in populatable.SupportedContractKindsForPopulating)
                        {
                            if (kind == contractKind)
                            {
                                window.SetActiveTicket(policy.Type, ticket.TicketType);
                                populatable.ShowOrderDraft(orderDraft);
                                return;
                            }
                        }
                    }
                }
        }

        public static void PopulateOrder(Contract contract, int qty, OrderSide side)
        {
            var order = GetDraftForPopulating(contract, qty, side);
            PopulateOrder(order);
        }

        public static void PopulateOrder(Contract contract, int qty, bool isBid)
        {
            PopulateOrder(GetDraftForPopulating(contract, qty, isBid));
        }

        /// <summary>
        /// A quantity of -1 keeps the default quantity, because the draft builders only assign qty
        /// when it is greater than -1.
        /// </summary>
        public static void PopulateOrder(Contract contract, bool isBid)
        {
            PopulateOrder(contract, -1, isBid);
        }

        public static void PopulateOrder(Contract contract, OrderSide orderSide, int qty)
        {
            PopulateOrder(GetDraftForPopulating(contract, qty, orderSide));
        }

        public static void PopulateOrder(Contract contract, OrderSide orderSide)
        {
            PopulateOrder(contract, orderSide, -1);
        }

        /// <summary>
        /// Goes through the draft builder that takes contract, quantity and side, with qty -1, so
        /// the default quantity is kept and Side is assigned as Undefined.
        /// </summary>
        public static void PopulateOrder(Contract contract)
        {
            PopulateOrder(contract, OrderSide.Undefined);
        }

        /// <summary>
        /// The side is set before pricing because SetPrice picks ask or bid by side. The default
        /// draft has already been priced once with its default side.
        /// </summary>
        public static OrderDraft GetDraftForPopulating(Contract contract, int qty, OrderSide side)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");
            OrderDraft orderDraft = GetDefaultDraft(contract);
            orderDraft.Side = side;
            if (qty > -1)
                orderDraft.Quantity = qty;
            SetPrice(orderDraft);
            return orderDraft;
        }

        /// <summary>
        /// The side comes from APITools.GetSide with the negated bid flag, and the type is forced
        /// to Market. The quantity is assigned after pricing because the price does not depend on
        /// it.
        /// </summary>
        public static OrderDraft GetDraftForPopulating(Contract contract, int qty, bool isBid)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");
            OrderDraft orderDraft = GetDefaultDraft(contract);
            orderDraft.Type = OrderType.Market;
            orderDraft.Side = APITools.GetSide(contract, !isBid);
            SetPrice(orderDraft);
            if (qty > -1)
                orderDraft.Quantity = qty;
            return orderDraft;
        }

        /// <summary>
        /// An Undefined side keeps the side from the default draft. Any other side replaces it.
        /// </summary>
        public static OrderDraft GetDraftForPopulating(Contract contract, OrderSide orderSide)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");
            OrderDraft orderDraft = GetDefaultDraft(contract);
            orderDraft.Side = orderSide == OrderSide.Undefined ? orderDraft.Side : orderSide;
            orderDraft.Contract = contract;
            SetPrice(orderDraft);
            return orderDraft;
        }

        /// <summary>
        /// Defaults come from the global order configuration for the contract's asset policy type.
        /// </summary>
        private static OrderDraft GetDefaultDraft(Contract contract)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");
            var policyType = AssetClassConditions.GetPolicy(contract).Type;
            var order = Global.GlobalConfig.OrderDefaults.CreateDraft(policyType, contract);
            SetPrice(order);
            return order;
        }

        /// <summary>
        /// Buy sides use the ask price and sell sides the bid price; either falls back to the last
        /// price when it is 0. For example, a buy with ask 0 and last 101.5 gets 101.5. Price2
        /// mirrors Price. Without a quote, both prices stay untouched.
        /// </summary>
        private static void SetPrice(OrderDraft draft)
        {
            if (draft.Contract != null && draft.Contract.CurrentPrice != null)
            {
                draft.Price = Tools.IsBuySide(draft.Side)
                                  ? draft.Contract.CurrentPrice.AskPrice != 0
                                        ? draft.Contract.CurrentPrice.AskPrice
                                        : draft.Contract.CurrentPrice.LastPrice
                                  : draft.Contract.CurrentPrice.BidPrice != 0
                                        ? draft.Contract.CurrentPrice.BidPrice
                                        : draft.Contract.CurrentPrice.LastPrice;
                draft.Price2 = draft.Price;
            }
        }

        /// <summary>
        /// Focusing the panel marks it as the last active one, as OnShow does.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            _lastActiveOrderEntry = this;
        }

        /// <summary>
        /// Shared across all OrderEntry panels. Dispose clears it when the referenced panel is
        /// disposed.
        /// </summary>
        private static OrderEntry _lastActiveOrderEntry;

        /// <summary>
        /// Returns -1 when no panel has been active or the last active one is not showing.
        /// </summary>
        public static int GetGlobalActiveLegsCount()
        {
            if (_lastActiveOrderEntry == null || !_lastActiveOrderEntry.ShowStatus)
                return -1;
            return _lastActiveOrderEntry.Ticket.LegCount;
        }

        /// <summary>
        /// Legs are numbered from 1. Numbers outside 1 to LegCount, or calls made while no panel is
        /// showing, are ignored.
        /// </summary>
        internal static void SetLeg(int leg, Contract contract)
        {
            if (_lastActiveOrderEntry != null && _lastActiveOrderEntry.ShowStatus &&
                leg <= _lastActiveOrderEntry.Ticket.LegCount && leg >= 1)
            {
                _lastActiveOrderEntry.Ticket.SetLegContract(leg, contract);
            }
        }

        /// <summary>
        /// Custom compound orders are shown under the Futures asset. Tickets are tried in
        /// registration order, and only the first one that supports the order receives it.
        /// </summary>
        public void ShowOrder(Order order)
        {
            if (order == null || order.Contract == null) return;
            ViewManager.Manager.Activate(this, false);
            var type = (order.CustomCompound != null ? AssetPolicyType.Futures : AssetClassConditions.GetPolicy(order.Contract).Type);
            foreach (var ticket in AllTickets)
            {
                var supported = ticket as IShowOrder;
                if (supported != null && supported.IsOrderSupported(order))
                {
                    SetActiveTicket(type, ticket.TicketType);
                    supported.ShowOrder(order);
                    break;
                }
            }
        }

        private bool _disposing;

        /// <summary>
        /// Pushes the chosen strategy type to the displayed ticket.
        /// </summary>
        private void cbOptionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTicketStrategyType(Ticket);
        }

        /// <summary>
        /// With nothing selected, the first listed strategy is chosen, or Other when the list is
        /// empty. The ticket may be null, in which case only the combo is updated.
        /// </summary>
        private void SetTicketStrategyType(MultiAssetTicket ticket)
        {
            if (cbOptionType.SelectedIndex == -1)
            {
                cbOptionType.SelectedValue = cbOptionType.Items.Count > 0 ? (StrategyType)cbOptionType.Items[0] : StrategyType.Other;
            }
            if (ticket != null)
            {
                ticket.TicketStrategyType = cbOptionType.SelectedValue;
            }
        }

        private IContainer components;
        private Panel pnContainer;
        private Label label1;
        private Label lbType;
        private Label lbStrategyType;
        internal AssetClassCombo cbAsset;
        internal TicketTypeCombo cbType;
        internal TicketOptionsTypeCombo cbOptionType;
        internal TableLayoutPanel topPanel;
        internal FlowLayoutPanel assetTypePanel;
        private Panel accountPanel;
        internal TORLAFEN.API.UI.Controls.AccountSelector AccountSelector;

        /// <summary>
        /// _disposing is set first so that the show and hide handlers called during teardown return
        /// early. Every registered ticket is detached, unsubscribed and disposed, including tickets
        /// that are not currently displayed in pnContainer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _disposing = true;
                if (components != null)
                    components.Dispose();
                if (_lastActiveOrderEntry == this)
                    _lastActiveOrderEntry = null;
                foreach (var ticket in _allTickets)
                {
                    ticket.Parent = null;
                    ticket.CheckShowStatus();
                    ticket.TextChanged -= TicketTextChanged;
                    ticket.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header row with the account, asset, type and strategy selectors, and the
        /// container that holds the ticket. cbAsset is wired to cbType_SelectedIndexChanged, so an
        /// asset change takes the same path as a type change.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OrderEntry));
            pnContainer = new Panel();
            assetTypePanel = new FlowLayoutPanel();
            label1 = new Label();
            cbAsset = new AssetClassCombo();
            lbType = new Label();
            cbType = new TicketTypeCombo();
            lbStrategyType = new Label();
            cbOptionType = new TicketOptionsTypeCombo();
            topPanel = new TableLayoutPanel();
            AccountSelector = new TORLAFEN.API.UI.Controls.AccountSelector();
            accountPanel = new Panel();
            ((ISupportInitialize)actionList).BeginInit();
            assetTypePanel.SuspendLayout();
            topPanel.SuspendLayout();
            accountPanel.SuspendLayout();
            SuspendLayout();
            // 
            // actionList
            // 
            actionList.UpdateEnabled = true;
            // 
            // pnContainer
            // 
            resources.ApplyResources(pnContainer, "pnContainer");
            pnContainer.Name = "pnContainer";
            // 
            // assetTypePanel
            // 
            assetTypePanel.Controls.Add(label1);
            assetTypePanel.Controls.Add(cbAsset);
            assetTypePanel.Controls.Add(lbType);
            assetTypePanel.Controls.Add(cbType);
            assetTypePanel.Controls.Add(lbStrategyType);
            assetTypePanel.Controls.Add(cbOptionType);
            resources.ApplyResources(assetTypePanel, "assetTypePanel");
            assetTypePanel.Name = "assetTypePanel";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cbAsset
            // 
            cbAsset.DisabledBackColor = SystemColors.ButtonFace;
            cbAsset.DisabledForeColor = SystemColors.GrayText;
            resources.ApplyResources(cbAsset, "cbAsset");
            cbAsset.DrawMode = DrawMode.OwnerDrawFixed;
            cbAsset.DropDownHeight = 150;
            cbAsset.DropDownStyle = ComboBoxStyle.DropDownList;
            cbAsset.FormattingEnabled = true;
            cbAsset.Name = "cbAsset";
            cbAsset.SelectedValue = AssetPolicyType.Futures;
            cbAsset.SelectedIndexChanged += cbType_SelectedIndexChanged;
            // 
            // lbType
            // 
            resources.ApplyResources(lbType, "lbType");
            lbType.Name = "lbType";
            // 
            // cbType
            // 
            cbType.DisabledBackColor = SystemColors.ButtonFace;
            cbType.DisabledForeColor = SystemColors.GrayText;
            resources.ApplyResources(cbType, "cbType");
            cbType.DrawMode = DrawMode.OwnerDrawFixed;
            cbType.DropDownHeight = 150;
            cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbType.FormattingEnabled = true;
            cbType.Name = "cbType";
            cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;
            // 
            // lbStrategyType
            // 
            resources.ApplyResources(lbStrategyType, "lbStrategyType");
            lbStrategyType.Name = "lbStrategyType";
            // 
            // cbOptionType
            // 
            cbOptionType.DisabledBackColor = SystemColors.ButtonFace;
            cbOptionType.DisabledForeColor = SystemColors.GrayText;
            resources.ApplyResources(cbOptionType, "cbOptionType");
            cbOptionType.DrawMode = DrawMode.OwnerDrawFixed;
            cbOptionType.DropDownHeight = 150;
            cbOptionType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbOptionType.FormattingEnabled = true;
            cbOptionType.Name = "cbOptionType";
            cbOptionType.SelectedValue = StrategyType.Other;
            cbOptionType.SelectedIndexChanged += cbOptionType_SelectedIndexChanged;
            // 
            // topPanel
            // 
            resources.ApplyResources(topPanel, "topPanel");
            topPanel.Controls.Add(accountPanel, 0, 0);
            topPanel.Controls.Add(assetTypePanel, 0, 0);
            topPanel.Name = "topPanel";
            // 
            // AccountSelector
            // 
            AccountSelector.AccountOrBlock = Maybe<IAccountOrBlock>.None;
            resources.ApplyResources(AccountSelector, "AccountSelector");
            AccountSelector.IsVisibleWhenSingleAccount = false;
            AccountSelector.Name = "AccountSelector";
            // 
            // accountPanel
            // 
            resources.ApplyResources(accountPanel, "accountPanel");
            accountPanel.Controls.Add(AccountSelector);
            accountPanel.Name = "accountPanel";
            // 
            // OrderEntry
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(pnContainer);
            Controls.Add(topPanel);
            MinimumSize = new Size(0, 0);
            Name = "OrderEntry";
            ((ISupportInitialize)actionList).EndInit();
            assetTypePanel.ResumeLayout(false);
            assetTypePanel.PerformLayout();
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            accountPanel.ResumeLayout(false);
            accountPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
