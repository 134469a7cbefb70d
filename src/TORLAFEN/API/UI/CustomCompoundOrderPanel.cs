/*
 * Builds a futures order ticket for user-defined strategy (compound) orders: up to four legs, each
 * with a side, contract and quantity, plus an overall side, order type, limit price, time in force
 * and account. Setting TicketProperty picks the compound type and rebuilds the strategy list; the
 * chosen strategy then decides how many legs are active and how they are checked, priced and
 * described. Control events flow into LegChanged, which rechecks the legs, refreshes the pricer
 * and rules text and suggests contracts, guarded by a shared counter so batch updates don't
 * retrigger it. GetSerializableDraft and GetDraft turn the controls back into an order draft for
 * sending, templates and validation. ShowOrder switches the panel into modify mode for a live
 * order, and order-state or command events leave that mode again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.Data;
using TORLAFEN.Strategies;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Classes;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using IContainer = System.ComponentModel.IContainer;

namespace TORLAFEN.API.UI
{
	[BusinessPanel("User-Defined Strategy Order Entry", MultipleMode = MultipleMode.One, TabHeader = "Strategy", SuperCategory = "Order Tickets", Order = 30)]
	[CustomCompoundOrderPanel]
	public class CustomCompoundOrderPanel : MultiAssetTicket, IShowOrderDraft, IShowOrder
	{
		#region Private fields

		/// <summary>
		/// Nonzero while the panel is changing several controls at once; LegChanged returns at once
		/// while it is nonzero, so events raised by those changes do not recheck or reprice the
		/// legs halfway through.
		/// </summary>
		private readonly InterlockedCounter _updateCounter = new InterlockedCounter();
		/// <summary>
		/// Wraps the four side/contract/quantity rows placed in tlPanel; leg 0 is the row of
		/// cbSide1, contractLookup1 and edQty1.
		/// </summary>
		private readonly CompoundLegs _legs;
		/// <summary>
		/// Rebuilt whenever TicketProperty changes, from the policies of the parsed compound type;
		/// empty when the type is None.
		/// </summary>
		private readonly List<SuggestedStrategyPolicy> _strategies = new List<SuggestedStrategyPolicy>();
		/// <summary>
		/// Three-state: Unchecked turns suggestions off, Checked and Indeterminate both suggest but
		/// pass different flags to the legs (see DoSuggestContracts).
		/// </summary>
		[XmlSerializable]
		public CheckState SuggestContracts
		{
			get { return cbSuggestFirstContract.CheckState; }
			set { cbSuggestFirstContract.CheckState = value; }
		}

		private CompoundType _compoundType;
		private OrderDraft _draft;
		private Order _originalOrder;
		/// <summary>
		/// Contract whose market price was last written into the limit box; UpdateContractPrices
		/// skips its work while the first leg still holds this contract, so a price the user sees
		/// is not overwritten again and again.
		/// </summary>
		private Contract _lastPriceUpdatedContract;

		private TicketUpdateMonitor _ticketUpdateMonitor;
		/// <summary>
		/// Sizes of the three combos borrowed from the order entry in OnTicketShow, read back by
		/// index in OnTicketHide.
		/// </summary>
		private readonly List<Size> _storedSizes = new List<Size>();

		private IContainer components;
		private GroupBox gbOrderSpec;
		private OrderTimeEditor orderTimeEditor;
		private OrderSideCombo cbSide4;
		private OrderSideCombo cbSide3;
		private OrderSideCombo cbSide2;
		private OrderSideCombo cbSide1;
		private ContractLookup contractLookup4;
		private ContractLookup contractLookup3;
		private ContractLookup contractLookup2;
		private ContractLookup contractLookup1;
		private NumericUpDown edQty3;
		private NumericUpDown edQty2;
		private NumericUpDown edQty1;
		private NumericUpDown edQty4;
		private PriceEditBox pedLimit;
		private OrderFlagsCombo cbOrderFlags;
		private Label label2;
		private Button Cancel;
		private Button btNewOrder;
		private Button btTransmit;
		private ActionGroup groupGeneral;
		private TORLAFEN.UI.Actions.Action actTransmit;
		private TORLAFEN.UI.Actions.Action actModify;
		private TORLAFEN.UI.Actions.Action actNewOrder;
		private TORLAFEN.UI.Actions.Action actCancel;
		private ActionGroup groupTemplates;
		private TORLAFEN.UI.Actions.Action actSaveTemplate;
		private TORLAFEN.UI.Actions.Action actDeleteTemplate;
		private TORLAFEN.UI.Actions.Action actTemplates;
		private Button btnDeleteTemplate;
		private Button btnSaveTemplate;
		private ComboBox templateCombo;
		private Label lblTemplate;
		private EquityOptionsPricer equityOptionsPricer;
		private Label label7;
		private OrderTypeCombo orderTypeCombo;
		private Label label6;
		private CheckBox cbLockPrice;
		private GroupBox gbRules;
		private LinkLabel llMoreInfo;
		private ScrollableRichTextBox rtbRules;
		private System.Windows.Forms.ToolTip toolTip;
		private Button btModifyOrder;
		private TableLayoutPanel tlPanel;
		private Panel commentsPanel;
		private TextBox commentsTextBox;
		private Label commentsLabel;
		private CheckBox cbSuggestFirstContract;
		private GroupBox gbSide;
		private FlowLayoutPanel pnlSide;
		private RadioButton rbBuy;
		private RadioButton rbSell;
		private AccountSelector accountSelector;

		#endregion

		#region Constructor

		public CustomCompoundOrderPanel()
		{
			InitializeComponent();

			_legs = new CompoundLegs(this, tlPanel.Controls);

			// Outside TDM the comments row is hidden and the panel, including its minimum size,
			// shrinks by the 27 pixels that row takes.
			if (!ControlHelper.IsTDM())
			{
				commentsPanel.Visible = false;
				this.Height -= 27;
				this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height - 27);
			}

			_uiAssetClass = AssetPolicyType.Futures;
			cbOrderFlags.UpdateAssetClass(this.AssetPolicy);
			orderTypeCombo.UpdateAssetClass(this.AssetPolicy);

			// Every order type except Market and Limit is excluded, so the combo offers only those
			// two.
			var list = new List<OrderType>();
			foreach (OrderType value in Enum.GetValues(typeof(OrderType)))
			{
				if (value != OrderType.Market && value != OrderType.Limit)
					list.Add(value);
			}
			orderTypeCombo.ExcludeItems = list;

			FillTemplates();
			rtbRules.BackColor = gbRules.BackColor;
			rtbRules.LinkToolTipRequest += rtbRules_LinkToolTipRequest;
			_ticketUpdateMonitor = new TicketUpdateMonitor(this, TickedUpdated);
			// The account selector is a user control, which the monitor does not look into.
			accountSelector.SelectedAccountChanged += accountOrBlock => TickedUpdated(this, EventArgs.Empty);
		}

		public override bool IsEnabled
		{
			get { return CustomCompoundOrderPanelAttribute.IsAccessible(); }
		}

		public override UITicketType TicketType
		{
			get { return UITicketType.UDS; }
		}

		protected override string GetHeaderText()
		{
			return "UDS Spread Order Entry";
		}

		private bool IsBuy
		{
			get { return rbBuy.Checked; }
		}

		#endregion

		public override string TicketProperty
		{
			get
			{
				return base.TicketProperty;
			}
			set
			{
				if (base.TicketProperty == value) return;
				base.TicketProperty = value;

				_compoundType = ParseCompoundType(value);
				_strategies.Clear();
				if (_compoundType != CompoundType.None)
				{
					foreach (var item in StrategyPolicyHolder.GetPolicy(_compoundType).NotNull())
						_strategies.Add(new SuggestedStrategyPolicy(item));
				}
				NewOrder();
			}
		}

		public override StrategyType TicketStrategyType
		{
			get
			{
				return base.TicketStrategyType;
			}
			set
			{
				if (base.TicketStrategyType == value) return;
				base.TicketStrategyType = value;
				UpdateStrategyType(true);
			}
		}

		public override string[] AvailableTicketProperties
		{
			// Uses the same description strings that ParseCompoundType matches in its second pass,
			// so any listed value can be set back as TicketProperty.
			get { return Array.ConvertAll(StrategyPolicyHolder.SupportedCompoundTypes.ToArray(),FormatCompoundType); }
		}

		public override bool CustomOptionType
		{
			get {
				// A selected strategy with a StrategyType other than None counts as a custom
				// option type; with no strategy the base class decides.
				return SelectedStrategy != null ? SelectedStrategy.StrategyType != StrategyType.None
					: base.CustomOptionType;
			}
		}

		protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription
		{
			get { return _legs.StrategyLegs.Convert(l => l.ContractControl); }
		}

		/// <summary>
		/// True only when the built draft reports no invalid parts and, if a strategy is selected,
		/// that strategy accepts the current legs.
		/// </summary>
		private bool IsValid
		{
			get
			{
				return GetDraft().GetInvalidParts() == OrderParts.None
				       && (SelectedStrategy == null || SelectedStrategy.Check(_legs.StrategyLegs).IsOK);
			}
		}

		/// <summary>
		/// The panel is modifying a live order exactly while _originalOrder is set; CancelEdit and
		/// NewOrder clear it.
		/// </summary>
		private bool IsInModify
		{
			get { return _originalOrder != null; }
		}

		public IEnumerable<ContractKind> SupportedContractKindsForPopulating
		{
			get { yield return ContractKind.Future; }
		}

		public void ShowOrderDraft(OrderDraft draft)
		{
			// Leaving modify mode first makes sure the draft is shown as a new order and the
			// locked controls are enabled again.
			if (IsInModify)
				actNewOrder.Execute();
			Initialize(draft);
		}

		/// <summary>
		/// Accepts either the enum name, ignoring case, or its description string; null, empty or
		/// unknown text gives None.
		/// </summary>
		private static CompoundType ParseCompoundType(string s)
		{
			if (string.IsNullOrEmpty(s)) return CompoundType.None;
			CompoundType result;
			if (Enum<CompoundType>.TryParse(s, true, out result))
				return result;

			foreach (var item in Enum<CompoundType>.GetValues())
				if (string.Compare(FormatCompoundType(item), s, StringComparison.OrdinalIgnoreCase) == 0)
					return item;
			return CompoundType.None;
		}

		internal static string FormatCompoundType(CompoundType c)
		{
			return EnumExtensions.ToDescriptionString(c);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			InitializeControls();
		}

		protected internal override void OnShow()
		{
			base.OnShow();
			// Each handler added here is removed in OnHide; the two lists must stay in step or the
			// hidden panel keeps reacting to global events.
			Hub.Instance.SelectedOrder.OnPropertyChanged += ShowOrder;
			TORLAFENClient.Global.OnPriceChanged += GlobalOnPriceChanged;
			Hub.Instance.Client.OnOrderStateChanged += ClientOnOrderStateChanged;
			Hub.Instance.Client.OnCommandUpdated += ClientOnCommandUpdated;
			Hub.Instance.SelectedContract.OnPropertyChanged += SelectedContractOnPropertyChanged;
			Hub.Instance.SelectedPosition.OnPropertyChanged += SelectedPositionOnPropertyChanged;
			TORLAFENClient.Global.OnDisconnected += GlobalOnDisconnected;
		}

		internal override void OnTicketShow(OrderEntry orderEntry)
		{
			base.OnTicketShow(orderEntry);
			// The order entry's own top row is hidden and its asset, type and option-type combos
			// are moved into this panel, lined up with the first leg: the asset combo over the
			// side combo, the type combo spanning contract and quantity, the option-type combo
			// over the transmit button.
			orderEntry.topPanel.Visible = false;
			
			_storedSizes.Clear();
			var firstLeg = _legs[0];
			var dx = tlPanel.Left;
			var controls = new Control[]{ orderEntry.cbAsset, orderEntry.cbType, orderEntry.cbOptionType};
			var controlSizes = new[]
			{
                new Tuple<int, int>(firstLeg.SideControl.Left + dx, firstLeg.SideControl.Width), 
                new Tuple<int, int>(firstLeg.ContractControl.Left + dx, firstLeg.QtyControl.Right - firstLeg.ContractControl.Left), 
                new Tuple<int, int>(btTransmit.Left, btTransmit.Width)
			};
			for (var i = 0; i < controls.Length; ++i)
			{
				var control = controls[i];
				var controlsSize = controlSizes[i];
				// The original sizes are saved in combo order (asset, type, option type) so
				// OnTicketHide can restore them by the same index.
				_storedSizes.Add(control.Size);
				control.Dock = DockStyle.None;
				control.Parent = this;
				control.Top = control.Margin.Top;
				control.Left = controlsSize.Item1;
				control.Width = controlsSize.Item2;
				if (i==0) control.Focus();
			}
			_legs.InitializeControls(orderEntry.cbAsset.SelectedValue, GetSymbolColor);
			accountSelector.AccountOrBlock = orderEntry.AccountOrBlock.ToMaybe();
			accountSelector.AssetPolicyType = _uiAssetClass;
		}

		protected internal override void OnHide()
		{
			Hub.Instance.SelectedOrder.OnPropertyChanged -= ShowOrder;
			TORLAFENClient.Global.OnPriceChanged -= GlobalOnPriceChanged;
			Hub.Instance.Client.OnOrderStateChanged -= ClientOnOrderStateChanged;
			Hub.Instance.Client.OnCommandUpdated -= ClientOnCommandUpdated;
			Hub.Instance.SelectedContract.OnPropertyChanged -= SelectedContractOnPropertyChanged;
			Hub.Instance.SelectedPosition.OnPropertyChanged -= SelectedPositionOnPropertyChanged;
			TORLAFENClient.Global.OnDisconnected -= GlobalOnDisconnected;
			base.OnHide();
		}

		internal override void OnTicketHide(OrderEntry orderEntry)
		{
			base.OnTicketHide(orderEntry);
			
			// Puts the three borrowed combos back into the order entry's asset panel, docked left
			// at child slots 1, 3 and 5.
			var controls = new Control[] { orderEntry.cbAsset, orderEntry.cbType, orderEntry.cbOptionType };
			for (var i = 0; i < controls.Length; i++)
			{
				var control = controls[i];
				// Sizes appended here land after the three stored at show time, so _storedSizes[i]
				// still reads the size saved in OnTicketShow.
				_storedSizes.Add(control.Size);
				control.Dock = DockStyle.Left;
				control.Parent = orderEntry.assetTypePanel;
				control.Size = _storedSizes[i];
				orderEntry.assetTypePanel.Controls.SetChildIndex(control, i * 2 + 1);
			}
			// The chosen account is handed back so the order entry keeps it after this ticket is
			// hidden.
			orderEntry.AccountOrBlock = accountSelector.AccountOrBlock.ValueOrNull();
			orderEntry.topPanel.Visible = true;
		}

		private void GlobalOnDisconnected(bool unexpected)
		{
			_legs.UpdateControls(null);
		}

		private void SelectedPositionOnPropertyChanged(IPositionWrapper value)
		{
			// Flat positions and positions arriving while a live order is being modified are
			// ignored.
			if (APITools.IsFlat(value) || IsInModify) return;
			if (value.Contract != null && IsContractSupported(value.Contract))
			{
				PopulateSimpleExitOrder(value.Contract, value.Net.Volume);
			}
		}

		private void PopulateSimpleExitOrder(Contract contract, int net)
		{
			// Builds a single-leg market order that closes the position: net 5 gives a close side
			// for a long and quantity 5, net -3 gives a close side for a short and quantity 3.
			var serializable = GetSerializableDraft();
			// A null compound definition sends InitializeFromSerializableDraft down the simple-leg
			// path.
			serializable.CustomCompoundDefinition = null;
			serializable.ResolvedContract = contract;
			serializable.Side = APITools.GetCloseSide(AssetPolicy.Type, net <= 0);
			serializable.Quantity = Math.Abs(net);
			serializable.Type = OrderType.Market;
			InitializeFromSerializableDraft(serializable, false);
		}

		private void ClientOnOrderStateChanged(Order order, OrderState oldOrderState)
		{
			// When the order being modified reaches a final state, or a command on it completes,
			// the panel leaves modify mode.
			if (IsInModify && order == _originalOrder && order.IsFinalState)
				CancelEdit();
		}

		public void ClientOnCommandUpdated(Order order, Command command)
		{
			if (IsInModify && order == _originalOrder)
				if (command.State == CommandState.Complete)
					CancelEdit();
		}

		private void CancelEdit()
		{
			// Clearing _draft before calling GetDraft makes it create a fresh draft instead of
			// reusing the modify draft of the old order.
			_draft = null;
			_originalOrder = null;
			_draft = GetDraft();
			_legs.IsEnabled = orderTimeEditor.Enabled = gbSide.Enabled = gbOrderSpec.Enabled = orderTypeCombo.Enabled = true;
		}

		private void NewOrder()
		{
			_originalOrder = null;
			_draft = TORLAFENClient.Global.CreateDraft();

			orderTimeEditor.Enabled = gbSide.Enabled = gbOrderSpec.Enabled = orderTypeCombo.Enabled = true;

			cbLockPrice.Checked = false;
			// With no strategy the default draft fills the single leg; with a strategy the legs
			// are rebuilt and the order part reset to market buy with the default flags.
			var draft = GetDefaultDraft();
			if (SelectedStrategy == null)
				Initialize(draft);
			else
			{
				UpdateStrategyType(true);
				pedLimit.Price = 0;
				orderTypeCombo.SelectedValue = OrderType.Market;
				rbBuy.Checked = true;
				cbOrderFlags.SelectedValue = draft.Flags;
				// If the default flags are not among the combo's items, the first item is chosen
				// so the combo never stays empty.
				if (cbOrderFlags.Items.Count > 0 && cbOrderFlags.SelectedIndex < 0)
					cbOrderFlags.SelectedIndex = 0;
			}
			orderTimeEditor.Clear();
			UpdateHeaderText();
		}

		private void Initialize(OrderDraft draft, bool useDraftPrice = false)
		{
			 InitializeFromSerializableDraft(new OrderDraftSerializable(draft), useDraftPrice);
		}

		private void InitializeFromSerializableDraft(OrderDraftSerializable draft, bool useDraftPrice)
		{
			// A draft with a different compound type asks the order entry to switch the ticket to
			// that type before the legs are filled.
			var newCompoundType = GetCustomCompoundType(draft);
			var savedOrderEntry = OrderEntry;
			if (savedOrderEntry != null && newCompoundType != CompoundType.None && newCompoundType != _compoundType && SelectedStrategy != null)
				savedOrderEntry.TicketType = new ExtUITicketType
				{
					TicketType = TicketType,
					Property = FormatCompoundType(newCompoundType)
				};
			// Rebuilds the leg controls for the current strategy before any leg values are written
			// into them.
			UpdateStrategyType();

			if (draft.CustomCompoundDefinition == null)
				FillSimpleLeg(draft, useDraftPrice);
			else
				FillCompoundLeg(draft);
		}

		private static CompoundType GetCustomCompoundType(OrderDraftSerializable draft)
		{
			return draft?.CustomCompoundDefinition?.CompoundType ?? CompoundType.None;
		}

		private void FillCompoundLeg(OrderDraftSerializable draft)
		{
			cbOrderFlags.SelectedValue = draft.Flags;
			orderTimeEditor.FillTicket(draft);
			// Any non-market type is shown as Limit, the only other type this ticket offers.
			orderTypeCombo.SelectedValue = draft.Type == OrderType.Market ? OrderType.Market : OrderType.Limit;
			(draft.Side == OrderSide.Buy ? rbBuy : rbSell).Checked = true;
			// A limit draft locks the price so later market updates keep the draft's price.
			cbLockPrice.Checked = draft.Type != OrderType.Market;
			pedLimit.Price = draft.Price;
			_legs.SetDraftValues(draft.CustomCompoundDefinition.Legs);
		}

		private void FillSimpleLeg(OrderDraftSerializable draft, bool useDraftPrice)
		{
			// Resets the legs with no strategy and writes the draft's side, quantity and contract
			// into the first leg only.
			_legs.UpdateControls(null);
			_legs[0].IsEnabled = true;
			_legs.SetDraftValues(new[] {new OrderDraftSerializable.CustomCompoundSerializable.CustomCompoundLegSerializable
			                                                  {
			                                                  	Side = draft.Side,
			                                                  	Quantity = draft.Quantity,
			                                                  	ResolvedContract = draft.ResolvedContract
			                                                  }});
			// Recording the contract as already priced stops UpdateContractPrices from replacing
			// the draft price with a market price.
			if (useDraftPrice)
			{
				_lastPriceUpdatedContract = draft.ResolvedContract;
				SetPrices(draft.ResolvedContract, draft.Price, draft.Price2);
			}
			orderTimeEditor.FillTicket(draft);
		}

		private void SetControlsLayout(bool isSimple)
		{
			// In simple mode the pricer, the order spec group and the first quantity box are
			// hidden; they show only when a strategy is selected.
			equityOptionsPricer.Visible = gbOrderSpec.Visible = !isSimple;
			edQty1.Visible = !isSimple;
		}

		protected OrderDraft GetDraft()
		{
			// The same draft object is reused and refilled from the controls on each call, so a
			// modify draft keeps its identity.
			if (_draft == null)
				_draft = TORLAFENClient.Global.CreateDraft();
			GetSerializableDraft().ToDraft(_draft);
			// Comments are copied only into new-order drafts, and the account is set only when the
			// draft is not a modification.
			if (_draft is NewOrderDraft)
				_draft.Comments = commentsTextBox.Text;
			if (_draft is ModifyOrderDraft) return _draft;
			accountSelector.AccountOrBlock.MaybeExecute(accountOrBlock => Hub.Instance.SetAccount(_draft, accountOrBlock));
			return _draft;
		}

		private OrderDraftSerializable GetSerializableDraft()
		{
			var draft = new OrderDraftSerializable();
			orderTimeEditor.FillDraft(draft);

			// Without a strategy the draft carries only the time settings from orderTimeEditor.
			if (SelectedStrategy == null) return draft;

			draft.CustomCompoundDefinition = new OrderDraftSerializable.CustomCompoundSerializable { CompoundType = _compoundType };
			// The compound order itself always has quantity 1; leg quantities travel in the leg
			// list.
			draft.Quantity = 1;
			draft.Type = orderTypeCombo.SelectedValue;
			// Market orders carry price 0; Limit orders take the limit box price.
			draft.Price = draft.Type == OrderType.Market ? 0 : pedLimit.Price;
			draft.Side = IsBuy ? OrderSide.Buy : OrderSide.Sell;
			draft.Flags = cbOrderFlags.SelectedValue;
			draft.ExecInst = default(ExecInst);
			draft.CustomCompoundDefinition.Legs.AddRange(_legs.GetDraftValues(SelectedStrategy));

			return draft;
		}

		#region EventHandlers

		private void InitializeControls()
		{
			// Sets the limit box to 2 decimals with a 0.01 step and price 0 before the first order
			// is built.
			pedLimit.setParameters(2, 0, 0.01, 0.00);
			cbLockPrice.Checked = false;
			NewOrder();
			UpdateControls();
			LegChanged();
		}

		private void UpdateControls()
		{
			cbLockPrice.Enabled = pedLimit.Enabled = (orderTypeCombo.SelectedValue == OrderType.Limit);
		}

		private void LegChanged(string controlName = null, bool validateContracts = false)
		{
			// Skips the recheck while a batch update is running or when there is no strategy; the
			// using block raises the counter so the work below does not call itself back through
			// control events.
			if (!_updateCounter.Zero || SelectedStrategy == null) return;
			using(CounterUpdater.Use(_updateCounter))
			{
				var legIndex = GetLegIndex(controlName);
				// Edits to a row beyond the strategy's leg count are ignored, such as row 4 under
				// a three-leg strategy.
				if (legIndex >= LegCount) return;
				/* Check stock and options combinations */
				_legs.CheckLegs(SelectedStrategy,legIndex, validateContracts);
			
				/* Update pricer fields */
				equityOptionsPricer.UpdatePricer(_legs.GetPricerItems(), SelectedStrategy);
				/* Update rules */
				UpdateRulesDescription();
				DoSuggestContracts(legIndex);
			}
		}
		
		private static int GetLegIndex(string controlName)
		{
			// Takes the last character of the control name as a one-based row number:
			// contractLookup3 gives index 2, and a null or empty name gives 0.
			return string.IsNullOrEmpty(controlName) ? 0 : int.Parse(controlName[controlName.Length - 1].ToString()) - 1;
		}

		private void GlobalOnPriceChanged(Contract contract, Price price)
		{
			// Only prices of contracts this ticket subscribes to refresh the pricer and limit
			// price.
			if (!SubscribedContracts.Contains(contract)) return;
			equityOptionsPricer.UpdatePricer();
			UpdateContractPrices();
		}

		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateControls();
			UpdateContractPrices();
			SetTabOrderBehavior();
		}
		private void SetTabOrderBehavior()
		{
			// Under Market the flags combo is skipped when tabbing.
			cbOrderFlags.TabStop = orderTypeCombo.SelectedValue != OrderType.Market;
		}

		private void contractLookup_SelectedValueChanged(object sender, EventArgs e)
		{
			LegChanged(((Control) sender).Name, true);
            // Only the first leg's contract drives the suggested limit price.
            if(sender == contractLookup1)
                UpdateContractPrices();
		}

		public void UpdateContractPrices()
		{
			var contract = contractLookup1.SelectedValue;

			if (Equals(contract, _lastPriceUpdatedContract)) return;

			// Without a strategy a buy takes the ask, or the last price when the ask is zero, and
			// a sell takes the bid or the last price; for example a buy with ask 0 and last 101.5
			// gives 101.5.
			var price = 0.0;
			if (SelectedStrategy == null)
			{
				if (contract != null)
				{
					var contractPrice = contract.CurrentPrice;
					if (contractPrice != null)
					{
						price = cbSide1.SelectedValue.IsBuySide()
							        ? (Math.Abs(contractPrice.AskPrice) > double.Epsilon 
							           ? contractPrice.AskPrice
							           : contractPrice.LastPrice)
							        : (Math.Abs(contractPrice.BidPrice) > double.Epsilon
							           ? contractPrice.BidPrice
							           : contractPrice.LastPrice);

						_lastPriceUpdatedContract = contract;
					}
				}
			}
			else if (orderTypeCombo.SelectedValue == OrderType.Limit)
			{
				price = cbSide1.SelectedValue.IsBuySide()
					? equityOptionsPricer.Bid
					: equityOptionsPricer.Ask;
			}
			if (contract == null)
				_lastPriceUpdatedContract = null;
			// Outside Limit the contract is passed as null, which resets the limit box to plain
			// two-decimal settings and unlocks it.
			SetPrices(orderTypeCombo.SelectedValue == OrderType.Limit ? contract : null, price, price);
		}

		private void SetPrices(Contract contract, double price, double price2)
		{
			if (contract == null)
			{
				pedLimit.setParameters(2, 0, 0.01, price);
				cbLockPrice.Checked = false;
			}
			else
				pedLimit.setParameters(contract, !cbLockPrice.Checked ? price : pedLimit.Price);
		}

		private void edQty_ValueChanged(object sender, EventArgs e)
		{
			LegChanged(((Control)sender).Name);
		}
		private void cbSide1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing the first leg's side lets the strategy set the other legs' sides and forces
			// the next price refresh to run.
			_legs.SetSides(SelectedStrategy, cbSide1.SelectedValue);
			_lastPriceUpdatedContract = null;
			LegChanged();
			UpdateContractPrices();
		}
		
		private void cbSimpleOrderFlags_SelectedValueChanged(object sender, EventArgs e)
		{
			// The end date is shown only while the flags combo is visible and set to GoodTillDate.
			orderTimeEditor.ShowEndDate = cbOrderFlags.Visible && cbOrderFlags.SelectedValue == OrderFlags.GoodTillDate;
		}

		private void equityOptionsPricer_BidAskClicked(object sender, BidAskClickedHandlerEventArgs e)
		{
			// Clicking a pricer bid or ask turns a new order into a Limit order at that price and
			// locks it; in modify mode the order type stays as it is.
			if(!IsInModify)
				orderTypeCombo.SelectedValue = OrderType.Limit;
			cbLockPrice.Checked = true;
			pedLimit.Price = e.Price;
		}

		private void cbLockPrice_CheckedChanged(object sender, EventArgs e)
		{
			// The handler is detached so the price written by UpdateContractPrices does not
			// re-lock the box through pedLimit_TextChanged.
			pedLimit.TextChanged -= pedLimit_TextChanged;
			if (!cbLockPrice.Checked)
				UpdateContractPrices();
			pedLimit.TextChanged += pedLimit_TextChanged;
		}

		private void pedLimit_TextChanged(object sender, EventArgs e)
		{
			// Any typed price locks it against automatic updates.
			cbLockPrice.Checked = true;
		}

		private void actTransmit_Click(object sender, EventArgs e)
		{
			InternalSendOrder();
		}

		private void actNewOrder_Click(object sender, EventArgs e)
		{
			// Clearing the legs under the counter keeps each cleared control from triggering
			// LegChanged.
			using (CounterUpdater.Use(_updateCounter))
			{
				_legs.ClearValues(false);
			}
			NewOrder();
		}

		private void actCancel_Click(object sender, EventArgs e)
		{
			Hub.Instance.CancelOrder(_originalOrder);
		}

		private void actModify_Click(object sender, EventArgs e)
		{
			InternalSendOrder();
		}

		private void InternalSendOrder()
		{
			var draft = GetDraft();
			// Abort from the preview resets the ticket to a new order; any other non-OK result
			// just returns without sending.
			var dialogResult = CompoundOrderPreviewDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder, draft);
			if (dialogResult != DialogResult.OK)
			{
				if(dialogResult == DialogResult.Abort)
					actNewOrder.Execute();
				return;
			}
			Hub.Instance.SendOrder(draft);
		}

		private void TickedUpdated(object sender, EventArgs eventArgs)
		{
			// Cancel is offered only for a live, writable order in modify mode; IsInModify is
			// checked before _originalOrder is touched, so null is never dereferenced.
			var isValid = TORLAFENClient.Global.CompleteConnected && IsValid;
			actTransmit.Enabled = isValid && !IsInModify;
			actCancel.Enabled = isValid && IsInModify && !_originalOrder.IsFinalState && !_originalOrder.ReadOnly;
			actSaveTemplate.Enabled = isValid;
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			actNewOrder.Enabled = TORLAFENClient.Global.CompleteConnected;
			actModify.Enabled = TORLAFENClient.Global.CompleteConnected && IsInModify && !_originalOrder.IsFinalState && !_originalOrder.ReadOnly && IsValid;
            templateCombo.Enabled = TORLAFENClient.Global.CompleteConnected;
			actDeleteTemplate.Enabled = Global.GlobalConfig.CompoundEquityTemplates.List.Count > 0;

			// A selected template is deselected once the ticket no longer matches it, but not
			// while the list is open or contracts are still being resolved.
			if (templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !_contractResolver.InProgress)
			{
				var template = (OrderTemplate)templateCombo.SelectedItem;
				if (!IsEqualsOrders(template.OrderSpecs, new[] { GetSerializableDraft() }))
				    templateCombo.SelectedItem = null;
			}
			accountSelector.IsReadOnly = IsInModify;
		}

		#endregion

		private SuggestedStrategyPolicy SelectedStrategy
		{
			get
			{
				// Returns the strategy whose type equals TicketStrategyType, else the first one,
				// or null when the list is empty.
				SuggestedStrategyPolicy first = null;
				foreach (var item in Strategies)
				{
					if (first == null) first = item;
					if (item.StrategyType == TicketStrategyType)
						return item;
				}
				return first;
			}
		}

		private IEnumerable<SuggestedStrategyPolicy> Strategies { get { return _strategies; } }

		public override IEnumerable<StrategyType> GetValidStrategyTypes()
		{
			foreach (var policy in Strategies)
			{
				yield return policy.StrategyType;
			}
		}

		private void UpdateStrategyType(bool validateContracts = false)
		{
			// Controls are rebuilt under the counter, then LegChanged runs once after the counter
			// is released.
			using (CounterUpdater.Use(_updateCounter))
			{
				_legs.UpdateControls(SelectedStrategy);
				SetControlsLayout(SelectedStrategy == null);
			}
			LegChanged(null, validateContracts);
		}

		#region Templates

		private void FillTemplates()
		{
			FillTemplates(Global.GlobalConfig.CompoundEquityTemplates.List, actTemplates, templateCombo);
		}

		private void actSaveTemplate_Click(object sender, EventArgs e)
		{
			SaveTemplate(templateCombo.SelectedItem as OrderTemplate);
		}

		private void actDeleteTemplate_Click(object sender, EventArgs e)
		{
			// Names are offered sorted, with the current template preselected; an empty or
			// cancelled choice removes nothing.
			var templatesStr = Global.GlobalConfig.CompoundEquityTemplates.List.ConvertAll(ot => ot.Name);
			var selectedName = string.Empty;
			if (templateCombo.SelectedItem != null)
				selectedName = templateCombo.SelectedItem.ToString();
			templatesStr.Sort();
			string templateName = InputBox.ExecuteLocalized("Remove Template", "Select template:", selectedName, templatesStr, true);
			if (!string.IsNullOrEmpty(templateName))
			{
				Global.GlobalConfig.CompoundEquityTemplates.RemoveTemplate(templateName);
				FillTemplates();
			}
		}

		private void actTemplates_CaseClick(TORLAFEN.UI.Actions.Action sender, object @case)
		{
			LoadTemplate((OrderTemplate)@case);
		}

		private void LoadTemplate(MultiAssetTemplate ot)
		{
			if (IsInModify)
				actNewOrder.Execute();
			// Only the first order spec of the template is used; its contracts are resolved
			// afterwards and written into the legs when the resolver calls back.
			var orderDraft = ot.OrderSpecs[0];
			InitializeFromSerializableDraft(orderDraft, true);
			_contractResolver.ResolveContract(orderDraft, true,
			                                  od =>
			                                  	{
													_lastPriceUpdatedContract = od.ResolvedContract;
													if (od.CustomCompoundDefinition == null)
				                                      _legs[0].APIContract = od.ResolvedContract;
			                                  	  else
				                                      _legs.SetDraftValues(od.CustomCompoundDefinition.Legs);
			                                  	});
		}

		private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (templateCombo.SelectedItem != null)
				LoadTemplate((OrderTemplate)templateCombo.SelectedItem);
		}

		private void SaveTemplate(OrderTemplate orderTemplate)
		{
			var orderDraft = GetSerializableDraft();
			// The suggested name is the selected template's name, else the text of the draft built
			// from the ticket.
			var t = orderTemplate != null ? orderTemplate.ToString() : orderDraft.CreateDraft().ToString();
			var templatesStr = Global.GlobalConfig.CompoundEquityTemplates.List.ConvertAll(ot => ot.Name);
			templatesStr.Sort();
			var templateName = InputBox.ExecuteLocalized("Save Template", "Select or enter template name:", t, templatesStr);
			if (!string.IsNullOrEmpty(templateName))
			{
				Global.GlobalConfig.CompoundEquityTemplates.SetTemplate(templateName, new[]{orderDraft}, _uiAssetClass);
				FillTemplates();
				templateCombo.SelectedItem = Global.GlobalConfig.CompoundEquityTemplates.GetTemplate(templateName);
			}
		}
		#endregion

		internal override int LegCount
		{
			// Zero without a strategy.
			get {return SelectedStrategy != null ? SelectedStrategy.LegCount:0;}
		}

		internal override void SetLegContract(int leg, Contract contract)
		{
			if (!IsContractSupported(contract) || IsInModify) return;
			SetLegOptionLeg(leg, contract);
		}

		private void SetLegOptionLeg(int leg, Contract contract)
		{
			var cl = _legs[leg].ContractControl;
			// When the leg's lookup is limited to a parent contract and the new contract has
			// another parent, all legs are cleared first.
			if (cl.Criteria.ParentContract != null && !Equals(contract.ParentContract, cl.Criteria.ParentContract))
			{
				_legs.ClearValues(true);
			}
			_legs[leg].APIContract = contract;
		}

		private void SelectedContractOnPropertyChanged(Contract value)
		{
			if (IsInModify) return;
			// With no strategy the selected contract always goes to the first leg; otherwise it
			// goes to the first of legs 1 and 2 whose lookup accepts it.
			if (SelectedStrategy == null)
			{
				_legs[0].APIContract = value;
				return;
			}
			if (_legs[0].ContractControl.IsMatch(value))
			{
				_legs[0].APIContract = value;
			}
			else if (_legs[1].ContractControl.IsMatch(value))
			{
				_legs[1].APIContract = value;
			}
		}

		public void ShowOrder(Order order)
		{
			if (!CanModify(order))
			{
				actNewOrder.Execute();
				return;
			}
			// Selecting the order already being modified does nothing, so edits in progress are
			// not reset.
			if (_originalOrder != null && _originalOrder.TicketNumber == order.TicketNumber)
				return;

			var draft = TORLAFENClient.Global.CreateDraft(order);
			var compound = draft.CustomCompound;
			// Orders without a compound type cannot be shown here and reset the ticket to a new
			// order.
			if (compound == null || compound.CompoundType == CompoundType.None)
			{
				actNewOrder.Execute();
				return;
			}
			_draft = draft;
			_originalOrder = order;

			HeaderText = Resources.Localize("Order #{0}", _originalOrder.TicketNumber);
			// Time, side and type stay locked while modifying, and legs are disabled after
			// Initialize fills them.
			orderTimeEditor.Enabled = gbSide.Enabled = orderTypeCombo.Enabled = false;
			Initialize(_draft, true);
			_legs.IsEnabled = false;
		}

		public bool IsOrderSupported(Order order)
		{
			return CanModify(order);
		}

		private bool CanModify(Order order)
		{
			// Null, contractless or final orders are refused; supported contracts are accepted,
			// and other contracts only when they are not futures and carry a compound definition.
			if (order == null || order.Contract == null || order.IsFinalState) return false;
			if (IsContractSupported(order.Contract)) return true;
			return !order.Contract.IsFuture && order.CustomCompound != null;
		}

		private Color GetSymbolColor(object sender, Contract contract)
		{
			// Contracts the strategy would reject for that row are drawn in light gray.
			return _legs.CheckContractValid(SelectedStrategy, GetLegIndex(((Control)sender).Name), contract) ? SystemColors.ControlText : Color.LightGray;
		}

		private void cbSuggestFirstContract_CheckedChanged(object sender, EventArgs e)
		{
			DoSuggestContracts();
		}

		private void DoSuggestContracts(int changedIndex = -1)
		{
			if (SuggestContracts == CheckState.Unchecked) return;
			// Runs for a global trigger (index -1) or when the changed leg holds a contract;
			// Checked passes true and Indeterminate false.
			if (changedIndex < 0 || _legs[changedIndex].APIContract != null)
				_legs.SuggestContracts(SelectedStrategy,SuggestContracts == CheckState.Checked, _updateCounter);
		}

		internal static string GetStrategyFullName(IStrategyPolicy strategy)
		{
			// Joins the expanded compound-type description with the expanded strategy type when
			// that type is not None.
			var result = FormatCompoundType(strategy.CompoundType).ExpandCamelCasing();
			if (strategy.StrategyType != StrategyType.None)
				result += " " + strategy.StrategyType.ToString().ExpandCamelCasing();
			return result;
		}

		private void UpdateRulesDescription()
		{
			gbRules.Text = Resources.Localize("{0} Options Rules", GetStrategyFullName(SelectedStrategy));
			llMoreInfo.Tag = null;
			if (CustomOptionType)
				llMoreInfo.Tag = TicketStrategyType.ToString();
			// Newlines become RTF line breaks because the text is spliced into the RTF source.
			var text = SelectedStrategy.DetailsFor(cbSide1.SelectedValue).Replace(Environment.NewLine, "\\line ");
			
			rtbRules.BeginUpdate();
			try
			{
				// Setting a plain placeholder and replacing it inside the Rtf keeps the box's own
				// font and formatting header around the inserted text.
				rtbRules.Text = "[RULE]";
				rtbRules.Rtf = rtbRules.Rtf.Replace("[RULE]", text);
				rtbRules.ReplaceAHrefTags();
				rtbRules.SelectAll();
				rtbRules.SetSelectionLineSpacing(LineSpacing.Exactly, 1);
				rtbRules.SelectionLength = 0;
			}
			finally
			{
				rtbRules.EndUpdate();
			}
		}

		private static void rtbRules_LinkToolTipRequest(object sender, ToolTipRequestEventArgs e)
		{
			e.Handled = true;
			// The link text is the key into the strategy info resources.
			e.ToolTip = TORLAFEN.Strategies.Properties.StrategyInfoResources.ResourceManager.GetString(e.LinkText);
		}

		private void llMoreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			CustomCompoundInfoDialog.ShowDialog(SelectedStrategy);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Creates and wires the controls; only cbSide1 among the side combos gets a change
		/// handler, while all contract lookups and quantity boxes share one handler each, which
		/// find the row from the control name.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomCompoundOrderPanel));
			cbSide4 = new OrderSideCombo();
			cbSide3 = new OrderSideCombo();
			cbSide2 = new OrderSideCombo();
			cbSide1 = new OrderSideCombo();
			contractLookup4 = new ContractLookup();
			contractLookup3 = new ContractLookup();
			contractLookup2 = new ContractLookup();
			contractLookup1 = new ContractLookup();
			pedLimit = new PriceEditBox();
			edQty4 = new NumericUpDown();
			edQty3 = new NumericUpDown();
			edQty2 = new NumericUpDown();
			edQty1 = new NumericUpDown();
			gbOrderSpec = new GroupBox();
			cbLockPrice = new CheckBox();
			label7 = new Label();
			orderTypeCombo = new OrderTypeCombo();
			label6 = new Label();
			cbOrderFlags = new OrderFlagsCombo();
			label2 = new Label();
			btnDeleteTemplate = new Button();
			Cancel = new Button();
			btnSaveTemplate = new Button();
			btNewOrder = new Button();
			templateCombo = new ComboBox();
			btTransmit = new Button();
			lblTemplate = new Label();
			groupGeneral = new ActionGroup();
			actTransmit = new TORLAFEN.UI.Actions.Action();
			actModify = new TORLAFEN.UI.Actions.Action();
			actNewOrder = new TORLAFEN.UI.Actions.Action();
			actCancel = new TORLAFEN.UI.Actions.Action();
			groupTemplates = new ActionGroup();
			actSaveTemplate = new TORLAFEN.UI.Actions.Action();
			actDeleteTemplate = new TORLAFEN.UI.Actions.Action();
			actTemplates = new TORLAFEN.UI.Actions.Action();
			orderTimeEditor = new OrderTimeEditor();
			equityOptionsPricer = new EquityOptionsPricer();
			gbRules = new GroupBox();
			rtbRules = new ScrollableRichTextBox();
			llMoreInfo = new LinkLabel();
			toolTip = new System.Windows.Forms.ToolTip(components);
			cbSuggestFirstContract = new CheckBox();
			btModifyOrder = new Button();
			tlPanel = new TableLayoutPanel();
			commentsPanel = new Panel();
			commentsTextBox = new TextBox();
			commentsLabel = new Label();
			gbSide = new GroupBox();
			pnlSide = new FlowLayoutPanel();
			rbBuy = new RadioButton();
			rbSell = new RadioButton();
			accountSelector = new AccountSelector();
			((ISupportInitialize)actionList).BeginInit();
			((ISupportInitialize)edQty4).BeginInit();
			((ISupportInitialize)edQty3).BeginInit();
			((ISupportInitialize)edQty2).BeginInit();
			((ISupportInitialize)edQty1).BeginInit();
			gbOrderSpec.SuspendLayout();
			gbRules.SuspendLayout();
			tlPanel.SuspendLayout();
			commentsPanel.SuspendLayout();
			gbSide.SuspendLayout();
			pnlSide.SuspendLayout();
			SuspendLayout();
			// 
			// actionList
			// 
			actionList.ActionGroups.Add(groupGeneral);
			actionList.ActionGroups.Add(groupTemplates);
			actionList.Update += actionList_Update;
			// 
			// cbSide4
			// 
			cbSide4.DisabledBackColor = SystemColors.ButtonFace;
			cbSide4.DisabledForeColor = SystemColors.GrayText;
			cbSide4.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide4.DropDownHeight = 150;
			cbSide4.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide4.FormattingEnabled = true;
			resources.ApplyResources(cbSide4, "cbSide4");
			cbSide4.Name = "cbSide4";
			cbSide4.SelectedValue = OrderSide.Buy;
			// 
			// cbSide3
			// 
			cbSide3.DisabledBackColor = SystemColors.ButtonFace;
			cbSide3.DisabledForeColor = SystemColors.GrayText;
			cbSide3.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide3.DropDownHeight = 150;
			cbSide3.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide3.FormattingEnabled = true;
			resources.ApplyResources(cbSide3, "cbSide3");
			cbSide3.Name = "cbSide3";
			cbSide3.SelectedValue = OrderSide.Buy;
			// 
			// cbSide2
			// 
			cbSide2.DisabledBackColor = SystemColors.ButtonFace;
			cbSide2.DisabledForeColor = SystemColors.GrayText;
			cbSide2.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide2.DropDownHeight = 150;
			cbSide2.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide2.FormattingEnabled = true;
			resources.ApplyResources(cbSide2, "cbSide2");
			cbSide2.Name = "cbSide2";
			cbSide2.SelectedValue = OrderSide.Buy;
			// 
			// cbSide1
			// 
			cbSide1.DisabledBackColor = SystemColors.ButtonFace;
			cbSide1.DisabledForeColor = SystemColors.GrayText;
			cbSide1.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide1.DropDownHeight = 150;
			cbSide1.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide1.FormattingEnabled = true;
			resources.ApplyResources(cbSide1, "cbSide1");
			cbSide1.Name = "cbSide1";
			cbSide1.SelectedValue = OrderSide.Buy;
			cbSide1.SelectedIndexChanged += cbSide1_SelectedIndexChanged;
			// 
			// contractLookup4
			// 
			contractLookup4.BackColor = Color.Transparent;
			contractLookup4.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup4, "contractLookup4");
			contractLookup4.Name = "contractLookup4";
			contractLookup4.SimpleTabStopOrder = true;
			contractLookup4.ToolTip = "";
			contractLookup4.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// contractLookup3
			// 
			contractLookup3.BackColor = Color.Transparent;
			contractLookup3.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup3, "contractLookup3");
			contractLookup3.Name = "contractLookup3";
			contractLookup3.SimpleTabStopOrder = true;
			contractLookup3.ToolTip = "";
			contractLookup3.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// contractLookup2
			// 
			contractLookup2.BackColor = Color.Transparent;
			contractLookup2.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup2, "contractLookup2");
			contractLookup2.Name = "contractLookup2";
			contractLookup2.SimpleTabStopOrder = true;
			contractLookup2.ToolTip = "";
			contractLookup2.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// contractLookup1
			// 
			contractLookup1.BackColor = Color.Transparent;
			contractLookup1.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup1, "contractLookup1");
			contractLookup1.Name = "contractLookup1";
			contractLookup1.SimpleTabStopOrder = true;
			contractLookup1.ToolTip = "";
			contractLookup1.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// pedLimit
			// 
			pedLimit.BackColor = SystemColors.Window;
			pedLimit.ForeColor = SystemColors.WindowText;
			resources.ApplyResources(pedLimit, "pedLimit");
			pedLimit.MaxValue = 1000000D;
			pedLimit.MinValue = -1000000D;
			pedLimit.Name = "pedLimit";
			pedLimit.Price = 0D;
			pedLimit.TextChanged += pedLimit_TextChanged;
			// 
			// edQty4
			// 
			resources.ApplyResources(edQty4, "edQty4");
			edQty4.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty4.Name = "edQty4";
			edQty4.ValueChanged += edQty_ValueChanged;
			// 
			// edQty3
			// 
			resources.ApplyResources(edQty3, "edQty3");
			edQty3.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty3.Name = "edQty3";
			edQty3.ValueChanged += edQty_ValueChanged;
			// 
			// edQty2
			// 
			resources.ApplyResources(edQty2, "edQty2");
			edQty2.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty2.Name = "edQty2";
			edQty2.ValueChanged += edQty_ValueChanged;
			// 
			// edQty1
			// 
			resources.ApplyResources(edQty1, "edQty1");
			edQty1.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty1.Name = "edQty1";
			edQty1.ValueChanged += edQty_ValueChanged;
			// 
			// gbOrderSpec
			// 
			gbOrderSpec.Controls.Add(cbLockPrice);
			gbOrderSpec.Controls.Add(label7);
			gbOrderSpec.Controls.Add(orderTypeCombo);
			gbOrderSpec.Controls.Add(label6);
			gbOrderSpec.Controls.Add(pedLimit);
			gbOrderSpec.Controls.Add(cbOrderFlags);
			gbOrderSpec.Controls.Add(label2);
			resources.ApplyResources(gbOrderSpec, "gbOrderSpec");
			gbOrderSpec.Name = "gbOrderSpec";
			gbOrderSpec.TabStop = false;
			// 
			// cbLockPrice
			// 
			resources.ApplyResources(cbLockPrice, "cbLockPrice");
			cbLockPrice.Name = "cbLockPrice";
			cbLockPrice.UseVisualStyleBackColor = true;
			cbLockPrice.CheckedChanged += cbLockPrice_CheckedChanged;
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// orderTypeCombo
			// 
			orderTypeCombo.DisabledBackColor = SystemColors.ButtonFace;
			orderTypeCombo.DisabledForeColor = SystemColors.GrayText;
			orderTypeCombo.DrawMode = DrawMode.OwnerDrawFixed;
			orderTypeCombo.DropDownHeight = 150;
			orderTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(orderTypeCombo, "orderTypeCombo");
			orderTypeCombo.FormattingEnabled = true;
			orderTypeCombo.Name = "orderTypeCombo";
			orderTypeCombo.SelectedValue = OrderType.Market;
			orderTypeCombo.SelectedIndexChanged += orderTypeCombo_SelectedIndexChanged;
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// cbOrderFlags
			// 
			cbOrderFlags.DisabledBackColor = SystemColors.ButtonFace;
			cbOrderFlags.DisabledForeColor = SystemColors.GrayText;
			cbOrderFlags.DrawMode = DrawMode.OwnerDrawFixed;
			cbOrderFlags.DropDownHeight = 150;
			cbOrderFlags.DropDownStyle = ComboBoxStyle.DropDownList;
			cbOrderFlags.FormattingEnabled = true;
			resources.ApplyResources(cbOrderFlags, "cbOrderFlags");
			cbOrderFlags.Name = "cbOrderFlags";
			cbOrderFlags.SelectedValue = default(OrderFlags);
			cbOrderFlags.SelectedValueChanged += cbSimpleOrderFlags_SelectedValueChanged;
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// btnDeleteTemplate
			// 
			actionList.SetAction(btnDeleteTemplate, "actDeleteTemplate");
			resources.ApplyResources(btnDeleteTemplate, "btnDeleteTemplate");
			btnDeleteTemplate.Name = "btnDeleteTemplate";
			btnDeleteTemplate.UseVisualStyleBackColor = true;
			// 
			// Cancel
			// 
			actionList.SetAction(Cancel, "actCancel");
			resources.ApplyResources(Cancel, "Cancel");
			Cancel.Name = "Cancel";
			Cancel.UseVisualStyleBackColor = true;
			// 
			// btnSaveTemplate
			// 
			actionList.SetAction(btnSaveTemplate, "actSaveTemplate");
			resources.ApplyResources(btnSaveTemplate, "btnSaveTemplate");
			btnSaveTemplate.Name = "btnSaveTemplate";
			btnSaveTemplate.UseVisualStyleBackColor = true;
			// 
			// btNewOrder
			// 
			actionList.SetAction(btNewOrder, "actNewOrder");
			resources.ApplyResources(btNewOrder, "btNewOrder");
			btNewOrder.Name = "btNewOrder";
			btNewOrder.UseVisualStyleBackColor = true;
			// 
			// templateCombo
			// 
			templateCombo.FormattingEnabled = true;
			resources.ApplyResources(templateCombo, "templateCombo");
			templateCombo.Name = "templateCombo";
			templateCombo.SelectionChangeCommitted += templateCombo_SelectionChangeCommitted;
			// 
			// btTransmit
			// 
			actionList.SetAction(btTransmit, "actTransmit");
			resources.ApplyResources(btTransmit, "btTransmit");
			btTransmit.Name = "btTransmit";
			btTransmit.UseVisualStyleBackColor = true;
			// 
			// lblTemplate
			// 
			resources.ApplyResources(lblTemplate, "lblTemplate");
			lblTemplate.Name = "lblTemplate";
			// 
			// groupGeneral
			// 
			groupGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actTransmit, actModify, actNewOrder, actCancel });
			groupGeneral.Name = "groupGeneral";
			resources.ApplyResources(groupGeneral, "groupGeneral");
			// 
			// actTransmit
			// 
			actTransmit.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 56, 750);
			actTransmit.Name = "actTransmit";
			actTransmit.Shortcut = Keys.F12;
			resources.ApplyResources(actTransmit, "actTransmit");
			actTransmit.Click += actTransmit_Click;
			// 
			// actModify
			// 
			actModify.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 57, 109);
			actModify.Name = "actModify";
			actModify.Shortcut = Keys.F10;
			resources.ApplyResources(actModify, "actModify");
			actModify.Click += actModify_Click;
			// 
			// actNewOrder
			// 
			actNewOrder.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 57, 484);
			actNewOrder.Name = "actNewOrder";
			actNewOrder.Shortcut = Keys.F8;
			resources.ApplyResources(actNewOrder, "actNewOrder");
			actNewOrder.Click += actNewOrder_Click;
			// 
			// actCancel
			// 
			actCancel.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 57, 812);
			actCancel.Name = "actCancel";
			actCancel.Shortcut = Keys.F9;
			resources.ApplyResources(actCancel, "actCancel");
			actCancel.Click += actCancel_Click;
			// 
			// groupTemplates
			// 
			groupTemplates.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actSaveTemplate, actDeleteTemplate, actTemplates });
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
			actTemplates.CaseClick += new CaseEventHandler(actTemplates_CaseClick);
			// 
			// orderTimeEditor
			// 
			resources.ApplyResources(orderTimeEditor, "orderTimeEditor");
			orderTimeEditor.Name = "orderTimeEditor";
			orderTimeEditor.ShowEndDate = false;
			orderTimeEditor.ShowStartDate = true;
			orderTimeEditor.ShowTitlesInLine = true;
			// 
			// equityOptionsPricer
			// 
			equityOptionsPricer.Ask = 0D;
			resources.ApplyResources(equityOptionsPricer, "equityOptionsPricer");
			equityOptionsPricer.Bid = 0D;
			equityOptionsPricer.Name = "equityOptionsPricer";
			equityOptionsPricer.BidAskClicked += equityOptionsPricer_BidAskClicked;
			// 
			// gbRules
			// 
			gbRules.Controls.Add(rtbRules);
			gbRules.Controls.Add(llMoreInfo);
			resources.ApplyResources(gbRules, "gbRules");
			gbRules.Name = "gbRules";
			gbRules.TabStop = false;
			// 
			// rtbRules
			// 
			rtbRules.BackColor = SystemColors.Control;
			rtbRules.BorderStyle = BorderStyle.None;
			rtbRules.ContentAutoSize = true;
			rtbRules.DetectUrls = true;
			resources.ApplyResources(rtbRules, "rtbRules");
			rtbRules.Name = "rtbRules";
			rtbRules.ReadOnly = true;
			// 
			// llMoreInfo
			// 
			resources.ApplyResources(llMoreInfo, "llMoreInfo");
			llMoreInfo.Name = "llMoreInfo";
			llMoreInfo.TabStop = true;
			llMoreInfo.LinkClicked += llMoreInfo_LinkClicked;
			// 
			// toolTip
			// 
			toolTip.AutoPopDelay = 50000;
			toolTip.InitialDelay = 500;
			toolTip.ReshowDelay = 100;
			// 
			// cbSuggestFirstContract
			// 
			resources.ApplyResources(cbSuggestFirstContract, "cbSuggestFirstContract");
			cbSuggestFirstContract.Checked = true;
			cbSuggestFirstContract.CheckState = CheckState.Indeterminate;
			cbSuggestFirstContract.Name = "cbSuggestFirstContract";
			cbSuggestFirstContract.ThreeState = true;
			toolTip.SetToolTip(cbSuggestFirstContract, resources.GetString("cbSuggestFirstContract.ToolTip"));
			cbSuggestFirstContract.UseVisualStyleBackColor = true;
			cbSuggestFirstContract.CheckedChanged += cbSuggestFirstContract_CheckedChanged;
			// 
			// btModifyOrder
			// 
			actionList.SetAction(btModifyOrder, "actModify");
			resources.ApplyResources(btModifyOrder, "btModifyOrder");
			btModifyOrder.Name = "btModifyOrder";
			btModifyOrder.UseVisualStyleBackColor = true;
			// 
			// tlPanel
			// 
			resources.ApplyResources(tlPanel, "tlPanel");
			tlPanel.Controls.Add(edQty4, 2, 3);
			tlPanel.Controls.Add(edQty3, 2, 2);
			tlPanel.Controls.Add(edQty2, 2, 1);
			tlPanel.Controls.Add(edQty1, 2, 0);
			tlPanel.Controls.Add(contractLookup4, 1, 3);
			tlPanel.Controls.Add(contractLookup3, 1, 2);
			tlPanel.Controls.Add(contractLookup2, 1, 1);
			tlPanel.Controls.Add(contractLookup1, 1, 0);
			tlPanel.Controls.Add(cbSide4, 0, 3);
			tlPanel.Controls.Add(cbSide2, 0, 1);
			tlPanel.Controls.Add(cbSide3, 0, 2);
			tlPanel.Controls.Add(cbSide1, 0, 0);
			tlPanel.Name = "tlPanel";
			// 
			// commentsPanel
			// 
			resources.ApplyResources(commentsPanel, "commentsPanel");
			commentsPanel.Controls.Add(commentsTextBox);
			commentsPanel.Controls.Add(commentsLabel);
			commentsPanel.Name = "commentsPanel";
			// 
			// commentsTextBox
			// 
			resources.ApplyResources(commentsTextBox, "commentsTextBox");
			commentsTextBox.Name = "commentsTextBox";
			// 
			// commentsLabel
			// 
			resources.ApplyResources(commentsLabel, "commentsLabel");
			commentsLabel.Name = "commentsLabel";
			// 
			// gbSide
			// 
			gbSide.Controls.Add(pnlSide);
			resources.ApplyResources(gbSide, "gbSide");
			gbSide.Name = "gbSide";
			gbSide.TabStop = false;
			// 
			// pnlSide
			// 
			resources.ApplyResources(pnlSide, "pnlSide");
			pnlSide.BackColor = SystemColors.Control;
			pnlSide.Controls.Add(rbBuy);
			pnlSide.Controls.Add(rbSell);
			pnlSide.Name = "pnlSide";
			// 
			// rbBuy
			// 
			resources.ApplyResources(rbBuy, "rbBuy");
			rbBuy.BackColor = SystemColors.Control;
			rbBuy.Checked = true;
			rbBuy.Name = "rbBuy";
			rbBuy.TabStop = true;
			rbBuy.UseVisualStyleBackColor = false;
			// 
			// rbSell
			// 
			resources.ApplyResources(rbSell, "rbSell");
			rbSell.BackColor = SystemColors.Control;
			rbSell.Name = "rbSell";
			rbSell.UseVisualStyleBackColor = false;
			// 
			// accountSelector
			// 
			accountSelector.AccountOrBlock = Maybe<IAccountOrBlock>.None;
			resources.ApplyResources(accountSelector, "accountSelector");
			accountSelector.IsVisibleWhenSingleAccount = false;
			accountSelector.Name = "accountSelector";
			// 
			// CustomCompoundOrderPanel
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(accountSelector);
			Controls.Add(gbSide);
			Controls.Add(cbSuggestFirstContract);
			Controls.Add(commentsPanel);
			Controls.Add(tlPanel);
			Controls.Add(btnSaveTemplate);
			Controls.Add(btnDeleteTemplate);
			Controls.Add(gbRules);
			Controls.Add(templateCombo);
			Controls.Add(lblTemplate);
			Controls.Add(Cancel);
			Controls.Add(btModifyOrder);
			Controls.Add(btNewOrder);
			Controls.Add(btTransmit);
			Controls.Add(gbOrderSpec);
			Controls.Add(orderTimeEditor);
			Controls.Add(equityOptionsPricer);
			MinimumSize = new Size(600, 401);
			Name = "CustomCompoundOrderPanel";
			((ISupportInitialize)actionList).EndInit();
			((ISupportInitialize)edQty4).EndInit();
			((ISupportInitialize)edQty3).EndInit();
			((ISupportInitialize)edQty2).EndInit();
			((ISupportInitialize)edQty1).EndInit();
			gbOrderSpec.ResumeLayout(false);
			gbOrderSpec.PerformLayout();
			gbRules.ResumeLayout(false);
			tlPanel.ResumeLayout(false);
			commentsPanel.ResumeLayout(false);
			commentsPanel.PerformLayout();
			gbSide.ResumeLayout(false);
			pnlSide.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
