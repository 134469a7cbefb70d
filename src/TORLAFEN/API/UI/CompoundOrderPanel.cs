/*
 * Order ticket for compound contracts: the user picks a compound contract, a side, a quantity, an
 * order type, prices and a time window, and each leg of the contract is shown as one
 * CompoundLegControl. Side and quantity flow both ways: setting OrderSide or OrderQty pushes the
 * value to the legs, and a leg's SideChanged or QtyChanged event sets it back on the panel.
 * GetDraft copies the controls into one reused OrderDraft. That draft is sent through
 * ExtSendOrder, which holds Hub.SendOrder from OnShow until OnHide. A non-null m_Original puts the
 * ticket in modify mode, which locks the contract, side and legs; actNewOrder returns it to
 * new-order mode. Templates save and restore the field values in the global configuration.
 */
namespace TORLAFEN.API.UI
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;

	using TORLAFEN.API;
	using TORLAFEN.UI;
  using TORLAFEN.UI.Layout;
	using TORLAFEN.Data;
	using TORLAFEN.UI.Controls;

	using TORLAFEN.UI.Actions;
	using Action = TORLAFEN.UI.Actions.Action;
	using TORLAFEN.API.UI.Classes;
	using Order = TORLAFEN.API.Order;
	using Contract = TORLAFEN.API.Contract;
	using TORLAFEN.API.UI.Controls;

	#endregion

	///<summary>
	/// Order Panel for Compound Contracts
	///</summary>
	[BusinessPanel("Strategy Order Entry", SuperCategory = "Order Tickets", TabHeader = "Strategy", MultipleMode = MultipleMode.Hide, Order = 30)]
  [NonForexPanel]
	public class CompoundOrderPanel : MultiAssetTicket, IShowOrderDraft
	{
		#region const

		internal const string CompoundComments = "Compound";

		#endregion

		#region private

		/// <summary>
		/// Order being modified, or null while the ticket enters a new order; UpdateState, the
		/// action enabling and the order event handlers all branch on this null check.
		/// </summary>
		private Order m_Original;
		/// <summary>
		/// Draft reused by every GetDraft call: it is created lazily, replaced by a draft of the
		/// original in ShowOrder, and set to null by actNewOrder so the next GetDraft makes a fresh
		/// one.
		/// </summary>
		private OrderDraft m_Draft;
		private int m_Qty = 0;
		/// <summary>
		/// Backing field for OrderSide; it holds the enum's zero value until a side is set.
		/// </summary>
		private TORLAFEN.Data.OrderSide m_Side = 0;
		/// <summary>
		/// Leg controls in creation order; index i matches panel.Controls[i] and, for i below
		/// LegsCount, SelectedContract.Legs[i]. Controls are only ever added here; surplus ones are
		/// hidden by FillLegs.
		/// </summary>
		private List<TORLAFEN.API.UI.Controls.CompoundLegControl> m_legs = new List<TORLAFEN.API.UI.Controls.CompoundLegControl>();
	    /// <summary>
	    /// Built in the constructor with ticketChanged as its callback; each new leg is added to
	    /// it, and FillLegs suspends it while the legs are rewritten.
	    /// </summary>
	    private TicketUpdateMonitor _ticketUpdateMonitor;

		#endregion

		#region private property


		/// <summary>
		/// Sets only the first LegsCount legs, so hidden surplus legs keep whatever Scale they had
		/// before.
		/// </summary>
		private void UpdateLegQtys()
		{
			for (int i = 0; i < LegsCount; ++i)
			{
				m_legs[i].Scale = OrderQty;
			}
		}

		/// <summary>
		/// A side picked on one leg becomes the ticket side, and the OrderSide setter then pushes
		/// it back to every leg, so all legs stay on one side. Nothing happens until the client is
		/// fully connected.
		/// </summary>
		private void OnLegSideChanged(object sender, EventArgs e)
		{
			if (!TORLAFENClient.Global.CompleteConnected)
				return;
			TORLAFEN.API.UI.Controls.CompoundLegControl leg = sender as TORLAFEN.API.UI.Controls.CompoundLegControl;
			OrderSide = leg.OrderSide;
		}

		private void UpdateLegsSide()
		{
			for (int i = 0; i < LegsCount; ++i)
			{
				m_legs[i].OrderSide = OrderSide;
			}
		}

		/// <summary>
		/// Only the checked button gets the long or short color; a side that is neither Buy nor
		/// Sell, such as the -1 from rbSell_Click, leaves both buttons unchecked and grey.
		/// </summary>
		private void UpdateSideUI()
		{
			rbBuy.Checked = (OrderSide == TORLAFEN.Data.OrderSide.Buy);
			rbSell.Checked = (OrderSide == TORLAFEN.Data.OrderSide.Sell);

			// set colors
			rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
			rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
		}

		/// <summary>
		/// Sets up the three price editors from the selected contract's tick size, price format and
		/// multiplier; with no contract it falls back to a tick of 1 and a format and multiplier of
		/// 0.
		/// </summary>
		private void UpdatePriceControls()
		{
			TORLAFEN.API.Contract contract = contractCombo.SelectedValue;
			double TickSize = (contract != null) ? contract.TickSize : 1;
			int priceFormat = (contract != null) ? contract.PriceFormat : 0;
			int priceMultiplier = (contract != null) ? contract.PriceMultiplier : 0;
			double currentPrice = 0;
			// The reference price is the ask for a buy and the bid otherwise; a zero quote falls
			// back to the last price. For example, a buy with Ask 0 and Last 101.5 gives 101.5.
			if (contract != null && contract.CurrentPrice != null)
			{
				currentPrice = (this.OrderSide == OrderSide.Buy) ? contract.CurrentPrice.AskPrice :
					contract.CurrentPrice.BidPrice;

				if (currentPrice == 0)
					currentPrice = contract.CurrentPrice.LastPrice;
			}
			
			pedPrice.setParameters(priceFormat, priceMultiplier, TickSize, currentPrice);
			pedAux.setParameters(priceFormat, priceMultiplier, TickSize, currentPrice);
			// The delta editor gets the tick size as its starting value instead of a market price.
			pedDelta.setParameters(priceFormat, priceMultiplier, TickSize, TickSize);
		}

		/// <summary>
		/// Brings the leg controls in line with the selected contract. It first makes sure enough
		/// controls exist, then fills and shows the first LegsCount of them and hides the rest. The
		/// whole rewrite runs between SuspendMonitor and ResumeMonitor.
		/// </summary>
		private void FillLegs()
		{
		    _ticketUpdateMonitor.SuspendMonitor();

			CreateMissingLegs();

			gbLegs.Visible = (LegsCount > 0);

			for (int i = 0; i < panel.Controls.Count; i++)
			{
				if (i < LegsCount)
				{
					m_legs[i].Sym = SelectedContract.Legs[i].Contract;
					// The leg keeps the magnitude and the sign of its quantity apart: a leg
					// quantity of -2 gives OriginalQty 2 and OriginalSign -1.
					m_legs[i].OriginalQty = Math.Abs(SelectedContract.Legs[i].Quantity);
					m_legs[i].OriginalSign = Math.Sign(SelectedContract.Legs[i].Quantity);
					m_legs[i].OrderSide = OrderSide;
					m_legs[i].Qty = OrderQty;
					m_legs[i].Visible = true;
					// The futures minimum quantity of the selected account is applied only when
					// the hub, the account property and its value all exist.
					if (Hub != null && Hub.SelectedAccount != null && Hub.SelectedAccount.Value != null)
						m_legs[i].FillMultiplier(Hub.SelectedAccount.Value.GetMinQty(AssetClass.Futures));
				}
				else
				{
					m_legs[i].Visible = false;
				}

				// Tab order follows the row position.
				m_legs[i].TabIndex = i;
			}
            
		    _ticketUpdateMonitor.ResumeMonitor();
		}

		/// <summary>
		/// Counts from the current number of controls up to the needed number, so repeated calls
		/// never create duplicates. For example, 2 existing controls and a 4-leg contract create
		/// indices 2 and 3; with no contract, one hidden leg is still created.
		/// </summary>
		private void CreateMissingLegs()
		{
			// Ensure there will be at least one leg, so we can set up default layout.
			int neededLegsCount = Math.Max(1, LegsCount);
			for (int ctlIndex = panel.Controls.Count; ctlIndex < neededLegsCount; ctlIndex++)
			{
				CreateLeg(ctlIndex);
			}
		}

		/// <summary>
		/// Places row i at y = 1 + i*30 with a height of 26, leaving a 4-pixel gap, so index 2 sits
		/// at y 61. The row starts hidden until FillLegs shows it. It is added to panel and to
		/// m_legs in the same step, which keeps their indices aligned.
		/// </summary>
		private void CreateLeg(int i)
		{
			TORLAFEN.API.UI.Controls.CompoundLegControl leg = new TORLAFEN.API.UI.Controls.CompoundLegControl();
			leg.Location = new Point(0, 1 + i * 30);
			leg.Margin = new Padding(2);
			leg.Size = new Size(panel.ClientRectangle.Width - 4, 26);
			leg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			leg.Visible = false;
			leg.Parent = panel;
			leg.tbContract.Font = contractCombo.Font;
			leg.SideChanged += OnLegSideChanged;
			leg.QtyChanged += OnLegQtyChanged;
			m_legs.Add(leg);
            _ticketUpdateMonitor.Add(leg);
		}

		#endregion

		#region public
		public override UITicketType TicketType
		{
			get
			{
				return UITicketType.Complex;
			}
		}

		/// <summary>
		/// Orders are sent through this event. OnShow adds Hub.SendOrder and OnHide removes it, so
		/// it has a handler only while the panel is shown.
		/// </summary>
		public event SendOrderEvent ExtSendOrder;

		/// <summary>
		/// Both radio buttons also route CheckedChanged to rbSide_CheckedChanged. When
		/// ControlHelper.IsTDM() is true, the comments panel is shown and the height and minimum
		/// height each grow by 27 pixels to make room for it.
		/// </summary>
		public CompoundOrderPanel()
		{
			InitializeComponent();
			rbBuy.CheckedChanged += rbSide_CheckedChanged;
			rbSell.CheckedChanged += rbSide_CheckedChanged;
			if (TORLAFEN.UI.Classes.ControlHelper.IsTDM())
			{
				commentsPanel.Visible = TORLAFEN.UI.Classes.ControlHelper.IsTDM();
				Height += 27;
				MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + 27);
			}
			qtyCombo.MaxValue = TORLAFEN.API.UI.Hub.Instance.MaxOrderQty;
			orderFlagsCombo.SelectedValue = 0;
			// The contract lookup offers only kinds at or after CompoundCondition in enum order.
			contractCombo.ContractKindFilter = new List<ContractKind>(TORLAFEN.Enum<ContractKind>.GetValues()).FindAll(delegate(ContractKind c) { return c >= ContractKind.CompoundCondition; });
			orderFlagsCombo.ExcludeItems = new OrderFlags[] { OrderFlags.Solicited };
			orderTypeCombo.ExcludeItems = TORLAFEN.UI.Tools.Minus(TORLAFEN.Enum<TORLAFEN.Data.OrderType>.GetValues(), new OrderType[] { OrderType.Undefined, OrderType.Limit, OrderType.Market, OrderType.Stop });
			UpdatePriceControlsVisibility();
			llAddToQuotes.TabStop = false;

		    // Created after InitializeComponent, because the monitor is given this fully built
		    // panel.
		    _ticketUpdateMonitor = new TicketUpdateMonitor(this, ticketChanged);
		}

		protected internal override void OnToolBarVisibleChanged(bool visible)
		{
			RefreshButtons();
		}

		/// <summary>
		/// The setter writes the backing field and the quantity editor in one assignment, then
		/// rescales the legs.
		/// </summary>
		private int OrderQty
		{
			get { return m_Qty; }
			set
			{
				qtyCombo.Value = m_Qty = value;

				UpdateLegQtys();
			}
		}

		/// <summary>
		/// Keeps the steps in order. The combo is written only when it differs. FillLegs must run
		/// before UpdateLegQtys so that newly created legs get the scale. The header is rebuilt and
		/// then gets the contract name, so a contract named X adds " (X)". A null contract hides
		/// the add-to-quotes link.
		/// </summary>
		private TORLAFEN.API.Contract SelectedContract
		{
			get { return contractCombo.SelectedValue; }
			set
			{
				if (contractCombo.SelectedValue != value)
					contractCombo.SelectedValue = value;
				FillLegs();
				UpdateState();
				string contractName = value == null ? string.Empty : "(" + value.Name + ")";
				UpdateHeaderText();
				if (!string.IsNullOrEmpty(contractName))
					HeaderText += " " + contractName;
				llAddToQuotes.Visible = (value != null);
				UpdateLegQtys();
				UpdatePriceControls();
			}
		}

		/// <summary>
		/// Zero when no contract is selected.
		/// </summary>
		private int LegsCount
		{
			get { return SelectedContract == null ? 0 : SelectedContract.Legs.Count; }
		}

		private TORLAFEN.API.UI.Hub Hub
		{
			get { return TORLAFEN.API.UI.Hub.Instance; }
		}

		/// <summary>
		/// Setting the side repaints the buttons and pushes the same side to every leg.
		/// </summary>
		private TORLAFEN.Data.OrderSide OrderSide
		{
			get { return m_Side; }
			set
			{
				m_Side = value;
				UpdateSideUI();
				UpdateLegsSide();
			}
		}

		/// <summary>
		/// Builds the full draft on every read, so each check also writes the current control
		/// values into m_Draft.
		/// </summary>
		private bool IsValid
		{
			get
			{
				OrderParts invalidParts = GetDraft().GetInvalidParts();
				return invalidParts == OrderParts.None;
			}
		}

		/// <summary>
		/// Subscribes to the hub's order, account, allocation, contract and client events, and
		/// wires ExtSendOrder. It then applies the current account, which resets to a new order
		/// unless one is being modified. If no order type is selected, the first one is chosen.
		/// </summary>
		protected internal override void OnShow()
		{
			base.OnShow();
			this.Hub.SelectedOrder.OnPropertyChanged += ShowOrder;
			this.Hub.SelectedAccount.OnPropertyChanged += new TrackedProperty<IMultiAssetAccountOrBlock>.OnPropertyChangedEvent(SelectedAccount_Changed);
			this.Hub.AllocationBlocks.OnPropertyChanged += AllocationBlocks_OnPropertyChanged;
			this.Hub.Client.OnOrderStateChanged += this.Client_OnOrderStateChanged;
			this.Hub.Client.OnCommandUpdated += this.Client_OnCommandUpdated;
			this.Hub.SelectedContract.OnPropertyChanged += SelectedContract_Changed;
			ExtSendOrder += this.Hub.SendOrder;
			RefreshButtons();
			UpdateSideUI();
			SelectedAccount_Changed(Hub.SelectedAccount.Value);
			if (orderTypeCombo.SelectedIndex == -1)
				orderTypeCombo.SelectedIndex = 0;
			rbBuy.Focus();
		}

		/// <summary>
		/// Removes exactly what OnShow added; delegates built with new compare equal by target and
		/// method, so the -= here matches the earlier +=.
		/// </summary>
		protected internal override void OnHide()
		{
			ExtSendOrder -= this.Hub.SendOrder;
			this.Hub.SelectedOrder.OnPropertyChanged -= ShowOrder;
			this.Hub.SelectedAccount.OnPropertyChanged -= new TrackedProperty<IMultiAssetAccountOrBlock>.OnPropertyChangedEvent(SelectedAccount_Changed);
			this.Hub.AllocationBlocks.OnPropertyChanged -= AllocationBlocks_OnPropertyChanged;
			this.Hub.Client.OnOrderStateChanged -= this.Client_OnOrderStateChanged;
			this.Hub.Client.OnCommandUpdated -= this.Client_OnCommandUpdated;
			this.Hub.SelectedContract.OnPropertyChanged -= SelectedContract_Changed;
			base.OnHide();
		}

		protected virtual Order SendOrder(OrderDraft draft)
		{
			return ExtSendOrder(draft);
		}

		/// <summary>
		/// Follows the hub's contract selection only while entering a new order, and only for
		/// compound contracts. The default quantity goes into the editor before the contract
		/// switches.
		/// </summary>
		private void SelectedContract_Changed(Contract value)
		{
			if (m_Original == null && value != null && value.IsCompound)
			{
				if (SelectedContract == null || SelectedContract != value)
				{
					qtyCombo.Value = GetDefaultQty(value);
					SelectedContract = value;
				}
			}
		}

		/// <summary>
		/// Leaves modify mode once the order being modified reaches a final state.
		/// </summary>
		private void Client_OnOrderStateChanged(Order Order, OrderState OldOrderState)
		{
			if (m_Original != null && Order == m_Original && Order.IsFinalState)
				actNewOrder.Execute();
		}

		/// <summary>
		/// Also leaves modify mode once a command on the order being modified reaches the Sent
		/// state.
		/// </summary>
		public void Client_OnCommandUpdated(Order Order, TORLAFEN.API.Command Command)
		{
			if (m_Original != null && Order == m_Original && Command.State == CommandState.Sent)
				actNewOrder.Execute();
		}

		/// <summary>
		/// A cleared selection resets the ticket to a new order.
		/// </summary>
		private void ShowOrder(Order Order)
		{
			if (Order != null)
				ShowOrder(Order, null);
			else
				actNewOrder.Execute();
		}

		/// <summary>
		/// The bottom buttons and the template picker are shown only while the dock toolbars are
		/// hidden.
		/// </summary>
		private void RefreshButtons()
		{
			panelBottom.Visible =
				templateCombo.Visible =
				labelTemplate.Visible = !DockContainer.ShowToolBars;
		}

		/// <summary>
		/// Loads an order for modification only if it is live and compound; every other case falls
		/// through to a new order. m_Original is set first so that SelectedContract and UpdateState
		/// below already see modify mode and lock the controls.
		/// </summary>
		private void ShowOrder(Order Order, TORLAFEN.API.ModifyOrderDraft OrderDraft)
		{
			m_Original = Order;

			if (m_Original != null && !Order.IsFinalState && m_Original.Contract.IsCompound)
			{
				m_Draft = TORLAFENClient.Global.CreateDraft(m_Original);
				SelectedContract = m_Original.Contract;
				OrderQty = m_Original.Quantity;
				UpdateState();
				orderFlagsCombo.SelectedValue = m_Original.Flags;
				tpStart.UTCValue = m_Draft.Start;
				tpEnd.UTCValue = m_Draft.End;
				HeaderText = "Modifying #" + m_Original.TicketNumber.ToString();
				lModifying.Text = HeaderText;
				lModifying.Visible = true;
				pedPrice.Price = m_Original.Price;
				pedAux.Price = m_Original.Price2;

				orderTypeCombo.SelectedValue = m_Original.Type;

				// The side is set after SelectedContract has built the legs, so it reaches every
				// leg.
				OrderSide = Order.Side;
				return;
			}

			actNewOrder.Execute();
		}

		/// <summary>
		/// The leg's Scale becomes the panel quantity, which then rescales every leg, the sender
		/// included.
		/// </summary>
		private void OnLegQtyChanged(object sender, EventArgs e)
		{
			TORLAFEN.API.UI.Controls.CompoundLegControl leg = sender as TORLAFEN.API.UI.Controls.CompoundLegControl;
			OrderQty = leg.Scale;
		}

		/// <summary>
		/// Modify mode disables the legs, contract, flags and side buttons, while new-order mode
		/// enables them. Quantity, type and prices are not touched here.
		/// </summary>
		private void UpdateState()
		{
			foreach (TORLAFEN.API.UI.Controls.CompoundLegControl l in m_legs)
			{
				if (m_Original == null)
					l.EnableAll();
				else
					l.DisableAll();
			}

			contractCombo.Enabled = orderFlagsCombo.Enabled =
				rbSell.Enabled = rbBuy.Enabled = (m_Original == null);
		}

		/// <summary>
		/// Returns the single draft, refreshed from the controls on each call; it returns null only
		/// in design mode before a draft exists. Side, contract and account are written only for
		/// drafts that are not a ModifyOrderDraft, so a modification keeps its own values for them.
		/// </summary>
		protected TORLAFEN.API.OrderDraft GetDraft()
		{
			if (m_Draft == null)
			{
				if (DesignMode)
					return null;
				else
					m_Draft = TORLAFEN.API.TORLAFENClient.Global.CreateDraft();
			}

			if (!(m_Draft is TORLAFEN.API.ModifyOrderDraft))
			{
				m_Draft.Side = OrderSide;
				m_Draft.Contract = SelectedContract;
				Hub.SetAccount(m_Draft, this.OrderEntry?.AccountOrBlock);
			}
			m_Draft.Quantity = OrderQty;
			m_Draft.Type = orderTypeCombo.SelectedValue;
			m_Draft.Flags = orderFlagsCombo.SelectedValue;
			m_Draft.Price = pedPrice.Price;

			// Price2 is written only when the aux editor is visible, which means the type has two
			// prices; otherwise the draft's earlier Price2 is left as it was.
			if (pedAux.Visible)
				m_Draft.Price2 = pedAux.Price;

			// The peg types carry the delta as extra data; every other type clears the extra data,
			// so switching away from a peg type leaves none behind.
			if (orderTypeCombo.SelectedValue == OrderType.BestPeg ||
				orderTypeCombo.SelectedValue == OrderType.BestPegStop)
			{
				Hub.SetTSData(m_Draft, pedDelta.Price);
			} else
			{
				m_Draft.ClearExtData();
			}

			// With the time group disabled, the draft spans the full MinimumStart to MaximumEnd
			// range.
			m_Draft.Start = gbTimes.Enabled ? tpStart.UTCValue : API.Version.MinimumStart;
			m_Draft.End = gbTimes.Enabled ? tpEnd.UTCValue : API.Version.MaximumEnd;

			return m_Draft;
		}

		/// <summary>
		/// Offers the selected template's text, or else the draft's text, as the default. A chosen
		/// name that already exists replaces that template, and an empty result saves nothing.
		/// </summary>
		private void SaveTemplate(CompoundOrderTemplate orderTemplate)
		{
			OrderDraft draft = GetDraft();
			if (draft == null)
				throw new Exception("draft cannot be null");
			CompoundOrderTemplates templates = Global.GlobalConfig.CompoundOrderTemplates;
			string templateInfo = orderTemplate != null ? orderTemplate.ToString() : draft.ToString();
			List<string> existingNames = templates.List.ConvertAll<string>(delegate(CompoundOrderTemplate ot) { return ot.Name; });
			string templateName = GetTemplateName(existingNames, templateInfo);
			if (!string.IsNullOrEmpty(templateName))
			{
				if (existingNames.Contains(templateName))
					templates.RemoveTemplate(templateName);
				templates.Add(CreateTemplate(templateName));
				FillTemplates();
			}
		}

		/// <summary>
		/// Stores the contract by its Symbol, so SelectedContract must be non-null here. It keeps
		/// the local time values rather than the UTC ones, and sets Flags only when a flag item is
		/// selected.
		/// </summary>
		private CompoundOrderTemplate CreateTemplate(string name)
		{
			CompoundOrderTemplate templ = new CompoundOrderTemplate();
			templ.Name = name;
			templ.Contract = SelectedContract.Symbol;
			templ.Side = OrderSide;
			templ.Qty = OrderQty;
			templ.Price = pedPrice.Price;
			templ.Price2 = pedAux.Price;
			templ.Type = orderTypeCombo.SelectedValue;
			templ.Delta = pedDelta.Price;
			templ.StartCancelMode = tpStart.CancelMode;
			templ.EndCancelMode = tpEnd.CancelMode;
			templ.StartDatetime = tpStart.Value;
			templ.EndDatetime = tpEnd.Value;
			if (orderFlagsCombo.SelectedItem != null)
				templ.Flags = (int)orderFlagsCombo.SelectedItem;
			return templ;
		}

		/// <summary>
		/// Gives the same list to the action's cases and to the combo, then clears the combo's
		/// selection and text.
		/// </summary>
		private void FillTemplates()
		{
			actTemplates.Cases = Global.GlobalConfig.CompoundOrderTemplates.List;

			templateCombo.Items.Clear();
			foreach (CompoundOrderTemplate template in Global.GlobalConfig.CompoundOrderTemplates.List)
			{
				templateCombo.Items.Add(template);
			}
			templateCombo.SelectedValue = null;
			templateCombo.Text = string.Empty;
		}

		private void actSaveTemplate_Click(object sender, EventArgs e)
		{
			SaveTemplate(templateCombo.SelectedItem as CompoundOrderTemplate);
		}

		private void actDeleteTemplate_Click(object sender, EventArgs e)
		{
			DeleteTemplate();
		}

		/// <summary>
		/// Offers the sorted names with the current selection pre-filled; an empty answer removes
		/// nothing.
		/// </summary>
		private void DeleteTemplate()
		{
			List<string> names = Global.GlobalConfig.CompoundOrderTemplates.List.ConvertAll<string>(delegate(CompoundOrderTemplate ot) { return ot.Name; });
			names.Sort();
			string name = string.Empty;
			if (templateCombo.SelectedItem != null)
				name = templateCombo.SelectedItem.ToString();
			name = InputBox.ExecuteLocalized("Remove Template", "Select template:", name, names, true);
			if (!string.IsNullOrEmpty(name))
			{
				Global.GlobalConfig.CompoundOrderTemplates.RemoveTemplate(name);
				FillTemplates();
			}
		}

		private void actTemplates_CaseClick(Action sender, object Case)
		{
			LoadTemplate((CompoundOrderTemplate)Case);
		}


		/// <summary>
		/// Resets to a new order first, then applies the fields. The contract, looked up by symbol,
		/// and the quantity are applied only when the template names a contract and the client is
		/// connected. The side comes last so it reaches the legs that SelectedContract built. Tag
		/// marks the template as loaded for ValidateTemplate.
		/// </summary>
		private void LoadTemplate(CompoundOrderTemplate template)
		{
			actNewOrder.Execute();

			orderFlagsCombo.SelectedItem = (OrderFlags)template.Flags;
			orderTypeCombo.SelectedValue = template.Type;
			tpStart.CancelMode = template.StartCancelMode;
			tpEnd.CancelMode = template.EndCancelMode;
			tpStart.Value = template.StartDatetime;
			tpEnd.Value = template.EndDatetime;

			if (!String.IsNullOrEmpty(template.Contract) && TORLAFENClient.Global.CompleteConnected)
			{
				SelectedContract = TORLAFENClient.Global.Contracts[template.Contract];
				OrderQty = template.Qty;
			}

			pedPrice.Price = template.Price;
			pedAux.Price = template.Price2;
			pedDelta.Price = template.Delta;
			OrderSide = template.Side;

			templateCombo.Tag = template;
		}

		/// <summary>
		/// Keeps a template shown only while every field still equals its loaded value. The first
		/// mismatch returns early, and the finally block then clears both Tag and the selection.
		/// Contract and quantity are compared only under the same condition that applied them on
		/// load.
		/// </summary>
		private void ValidateTemplate()
		{
			CompoundOrderTemplate template = templateCombo.Tag as CompoundOrderTemplate;
			if (template != null)
			{
				bool loaded = false;
				try
				{
					// With no flag item selected, the nullable cast gives null, which never equals
					// the template's flags.
					if (!Nullable.Equals(orderFlagsCombo.SelectedItem as Nullable<OrderFlags>, (OrderFlags)template.Flags))
						return;
					if (orderTypeCombo.SelectedValue != template.Type)
						return;
					if (tpStart.CancelMode != template.StartCancelMode)
						return;
					if (tpEnd.CancelMode != template.EndCancelMode)
						return;
					if (tpStart.Value != template.StartDatetime)
						return;
					if (tpEnd.Value != template.EndDatetime)
						return;
					if (!String.IsNullOrEmpty(template.Contract) && TORLAFENClient.Global.CompleteConnected)
					{
						if (!Object.Equals(SelectedContract, TORLAFENClient.Global.Contracts[template.Contract]))
							return;
						if (OrderQty != template.Qty)
							return;
					}
					if (pedPrice.Price != template.Price)
						return;
					if (pedAux.Price != template.Price2)
						return;
					if (pedDelta.Price != template.Delta)
						return;
					loaded = true;
				}
				finally
				{
					if (!loaded)
					{
						templateCombo.Tag = null;
						templateCombo.SelectedItem = null;
					}
				}
			}
		}


		private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Tag is cleared first, so an empty selection leaves no stale template marked as
			// loaded.
			templateCombo.Tag = null;
			if (templateCombo.SelectedItem != null)
				LoadTemplate((CompoundOrderTemplate)templateCombo.SelectedItem);
		}

		/// <summary>
		/// Transmit needs new-order mode; Modify needs modify mode on a live, writable order. Both
		/// also need a valid draft and a full connection. Saving a template needs validity only,
		/// and each IsValid read rebuilds the draft.
		/// </summary>
		private void ticketChanged(object sender, EventArgs eventArgs)
		{
			bool completeConnected = TORLAFENClient.Global.CompleteConnected;
			bool valid = IsValid && completeConnected;
			actTransmit.Enabled = valid && m_Original == null;
			actModify.Enabled = valid && m_Original != null
					 && !m_Original.IsFinalState && !m_Original.ReadOnly;

			actSaveTemplate.Enabled = btnSaveTemplate.Enabled = IsValid;
		}

		/// <summary>
		/// Besides refreshing the action states, this runs ValidateTemplate, so any edit drops the
		/// template selection on the next update. The account picker is read-only while modifying.
		/// </summary>
		private void actionList_Update(object sender, EventArgs e)
		{
			bool completeConnected = TORLAFENClient.Global.CompleteConnected;
			actNewOrder.Enabled = completeConnected;
			actCancel.Enabled = m_Original != null && !m_Original.IsFinalState && !m_Original.ReadOnly;
			templateCombo.Enabled = completeConnected;
			actDeleteTemplate.Enabled = btnDeleteTemplate.Enabled = Global.GlobalConfig.CompoundOrderTemplates.List.Count > 0;
			ValidateTemplate();
			var orderEntry = OrderEntry;
            if (orderEntry != null)
                orderEntry.IsAccountOrBlockReadOnly = (m_Original != null);

		}

		/// <summary>
		/// Makes sure an order type is selected before the draft is built; comments are attached
		/// only when transmitting. If an order comes back and ClearOrder is set, the ticket resets.
		/// </summary>
		private void actTransmit_Click(object sender, EventArgs e)
		{
			if (orderTypeCombo.SelectedIndex == -1)
				orderTypeCombo.SelectedIndex = 0;
			OrderDraft draft = GetDraft();
			draft.Comments = commentsTextBox.Text;
			Order order = SendOrder(draft);
			if (order != null && Global.GlobalConfig.ClearOrder)
				actNewOrder.Execute();
		}

		/// <summary>
		/// Clears the modify state and the draft first, so that the setters below see new-order
		/// mode. The default draft's contract is kept only if it is compound. An excluded default
		/// type falls back to the first entry.
		/// </summary>
		private void actNewOrder_Click(object sender, EventArgs e)
		{
			m_Original = null;
			m_Draft = null;

			UpdateHeaderText();

			OrderDraft draft = GetDefaultDraft();
			orderFlagsCombo.SelectedValue = draft.Flags;
			pedPrice.Price = pedAux.Price = 0;
			SelectedContract = (draft.Contract != null && draft.Contract.IsCompound) ? draft.Contract : null;
			pedDelta.Price = 0;
			qtyCombo.Value = draft.Quantity;
			lModifying.Visible = false;

			OrderSide = draft.Side;
			tpStart.Value = API.Version.MinimumStart;
			tpEnd.Value = API.Version.MaximumEnd;
			if (TORLAFEN.Tools.Contains(orderTypeCombo.ExcludeItems, draft.Type))
				orderTypeCombo.SelectedIndex = 0;
			else
				orderTypeCombo.SelectedValue = draft.Type;
		}

		private void actCancel_Click(object sender, EventArgs e)
		{
			Hub.CancelOrder(m_Original);
		}

		/// <summary>
		/// A failure while sending the modification is shown in a dialog instead of being passed
		/// on.
		/// </summary>
		private void actModify_Click(object sender, EventArgs e)
		{
			try
			{
				SendOrder(GetDraft());
			}
			catch (Exception ex)
			{
				MessageDialog.AlertLocalized(FindForm(), "Cannot modify order: {0}", ex.Message);
			}
		}

		private void llAddToQuotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			QuoteListPanels.AddQuote(null, SelectedContract);
		}

		/// <summary>
		/// Creates at least one leg for the layout and re-applies the contract font to every leg.
		/// </summary>
		private void OptionsOrderPanel_Load(object sender, EventArgs e)
		{
			FillLegs();

			foreach (TORLAFEN.API.UI.Controls.CompoundLegControl leg in m_legs)
			{
				leg.tbContract.Font = contractCombo.Font;
			}

			orderFlagsCombo.SelectedValue = 0;
		}

		/// <summary>
		/// The quantity is read before the contract changes. A non-zero quantity survives the
		/// switch, so 5 stays 5; a quantity of 0 is replaced by the contract's default.
		/// </summary>
		private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			int qty = qtyCombo.Value;
			bool hasQty = qty != 0;
			SelectedContract = contractCombo.SelectedValue;
			if (!hasQty)
				qtyCombo.Value = GetDefaultQty(contractCombo.SelectedValue);
			else
				qtyCombo.Value = qty;
		}

		/// <summary>
		/// Wired to the Click of both buttons; if neither is checked, the side becomes
		/// (OrderSide)(-1).
		/// </summary>
		private void rbSell_Click(object sender, EventArgs e)
		{
			OrderSide = rbBuy.Checked ? OrderSide.Buy :
				rbSell.Checked ? OrderSide.Sell : (OrderSide)(-1);
		}

		/// <summary>
		/// A side button checked without a click sets the side as a click does: the radio button
		/// that takes the focus is checked (Windows raises its Click then, Mono does not).
		/// </summary>
		private void rbSide_CheckedChanged(object sender, EventArgs e)
		{
			// Acts only when the newly checked button names a side that differs from the current
			// one, so the Click path and this path never set the same side twice.
			var side = sender == rbBuy ? OrderSide.Buy : OrderSide.Sell;
			if (((RadioButton)sender).Checked && OrderSide != side)
				OrderSide = side;
		}

		private void qtyCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			OrderQty = qtyCombo.Value;
		}

		/// <summary>
		/// Typed text is treated like a picked value, so the quantity applies without a committed
		/// selection.
		/// </summary>
		private void qtyCombo_TextChanged(object sender, EventArgs e)
		{
			qtyCombo_SelectedValueChanged(sender, e);
		}

		/// <summary>
		/// The quantity list is refilled from the account's futures minimum only when there is no
		/// draft or it is a new-order draft; a modification keeps its own. Any non-null account
		/// resets to a new order unless one is being modified.
		/// </summary>
		private void SelectedAccount_Changed(IMultiAssetAccountOrBlock value)
		{
			if (value != null)
			{
				// Qty from value domain will be filled on modify order.
				if (null == m_Draft || m_Draft is NewOrderDraft)
				{
					qtyCombo.Fill(value.GetMinQty(AssetClass.Futures));
				}
				
			}

			if (m_Original == null && value != null)
				actNewOrder.Execute();
		}

		/// <summary>
		/// A change to the allocation blocks re-applies the current account.
		/// </summary>
		private void AllocationBlocks_OnPropertyChanged(AllocationBlockList value)
		{
			SelectedAccount_Changed(Hub.SelectedAccount.Value);
		}
		#endregion

		#region IMultiAssetTicket Members

		/// <summary>
		/// Query supported asset classes.
		/// </summary>
		/// <returns>Asset classes</returns>
		public override IEnumerable<AssetPolicyType> SupportedUIAssets
		{
			get
			{
				yield return AssetPolicyType.Futures;
			}
		}

		/// <summary>
		/// Set buysell parameters.
		/// </summary>
		/// <param name="assetClass">Asset Class.</param>
		public override void SetUIAssetClass(AssetPolicyType assetClass)
		{
			// The contract filter becomes the intersection of the compound kinds and the kinds
			// allowed by the asset class policy; the templates are then reloaded.
			base.SetUIAssetClass(assetClass);

			// Set contracts filtering
			contractCombo.ContractKindFilter =
				 TORLAFEN.Tools.Intersect(new IEnumerable<ContractKind>[] { TORLAFEN.Tools.Filter(Enum<ContractKind>
					.GetValues(), delegate(ContractKind kind) { return kind >= ContractKind.CompoundCondition; }),
					AssetClassConditions.GetPolicy(assetClass).ContractKinds });
			FillTemplates();
		}
		#endregion

		#region IShowOrderDraft Members

		/// <summary>
		/// Only the draft's contract is taken over.
		/// </summary>
		public void ShowOrderDraft(OrderDraft orderDraft)
		{
			SelectedContract = orderDraft.Contract;
		}

		public IEnumerable<ContractKind> SupportedContractKindsForPopulating
		{
			get
			{
				yield return ContractKind.CompoundCondition;
				yield return ContractKind.CompoundPosition;
				yield return ContractKind.CompoundRatio;
			}
		}

		#region Sync with docked buysell

		/// <summary>
		/// Docked syncing treats the whole ticket as one leg, the compound contract, however many
		/// legs that contract has.
		/// </summary>
		internal override int LegCount
		{
			get { return 1; }
		}

		/// <summary>
		/// The leg index is ignored, and unsupported contracts leave the selection unchanged.
		/// </summary>
		internal override void SetLegContract(int leg, API.Contract contract)
		{
			if (IsContractSupported(contract))
			{
				contractCombo.SelectedValue = contract;
			}
		}
		#endregion

		#endregion

		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdatePriceControlsVisibility();
		}

		/// <summary>
		/// Shows the editors by the type's price count: 1 shows Price, and 2 also shows Price2. The
		/// label reads "Stop:" when the type name contains "Stop", as BestPegStop does. Delta is
		/// shown only for the two peg types.
		/// </summary>
		private void UpdatePriceControlsVisibility() 
		{
			lblPrice.Visible = pedPrice.Visible = (OrderDraft.GetPriceCount(orderTypeCombo.SelectedValue) > 0);
			lblPrice2.Visible = pedAux.Visible = (OrderDraft.GetPriceCount(orderTypeCombo.SelectedValue) > 1);
			lblPrice.Text = orderTypeCombo.SelectedValue.ToString().Contains("Stop") ?
				"Stop:" : "Limit:";
			lbDelta.Visible = pedDelta.Visible = (orderTypeCombo.SelectedValue == OrderType.BestPeg ||
				orderTypeCombo.SelectedValue == OrderType.BestPegStop);
		}

		#region Member Variables
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox2;
		private ComboBox templateCombo;
		private Label labelTemplate;
		private GroupBox gbTimes;

		private Label label8;
		private Label label9;

		private ActionGroup groupOperations;
		private ActionGroup groupTemplates;
		private Action actSaveTemplate;
		private Action actDeleteTemplate;
		private Action actTemplates;
		private Action actTransmit;
		private Action actNewOrder;

		private LinkLabel llAddToQuotes;

		private Action actModify;
		private Action actCancel;
		private System.Windows.Forms.Label lModifying;
		private System.Windows.Forms.Label labelQty;
		private System.Windows.Forms.Label labelSym;

		private TimePicker tpEnd;
		private TimePicker tpStart;
		private ContractLookup contractCombo;
		private RadioButton rbBuy;
		private RadioButton rbSell;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox gbLegs;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private TORLAFEN.API.UI.Controls.QuantityEditor qtyCombo;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button btnModify;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnTransmit;
		private System.Windows.Forms.Button btnDeleteTemplate;
		private System.Windows.Forms.Button btnSaveTemplate;
		private System.Windows.Forms.GroupBox groupBox3;
		private PriceEditBox pedPrice;

		private Label lblPrice;

		private OrderFlagsCombo orderFlagsCombo;
		private System.Windows.Forms.Label label1;
		private OrderTypeCombo orderTypeCombo;
		private System.Windows.Forms.Label label6;
		private PriceEditBox pedDelta;
		private PriceEditBox pedAux;
		private Label lblPrice2;

		private Label lbDelta;

		private System.Windows.Forms.Panel commentsPanel;
		private TextBox commentsTextBox;
		private Label commentsLabel;
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundOrderPanel));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.qtyCombo = new TORLAFEN.API.UI.Controls.QuantityEditor();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.llAddToQuotes = new System.Windows.Forms.LinkLabel();
			this.rbSell = new System.Windows.Forms.RadioButton();
			this.rbBuy = new System.Windows.Forms.RadioButton();
			this.contractCombo = new TORLAFEN.API.UI.Controls.ContractLookup();
			this.templateCombo = new System.Windows.Forms.ComboBox();
			this.labelTemplate = new System.Windows.Forms.Label();
			this.gbTimes = new System.Windows.Forms.GroupBox();
			this.tpEnd = new TORLAFEN.API.UI.Controls.TimePicker();
			this.tpStart = new TORLAFEN.API.UI.Controls.TimePicker();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.groupOperations = new TORLAFEN.UI.Actions.ActionGroup();
			this.actTransmit = new TORLAFEN.UI.Actions.Action();
			this.actNewOrder = new TORLAFEN.UI.Actions.Action();
			this.actModify = new TORLAFEN.UI.Actions.Action();
			this.actCancel = new TORLAFEN.UI.Actions.Action();
			this.groupTemplates = new TORLAFEN.UI.Actions.ActionGroup();
			this.actSaveTemplate = new TORLAFEN.UI.Actions.Action();
			this.actDeleteTemplate = new TORLAFEN.UI.Actions.Action();
			this.actTemplates = new TORLAFEN.UI.Actions.Action();
			this.lModifying = new System.Windows.Forms.Label();
			this.labelQty = new System.Windows.Forms.Label();
			this.labelSym = new System.Windows.Forms.Label();
			this.gbLegs = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.panel = new System.Windows.Forms.Panel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.btnModify = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnTransmit = new System.Windows.Forms.Button();
			this.btnDeleteTemplate = new System.Windows.Forms.Button();
			this.btnSaveTemplate = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.pedPrice = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.lblPrice = new System.Windows.Forms.Label();
			this.orderFlagsCombo = new TORLAFEN.API.UI.Controls.OrderFlagsCombo();
			this.label1 = new System.Windows.Forms.Label();
			this.orderTypeCombo = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
			this.label6 = new System.Windows.Forms.Label();
			this.pedDelta = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.pedAux = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.lblPrice2 = new System.Windows.Forms.Label();
			this.lbDelta = new System.Windows.Forms.Label();
			this.commentsPanel = new System.Windows.Forms.Panel();
			this.commentsTextBox = new System.Windows.Forms.TextBox();
			this.commentsLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.gbTimes.SuspendLayout();
			this.gbLegs.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.commentsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupOperations);
			this.actionList.ActionGroups.Add(this.groupTemplates);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.qtyCombo);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.llAddToQuotes);
			this.groupBox2.Controls.Add(this.rbSell);
			this.groupBox2.Controls.Add(this.rbBuy);
			this.groupBox2.Controls.Add(this.contractCombo);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// qtyCombo
			// 
			resources.ApplyResources(this.qtyCombo, "qtyCombo");
			this.qtyCombo.FormattingEnabled = true;
#pragma warning disable 612, 618
			this.qtyCombo.Items.AddRange(new object[] {
				resources.GetString("qtyCombo.Items"),
				resources.GetString("qtyCombo.Items1"),
				resources.GetString("qtyCombo.Items2"),
				resources.GetString("qtyCombo.Items3"),
				resources.GetString("qtyCombo.Items4"),
				resources.GetString("qtyCombo.Items5"),
				resources.GetString("qtyCombo.Items6"),
				resources.GetString("qtyCombo.Items7")});
#pragma warning restore 612, 618
			this.qtyCombo.MaxValue = 100;
			this.qtyCombo.Name = "qtyCombo";
			this.qtyCombo.Value = 0;
			this.qtyCombo.SelectedValueChanged += new System.EventHandler(this.qtyCombo_SelectedValueChanged);
			this.qtyCombo.TextChanged += new System.EventHandler(this.qtyCombo_TextChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// llAddToQuotes
			// 
			resources.ApplyResources(this.llAddToQuotes, "llAddToQuotes");
			this.llAddToQuotes.Name = "llAddToQuotes";
			this.llAddToQuotes.TabStop = true;
			this.llAddToQuotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes_LinkClicked);
			// 
			// rbSell
			// 
			resources.ApplyResources(this.rbSell, "rbSell");
			this.rbSell.BackColor = System.Drawing.SystemColors.Control;
			this.rbSell.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbSell.Name = "rbSell";
			this.rbSell.UseVisualStyleBackColor = false;
			this.rbSell.Click += new System.EventHandler(this.rbSell_Click);
			// 
			// rbBuy
			// 
			resources.ApplyResources(this.rbBuy, "rbBuy");
			this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
			this.rbBuy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbBuy.Name = "rbBuy";
			this.rbBuy.UseVisualStyleBackColor = false;
			this.rbBuy.Click += new System.EventHandler(this.rbSell_Click);
			// 
			// contractCombo
			// 
			resources.ApplyResources(this.contractCombo, "contractCombo");
			this.contractCombo.BackColor = System.Drawing.Color.Transparent;
			this.contractCombo.Name = "contractCombo";
			this.contractCombo.SimpleTabStopOrder = true;
			this.contractCombo.SelectedValueChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
			// 
			// templateCombo
			// 
			this.templateCombo.FormattingEnabled = true;
			resources.ApplyResources(this.templateCombo, "templateCombo");
			this.templateCombo.Name = "templateCombo";
			this.templateCombo.SelectionChangeCommitted += new System.EventHandler(this.templateCombo_SelectionChangeCommitted);
			// 
			// labelTemplate
			// 
			resources.ApplyResources(this.labelTemplate, "labelTemplate");
			this.labelTemplate.Name = "labelTemplate";
			// 
			// gbTimes
			// 
			this.gbTimes.Controls.Add(this.tpEnd);
			this.gbTimes.Controls.Add(this.tpStart);
			this.gbTimes.Controls.Add(this.label8);
			this.gbTimes.Controls.Add(this.label9);
			this.gbTimes.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.gbTimes, "gbTimes");
			this.gbTimes.Name = "gbTimes";
			this.gbTimes.TabStop = false;
			// 
			// tpEnd
			// 
			this.tpEnd.CancelMode = true;
			resources.ApplyResources(this.tpEnd, "tpEnd");
			this.tpEnd.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.MaximumTimeSliding = false;
			this.tpEnd.MinimumTime = new System.DateTime(1753, 1, 1, 11, 0, 0, 0);
			this.tpEnd.Name = "tpEnd";
			this.tpEnd.RelatedValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.ShowDate = false;
			this.tpEnd.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
			this.tpEnd.UTCValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			// 
			// tpStart
			// 
			this.tpStart.CancelMode = false;
			resources.ApplyResources(this.tpStart, "tpStart");
			this.tpStart.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpStart.MaximumTimeSliding = false;
			this.tpStart.MinimumTime = new System.DateTime(1753, 1, 1, 11, 0, 0, 0);
			this.tpStart.Name = "tpStart";
			this.tpStart.RelatedValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.ShowDate = false;
			this.tpStart.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
			this.tpStart.UTCValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// groupOperations
			// 
			this.groupOperations.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actTransmit,
            this.actNewOrder,
            this.actModify,
            this.actCancel});
			this.groupOperations.Name = "groupOperations";
			resources.ApplyResources(this.groupOperations, "groupOperations");
			// 
			// actTransmit
			// 
			this.actTransmit.Enabled = false;
			this.actTransmit.IntroductionDate = new System.DateTime(2008, 3, 8, 20, 34, 48, 718);
			this.actTransmit.Name = "actTransmit";
			this.actTransmit.Shortcut = System.Windows.Forms.Keys.F12;
			resources.ApplyResources(this.actTransmit, "actTransmit");
			this.actTransmit.Click += new System.EventHandler(this.actTransmit_Click);
			// 
			// actNewOrder
			// 
			this.actNewOrder.IntroductionDate = new System.DateTime(2008, 3, 8, 20, 47, 33, 828);
			this.actNewOrder.Name = "actNewOrder";
			this.actNewOrder.Shortcut = System.Windows.Forms.Keys.F8;
			resources.ApplyResources(this.actNewOrder, "actNewOrder");
			this.actNewOrder.Click += new System.EventHandler(this.actNewOrder_Click);
			// 
			// actModify
			// 
			this.actModify.IntroductionDate = new System.DateTime(2008, 4, 10, 0, 12, 3, 109);
			this.actModify.Name = "actModify";
			this.actModify.Shortcut = System.Windows.Forms.Keys.F10;
			resources.ApplyResources(this.actModify, "actModify");
			this.actModify.Click += new System.EventHandler(this.actModify_Click);
			// 
			// actCancel
			// 
			this.actCancel.IntroductionDate = new System.DateTime(2008, 4, 10, 0, 12, 18, 828);
			this.actCancel.Name = "actCancel";
			this.actCancel.Shortcut = System.Windows.Forms.Keys.F9;
			resources.ApplyResources(this.actCancel, "actCancel");
			this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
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
			this.actSaveTemplate.Enabled = false;
			this.actSaveTemplate.IntroductionDate = new System.DateTime(2008, 3, 1, 18, 1, 6, 31);
			this.actSaveTemplate.Name = "actSaveTemplate";
			resources.ApplyResources(this.actSaveTemplate, "actSaveTemplate");
			this.actSaveTemplate.Click += new System.EventHandler(this.actSaveTemplate_Click);
			// 
			// actDeleteTemplate
			// 
			this.actDeleteTemplate.Enabled = false;
			this.actDeleteTemplate.IntroductionDate = new System.DateTime(2008, 3, 1, 18, 1, 23, 187);
			this.actDeleteTemplate.Name = "actDeleteTemplate";
			resources.ApplyResources(this.actDeleteTemplate, "actDeleteTemplate");
			this.actDeleteTemplate.Click += new System.EventHandler(this.actDeleteTemplate_Click);
			// 
			// actTemplates
			// 
			this.actTemplates.HasCases = true;
			this.actTemplates.IntroductionDate = new System.DateTime(2008, 3, 1, 18, 2, 32, 31);
			this.actTemplates.Name = "actTemplates";
			resources.ApplyResources(this.actTemplates, "actTemplates");
			this.actTemplates.CaseClick += new CaseEventHandler(this.actTemplates_CaseClick);
			// 
			// lModifying
			// 
			resources.ApplyResources(this.lModifying, "lModifying");
			this.lModifying.ForeColor = System.Drawing.Color.Red;
			this.lModifying.Name = "lModifying";
			// 
			// labelQty
			// 
			resources.ApplyResources(this.labelQty, "labelQty");
			this.labelQty.Name = "labelQty";
			// 
			// labelSym
			// 
			resources.ApplyResources(this.labelSym, "labelSym");
			this.labelSym.Name = "labelSym";
			// 
			// gbLegs
			// 
			this.gbLegs.Controls.Add(this.label4);
			this.gbLegs.Controls.Add(this.panel);
			this.gbLegs.Controls.Add(this.labelSym);
			this.gbLegs.Controls.Add(this.labelQty);
			resources.ApplyResources(this.gbLegs, "gbLegs");
			this.gbLegs.Name = "gbLegs";
			this.gbLegs.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// panel
			// 
			resources.ApplyResources(this.panel, "panel");
			this.panel.Name = "panel";
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Controls.Add(this.btnModify);
			this.panelBottom.Controls.Add(this.btnCancel);
			this.panelBottom.Controls.Add(this.btnNew);
			this.panelBottom.Controls.Add(this.btnTransmit);
			this.panelBottom.Name = "panelBottom";
			// 
			// btnModify
			// 
			this.actionList.SetAction(this.btnModify, "actModify");
			resources.ApplyResources(this.btnModify, "btnModify");
			this.btnModify.Name = "btnModify";
			this.btnModify.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.actionList.SetAction(this.btnCancel, "actCancel");
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnNew
			// 
			this.actionList.SetAction(this.btnNew, "actNewOrder");
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.UseVisualStyleBackColor = true;
			// 
			// btnTransmit
			// 
			this.actionList.SetAction(this.btnTransmit, "actTransmit");
			resources.ApplyResources(this.btnTransmit, "btnTransmit");
			this.btnTransmit.Name = "btnTransmit";
			this.btnTransmit.UseVisualStyleBackColor = true;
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
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.pedPrice);
			this.groupBox3.Controls.Add(this.lblPrice);
			this.groupBox3.Controls.Add(this.orderFlagsCombo);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.orderTypeCombo);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.pedDelta);
			this.groupBox3.Controls.Add(this.pedAux);
			this.groupBox3.Controls.Add(this.lblPrice2);
			this.groupBox3.Controls.Add(this.lbDelta);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// pedPrice
			// 
			this.pedPrice.BackColor = System.Drawing.SystemColors.Window;
			this.pedPrice.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.pedPrice, "pedPrice");
			this.pedPrice.MaxValue = 1000000D;
			this.pedPrice.MinValue = -1000000D;
			this.pedPrice.Name = "pedPrice";
			this.pedPrice.Price = 0;
			// 
			// lblPrice
			// 
			resources.ApplyResources(this.lblPrice, "lblPrice");
			this.lblPrice.Name = "lblPrice";
			// 
			// orderFlagsCombo
			// 
			this.orderFlagsCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.orderFlagsCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.orderFlagsCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.orderFlagsCombo.DropDownHeight = 150;
			this.orderFlagsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.orderFlagsCombo, "orderFlagsCombo");
			this.orderFlagsCombo.FormattingEnabled = true;
			this.orderFlagsCombo.Name = "orderFlagsCombo";
			this.orderFlagsCombo.SelectedValue = TORLAFEN.Data.OrderFlags.None;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// orderTypeCombo
			// 
			this.orderTypeCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.orderTypeCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.orderTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.orderTypeCombo.DropDownHeight = 150;
			this.orderTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.orderTypeCombo, "orderTypeCombo");
			this.orderTypeCombo.FormattingEnabled = true;
			this.orderTypeCombo.Name = "orderTypeCombo";
			this.orderTypeCombo.SelectedValue = TORLAFEN.Data.OrderType.Undefined;
			this.orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// pedDelta
			// 
			this.pedDelta.BackColor = System.Drawing.SystemColors.Window;
			this.pedDelta.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.pedDelta, "pedDelta");
			this.pedDelta.MaxValue = 1000000D;
			this.pedDelta.MinValue = 0D;
			this.pedDelta.Name = "pedDelta";
			this.pedDelta.Price = 0;
			// 
			// pedAux
			// 
			this.pedAux.BackColor = System.Drawing.SystemColors.Window;
			this.pedAux.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.pedAux, "pedAux");
			this.pedAux.MaxValue = 1000000D;
			this.pedAux.MinValue = -1000000D;
			this.pedAux.Name = "pedAux";
			this.pedAux.Price = 0;
			// 
			// lblPrice2
			// 
			resources.ApplyResources(this.lblPrice2, "lblPrice2");
			this.lblPrice2.Name = "lblPrice2";
			// 
			// lbDelta
			// 
			resources.ApplyResources(this.lbDelta, "lbDelta");
			this.lbDelta.Name = "lbDelta";
			// 
			// commentsPanel
			// 
			resources.ApplyResources(this.commentsPanel, "commentsPanel");
			this.commentsPanel.Controls.Add(this.commentsTextBox);
			this.commentsPanel.Controls.Add(this.commentsLabel);
			this.commentsPanel.Name = "commentsPanel";
			// 
			// commentsTextBox
			// 
			resources.ApplyResources(this.commentsTextBox, "commentsTextBox");
			this.commentsTextBox.Name = "commentsTextBox";
			// 
			// commentsLabel
			// 
			resources.ApplyResources(this.commentsLabel, "commentsLabel");
			this.commentsLabel.Name = "commentsLabel";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.commentsPanel);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btnDeleteTemplate);
			this.Controls.Add(this.btnSaveTemplate);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.gbTimes);
			this.Controls.Add(this.gbLegs);
			this.Controls.Add(this.lModifying);
			this.Controls.Add(this.templateCombo);
			this.Controls.Add(this.labelTemplate);
			this.MinimumSize = new System.Drawing.Size(718, 266);
			this.Name = "CompoundOrderPanel";
			this.Load += new System.EventHandler(this.OptionsOrderPanel_Load);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.gbTimes.ResumeLayout(false);
			this.gbTimes.PerformLayout();
			this.gbLegs.ResumeLayout(false);
			this.gbLegs.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.commentsPanel.ResumeLayout(false);
			this.commentsPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
