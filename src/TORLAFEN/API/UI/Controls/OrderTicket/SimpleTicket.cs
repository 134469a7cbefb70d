/*
 * A Windows Forms order ticket that copies an order draft into its controls and reads the controls
 * back into that same draft. Initialize loads a draft into the side buttons, contract, quantity,
 * type, flags, time, price, comment and iceberg or trailing fields, with the update monitor
 * suspended while it does so. GetDraft writes the current control values back into the cached
 * draft and returns it. A change of order type or contract reruns UpdatePriceControls, which
 * shows, bounds and formats the price, drip and delta editors for that type and contract. For a
 * ModifyOrderDraft, side and contract stay as loaded: Initialize disables their controls and
 * GetDraft leaves them untouched.
 */
namespace TORLAFEN.API.UI.Controls.OrderTicket
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;
  using TORLAFEN.API.UI.Classes;
  using TORLAFEN.UI.Classes;
  using TORLAFEN.Data;
  using TORLAFEN.API.Bases;
  using Contract = TORLAFEN.API.Contract;
  

  public class SimpleTicket : SimpleTicketBase
  {
    #region ClassMembers
    /// <summary>
    /// The draft on screen. Initialize sets it, or GetDraft creates it lazily; each GetDraft call
    /// then mutates and returns this same object rather than building a new one.
    /// </summary>
    OrderDraft _Draft = null;
    /// <summary>
    /// Bound to this ticket in the constructor. Initialize suspends it before loading controls and
    /// resumes it only after the final contract refresh.
    /// </summary>
    public TicketUpdateMonitor TicketUpdateMonitor;
    #endregion // ClassMembers

    #region Constructors
    public SimpleTicket():base()
    {
      InitializeComponent();
      orderTimeEditor.Visible = Global.TimeReleased;
      llAddToQuotes.TabStop = false;

      // In the forms designer ControlHelper.IsTDM is not called, and the comments panel keeps its
      // designed visibility.
      if(LicenseManager.UsageMode != LicenseUsageMode.Designtime)
        commentsPanel.Visible = ControlHelper.IsTDM();

      TicketUpdateMonitor = new TicketUpdateMonitor(this, null);
    }
    #endregion // Constructors

    #region ClosedImpplementations
    /// <summary>
    /// The type is added to the items before it is selected, so the selection can hold a type the
    /// combo did not list; the combo is then disabled so the user cannot change it.
    /// </summary>
    protected void LockOnType(OrderType type)
    {
      orderTypeCombo.Enabled = false;
      orderTypeCombo.Items.Add(type);
      orderTypeCombo.SelectedValue = type;
    }

    protected override void  LoginComplete()
    {
      qtyCombo.CheckItems();
    }

    protected override OrderTimeEditor OrderTimeEditor
    {
      get { return orderTimeEditor; }
    }

    public override PriceEditBox PedLimit
    {
      get { return pedLimit; }
    }

    public override PriceEditBox PedAux
    {
      get { return pedAux; }
    }

    public override bool IsBuy
    {
      get { return rbBuy.Checked; }
    }

    public override ContractLookup ContractSelector
    {
      get { return contractCombo; }
    }

    /// <summary>
    /// Shared by both side buttons: it recolours them, then refreshes prices from the contract
    /// through the base class.
    /// </summary>
    private void rbBuySell_Click(object sender, EventArgs e)
    {
      UpdateSideSelector();
      SetContractPrices();
    }

    private void UpdateSideSelector()
    {

      // Only the checked button is coloured; if neither is checked, both show the plain control
      // colour.
      rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
      rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
    }


    /// <summary>
    /// Returns null only in design mode when no draft is cached yet. Side resolves Sell first, then
    /// Buy, else Undefined.
    /// </summary>
    public override OrderDraft GetDraft()
    {
      if (_Draft == null)
      {
        if (DesignMode)
          return null;
        _Draft = TORLAFENClient.Global.CreateDraft();
      }

      if (!(_Draft is ModifyOrderDraft))
      {
        _Draft.Side = rbSell.Checked ? OrderSide.Sell : rbBuy.Checked ? OrderSide.Buy : OrderSide.Undefined;
        _Draft.Contract = contractCombo.SelectedValue;
      }
      _Draft.Quantity = qtyCombo.Value;

      _Draft.Type = orderTypeCombo.SelectedValue;
      _Draft.Flags = orderFlagsCombo.SelectedValue;
      _Draft.Price = pedLimit.Price;
      _Draft.Price2 = pedAux.Price;
      orderTimeEditor.FillOrder(_Draft);

      // Iceberg stores the drip quantity and both trailing types store the delta through the hub.
      // Any other type clears ExtData, so data left from an earlier type is not sent.
      if(IsExtDataExists(_Draft))
      {
        if (_Draft.Type == OrderType.Iceberg)
          _Draft.SetIcebergData(qeDripQty.Value);
        if (_Draft.Type == OrderType.StopTrailing || _Draft.Type == OrderType.LimitTrailing)
          Hub.Instance.SetTSData(_Draft, _Draft.Contract, pedDelta.Price);
      }
      else
        _Draft.ClearExtData();

      return _Draft;
    }

    public override string Comments
    {
      get
      {
        return commentsTextBox.Text;
      }
      set
      {
        commentsTextBox.Text = value;
      }
    }
    
    public override bool CommentsEnabled
    {
      get { return commentsTextBox.Enabled; }
      set { commentsTextBox.Enabled = value; }
    }

    /// <summary>
    /// Each recognised case fills only its own editor and returns. A trailing delta is shown with
    /// one tick added for non-equity contracts; for example, delta 0.5 with tick 0.25 shows 0.75.
    /// Any other case, including a matching type with ExtData of the wrong class, resets delta to 0
    /// and drip to 1.
    /// </summary>
    internal void SetExtendedDataControls(OrderDraft draft)
    {
      if(draft.Type == OrderType.Iceberg && draft.ExtData is IcebergData)
      {
        IcebergData data = (IcebergData)draft.ExtData;
        qeDripQty.Value = data.ShowVolume;
        return;
      }
      if(draft.Type == OrderType.LimitTrailing || draft.Type == OrderType.StopTrailing)
      {
        if (draft.ExtData is TrailingStopData)
        {
          TrailingStopData data = (TrailingStopData)draft.ExtData;
          pedDelta.Price = data.Delta + (draft.Contract != null && !draft.Contract.IsEquityAsset ? draft.Contract.TickSize : 0);
          return;
        }
      }
      pedDelta.Price = 0;
      qeDripQty.Value = 1;
    }

#pragma warning disable 0809
    // flag should not been used - ExtData is used instead
    [ObsoleteAttribute("ShowVolume information should to be set by using ExtData property of OrderDraft.", false)]
    public override void SetOsmIcebergDraft(ref OrderDraft draft)
    {
    }

    // flag should not been used - ExtData is used instead
    [ObsoleteAttribute("ShowVolume information should to be set by using ExtData property of OrderDraft.", false)]
    internal static void SetOsmIcebergDraft(OrderDraft draft, int showVolume)
    {
    }
#pragma warning restore 0809

    /// <summary>
    /// True exactly for the three types whose extra fields GetDraft stores in ExtData.
    /// </summary>
    private bool IsExtDataExists(OrderDraft draft)
    {
      return draft.Type == OrderType.Iceberg || draft.Type == OrderType.LimitTrailing || draft.Type == OrderType.StopTrailing;
    }

    /// <summary>
    /// The steps follow a set order. The contract is assigned with its change handler detached, so
    /// the handler cannot run against half-loaded controls. It then runs once at the end with
    /// _internalContractSet true, which makes it skip SetContractPrices and keeps the prices chosen
    /// by setDraftPrice.
    /// </summary>
    public override void Initialize(OrderDraft Draft, bool setDraftPrice)
    {
      TicketUpdateMonitor.SuspendMonitor();
      _Draft = Draft;

      rbBuy.Checked = _Draft.Side == OrderSide.Buy;
      rbSell.Checked = _Draft.Side == OrderSide.Sell;
      UpdateSideSelector();

      // The quantity multiplier is the allocation block's total lots, floored at 1; for example,
      // TotalLots 0 gives 1.
      int mult = 1;
      if (_Draft.AllocationBlock != null)
        mult = Math.Max(1, _Draft.AllocationBlock.TotalLots);

      // _Draft is already assigned here, so SetMultiplier refills the quantity list only for
      // new-order drafts.
      SetMultiplier(mult);

      contractCombo.SelectedValueChanged -= new EventHandler(contractCombo_SelectedValueChanged);
      contractCombo.SelectedValue = _Draft.Contract;
      contractCombo.SelectedValueChanged += new EventHandler(contractCombo_SelectedValueChanged);

      qtyCombo.Value = _Draft.Quantity;
      orderTypeCombo.SelectedValue = _Draft.Type;
      orderFlagsCombo.SelectedValue = _Draft.Flags;
      orderFlagsCombo.Enabled = rbBuy.Enabled = rbSell.Enabled = contractCombo.Enabled = !(_Draft is ModifyOrderDraft);

      orderTimeEditor.InitEditor(_Draft);
      UpdatePriceControls();
      if (setDraftPrice)
        SetDraftPrices(_Draft);
      else
        SetContractPrices();

      // Modify drafts show their stored comments read-only. New drafts re-enable the box but keep
      // any text already in it.
      if (_Draft is ModifyOrderDraft)
      {
        commentsTextBox.Enabled = false;
        commentsTextBox.Text = _Draft.Comments;
      }
      else
        commentsTextBox.Enabled = true;

      SetExtendedDataControls(_Draft);

      _internalContractSet = true;
      contractCombo_SelectedValueChanged(null, null);
      _internalContractSet = false;

      TicketUpdateMonitor.ResumeMonitor();
    }

    public override void SetMultiplier(int mult)
    {
      // Also fills the list when no draft exists yet. Other draft kinds keep the current quantity
      // items.
      if (_Draft == null || _Draft is NewOrderDraft)
      {
        qtyCombo.Fill(mult);
      }
    }

    /// <summary>
    /// GetPriceCount drives visibility: 0 hides the price editors, 1 shows the first price and 2
    /// also shows the second. With no contract, formatting falls back to tick size 1 and format 0,
    /// and both price minimums become 0.
    /// </summary>
    protected override void UpdatePriceControls()
    {
      int count = 0;
      OrderType type = orderTypeCombo.SelectedValue;

      count = OrderDraft.GetPriceCount(type);

      lblPrice.Visible = pedLimit.Visible = count > 0;
      lPriceFormat.Visible = lPriceFormatLabel.Visible = count > 0;

      Contract contract = contractCombo.SelectedValue;
      double tickSize = (contract != null) ? contract.TickSize : 1;
      int priceFormat = (contract != null) ? contract.PriceFormat : 0;
      int priceMultiplier = (contract != null) ? contract.PriceMultiplier : 0;
      if (contract != null)
      {
        // Compound and TAS contracts may have prices as low as -1,000,000; other contracts must be
        // at least one tick.
        if (contract.IsCompound || contract.IsTAS)
        {
          pedLimit.MinValue = -1000000;
          pedAux.MinValue = -1000000;
        }
        else
        {
          pedLimit.MinValue = tickSize;
          pedAux.MinValue = tickSize;       
        }
      }
      else
      {
        pedLimit.MinValue = 0;
        pedAux.MinValue = 0;
        pedDelta.Price = 0;
      }
      
      if (count > 0)
        lPriceFormat.Text = Strings.GetPriceMask(priceFormat, tickSize);

      lblPrice2.Visible = pedAux.Visible = count > 1;

      if(count > 0)
        pedLimit.setParameters(priceFormat, priceMultiplier, tickSize, pedLimit.Price);
      if(count > 1)
      {
        pedAux.setParameters(priceFormat, priceMultiplier, tickSize, pedAux.Price);
        // When the second price first appears at 0, it is seeded from the first price.
        if (pedAux.Price == 0)
          pedAux.Price = pedLimit.Price;
      }

      // Two-price types and Stop read "Stop:", others "Limit:". StopTrailing forces "Stop:" again
      // below.
      lblPrice.Text = OrderDraft.GetPriceCount(type) > 1 || type == OrderType.Stop ? "Stop:" : "Limit:";

      lDripQty.Visible = qeDripQty.Visible = type == OrderType.Iceberg;

      // Each row is 21 pixels below the one above it; the volume pair sits under the drip row and
      // stays hidden.
      lbVolume.Location = new Point(lDripQty.Location.X, lDripQty.Location.Y + 21);
      qeVolume.Location = new Point(qeDripQty.Location.X, qeDripQty.Location.Y + 21);
      lbVolume.Visible = qeVolume.Visible = false;

      pedDelta.setParameters(priceFormat, priceMultiplier, tickSize, pedDelta.Price);
      pedDelta.MinValue = (contract == null) ? 0 : contract.TickSize;
      // StopTrailing places the delta editor in the second-price row; other types place it one row
      // lower.
      if(type == OrderType.StopTrailing)
      {
        lbDelta.Location = new Point(lblPrice2.Location.X, lblPrice2.Location.Y);
        pedDelta.Location = new Point(pedAux.Location.X, pedAux.Location.Y);
        lblPrice.Text = "Stop:";
      }
      else
      {
        lbDelta.Location = new Point(lblPrice2.Location.X, lblPrice2.Location.Y + 21);
        pedDelta.Location = new Point(pedAux.Location.X, pedAux.Location.Y + 21);
      }
      
      lbDelta.Visible = pedDelta.Visible = type == OrderType.LimitTrailing || type == OrderType.StopTrailing;
    }

    /// <summary>
    /// The new type drives the price layout, the time editor's enabled state, the flags allowed
    /// under the asset-class policy, and the Tab order.
    /// </summary>
    private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdatePriceControls();
      this.orderTimeEditor.UpdateEnableState(this.orderTypeCombo.SelectedValue);
      this.orderFlagsCombo.UpdateAssetClass(AssetClassConditions.GetPolicy(_uiAssetClass), orderTypeCombo.SelectedValue);
      SetTabOrderBehavior();
    }

    private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
    {
      Contract contract = contractCombo.SelectedValue;

      // For exchange "CFE", a selected StopTrailing falls back to Market before StopTrailing is
      // passed as an extra argument to the type combo's policy update.
      if (contract != null && contract.Exchange.Name == "CFE")
      {
        if (orderTypeCombo.SelectedValue == OrderType.StopTrailing)
          orderTypeCombo.SelectedValue = OrderType.Market; // Set to default (first item)
        this.orderTypeCombo.UpdateAssetClass(AssetClassConditions.GetPolicy(_uiAssetClass), OrderType.StopTrailing);
      }
      else
        this.orderTypeCombo.UpdateAssetClass(AssetClassConditions.GetPolicy(_uiAssetClass));
         

      UpdatePriceControls();
    
      // Skipped when Initialize calls this handler, so draft prices are not replaced.
      if (!_internalContractSet)
        SetContractPrices();

      OnContractSelectionChanged(contract);

      llAddToQuotes.Visible = contract != null;
      SetDefQty(contract);
    }

    /// <summary>
    /// Only a zero quantity is replaced, so a quantity the user typed or a draft supplied survives
    /// a contract change.
    /// </summary>
    private void SetDefQty(Contract contract)
    {
      if(qtyCombo.Value == 0)
      {
        qtyCombo.Value = GetDefaultQty(contract);
      }
    }

    private void llAddToQuotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      QuoteListPanels.AddQuote(null, contractCombo.SelectedValue);
    }

    private void orderFlagsCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The end date is shown only for Day orders.
      orderTimeEditor.ShowEndDate = orderFlagsCombo.SelectedValue == OrderFlags.Day;
    }

    /// <summary>
    /// The base class is called first, then the policy is pushed to flags, types and the contract
    /// kind filter. The contract is cleared only when _uiAssetClass still differs from the
    /// requested class.
    /// </summary>
    public override void SetUIAssetClass(AssetPolicyType assetClass)
    {

      base.SetUIAssetClass(assetClass);
      AssetClassConditions.IAssetPolicy ac = AssetClassConditions.GetPolicy(assetClass);
      this.orderFlagsCombo.UpdateAssetClass(ac);
      this.orderTypeCombo.UpdateAssetClass(ac);
      contractCombo.ContractKindFilter = ac.ContractKinds;
      if (_uiAssetClass != assetClass)
        contractCombo.SelectedValue = null;
    }

    internal override void OnShow()
    {
      base.OnShow();
      rbBuy.Focus();
    }

    private void SetTabOrderBehavior()
    {
      // Tab skips the flags combo while the order type is Market.
      orderFlagsCombo.TabStop = orderTypeCombo.SelectedValue != OrderType.Market;
    }
    #endregion // ClosedImpplementations

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. It also wires the side, contract, type, flags and quote-link handlers and
    /// sets the starting values: Buy checked, Market type, no flags, quantity 0 and drip 1.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleTicket));
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.miLR = new System.Windows.Forms.ToolStripMenuItem();
      this.miTD = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.miItemLR = new System.Windows.Forms.ToolStripMenuItem();
      this.miItemTD = new System.Windows.Forms.ToolStripMenuItem();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.pnlSide = new System.Windows.Forms.FlowLayoutPanel();
      this.rbBuy = new System.Windows.Forms.RadioButton();
      this.rbSell = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.contractCombo = new TORLAFEN.API.UI.Controls.ContractLookup();
      this.llAddToQuotes = new System.Windows.Forms.LinkLabel();
      this.lbContract = new System.Windows.Forms.Label();
      this.qtyCombo = new TORLAFEN.API.UI.Controls.QuantityEditor();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.lbVolume = new System.Windows.Forms.Label();
      this.qeDripQty = new TORLAFEN.API.UI.Controls.QuantityEditor();
      this.qeVolume = new TORLAFEN.API.UI.Controls.QuantityEditor();
      this.lPriceFormat = new System.Windows.Forms.Label();
      this.pedLimit = new TORLAFEN.API.UI.Controls.PriceEditBox();
      this.lblPrice = new System.Windows.Forms.Label();
      this.orderFlagsCombo = new TORLAFEN.API.UI.Controls.OrderFlagsCombo();
      this.label1 = new System.Windows.Forms.Label();
      this.orderTypeCombo = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
      this.label4 = new System.Windows.Forms.Label();
      this.lPriceFormatLabel = new System.Windows.Forms.Label();
      this.lDripQty = new System.Windows.Forms.Label();
      this.pedDelta = new TORLAFEN.API.UI.Controls.PriceEditBox();
      this.pedAux = new TORLAFEN.API.UI.Controls.PriceEditBox();
      this.lblPrice2 = new System.Windows.Forms.Label();
      this.lbDelta = new System.Windows.Forms.Label();
      this.orderTimeEditor = new TORLAFEN.API.UI.Controls.OrderTimeEditor();
      this.commentsPanel = new System.Windows.Forms.Panel();
      this.commentsTextBox = new System.Windows.Forms.TextBox();
      this.commentsLabel = new System.Windows.Forms.Label();
      this.contextMenuStrip1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.pnlSide.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.commentsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLR,
            this.miTD,
            this.toolStripSeparator1,
            this.miItemLR,
            this.miItemTD});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
      // 
      // miLR
      // 
      this.miLR.Checked = true;
      this.miLR.CheckState = System.Windows.Forms.CheckState.Checked;
      this.miLR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.miLR.Name = "miLR";
      resources.ApplyResources(this.miLR, "miLR");
      // 
      // miTD
      // 
      this.miTD.Name = "miTD";
      resources.ApplyResources(this.miTD, "miTD");
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // miItemLR
      // 
      this.miItemLR.Name = "miItemLR";
      resources.ApplyResources(this.miItemLR, "miItemLR");
      // 
      // miItemTD
      // 
      this.miItemTD.Checked = true;
      this.miItemTD.CheckState = System.Windows.Forms.CheckState.Checked;
      this.miItemTD.Name = "miItemTD";
      resources.ApplyResources(this.miItemTD, "miItemTD");
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.pnlSide);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // pnlSide
      // 
      resources.ApplyResources(this.pnlSide, "pnlSide");
      this.pnlSide.BackColor = System.Drawing.SystemColors.Control;
      this.pnlSide.Controls.Add(this.rbBuy);
      this.pnlSide.Controls.Add(this.rbSell);
      this.pnlSide.Name = "pnlSide";
      // 
      // rbBuy
      // 
      this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
      this.rbBuy.Checked = true;
      resources.ApplyResources(this.rbBuy, "rbBuy");
      this.rbBuy.Name = "rbBuy";
      this.rbBuy.TabStop = true;
      this.rbBuy.UseVisualStyleBackColor = false;
      this.rbBuy.Click += new System.EventHandler(this.rbBuySell_Click);
      // 
      // rbSell
      // 
      this.rbSell.BackColor = System.Drawing.SystemColors.Control;
      resources.ApplyResources(this.rbSell, "rbSell");
      this.rbSell.Name = "rbSell";
      this.rbSell.UseVisualStyleBackColor = false;
      this.rbSell.Click += new System.EventHandler(this.rbBuySell_Click);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.contractCombo);
      this.groupBox2.Controls.Add(this.llAddToQuotes);
      this.groupBox2.Controls.Add(this.lbContract);
      this.groupBox2.Controls.Add(this.qtyCombo);
      this.groupBox2.Controls.Add(this.label2);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // contractCombo
      // 
      this.contractCombo.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.contractCombo, "contractCombo");
      this.contractCombo.Name = "contractCombo";
      this.contractCombo.SimpleTabStopOrder = true;
      this.contractCombo.SelectedValueChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
      // 
      // llAddToQuotes
      // 
      resources.ApplyResources(this.llAddToQuotes, "llAddToQuotes");
      this.llAddToQuotes.Name = "llAddToQuotes";
      this.llAddToQuotes.TabStop = true;
      this.llAddToQuotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes_LinkClicked);
      // 
      // lbContract
      // 
      resources.ApplyResources(this.lbContract, "lbContract");
      this.lbContract.Name = "lbContract";
      // 
      // qtyCombo
      // 
      resources.ApplyResources(this.qtyCombo, "qtyCombo");
      this.qtyCombo.FormattingEnabled = true;
      this.qtyCombo.Items.AddRange(new object[] {
            resources.GetString("qtyCombo.Items"),
            resources.GetString("qtyCombo.Items1"),
            resources.GetString("qtyCombo.Items2"),
            resources.GetString("qtyCombo.Items3"),
            resources.GetString("qtyCombo.Items4"),
            resources.GetString("qtyCombo.Items5"),
            resources.GetString("qtyCombo.Items6"),
            resources.GetString("qtyCombo.Items7")});
      this.qtyCombo.MaxValue = 100;
      this.qtyCombo.Name = "qtyCombo";
      this.qtyCombo.Value = 0;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.lbVolume);
      this.groupBox3.Controls.Add(this.qeDripQty);
      this.groupBox3.Controls.Add(this.qeVolume);
      this.groupBox3.Controls.Add(this.lPriceFormat);
      this.groupBox3.Controls.Add(this.pedLimit);
      this.groupBox3.Controls.Add(this.lblPrice);
      this.groupBox3.Controls.Add(this.orderFlagsCombo);
      this.groupBox3.Controls.Add(this.label1);
      this.groupBox3.Controls.Add(this.orderTypeCombo);
      this.groupBox3.Controls.Add(this.label4);
      this.groupBox3.Controls.Add(this.lPriceFormatLabel);
      this.groupBox3.Controls.Add(this.lDripQty);
      this.groupBox3.Controls.Add(this.pedDelta);
      this.groupBox3.Controls.Add(this.pedAux);
      this.groupBox3.Controls.Add(this.lblPrice2);
      this.groupBox3.Controls.Add(this.lbDelta);
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // lbVolume
      // 
      resources.ApplyResources(this.lbVolume, "lbVolume");
      this.lbVolume.Name = "lbVolume";
      // 
      // qeDripQty
      // 
      resources.ApplyResources(this.qeDripQty, "qeDripQty");
      this.qeDripQty.FormattingEnabled = true;
      this.qeDripQty.Items.AddRange(new object[] {
            resources.GetString("qeDripQty.Items"),
            resources.GetString("qeDripQty.Items1"),
            resources.GetString("qeDripQty.Items2"),
            resources.GetString("qeDripQty.Items3"),
            resources.GetString("qeDripQty.Items4"),
            resources.GetString("qeDripQty.Items5"),
            resources.GetString("qeDripQty.Items6"),
            resources.GetString("qeDripQty.Items7")});
      this.qeDripQty.MaxValue = 100;
      this.qeDripQty.Name = "qeDripQty";
      this.qeDripQty.Value = 1;
      // 
      // qeVolume
      // 
      resources.ApplyResources(this.qeVolume, "qeVolume");
      this.qeVolume.FormattingEnabled = true;
      this.qeVolume.Items.AddRange(new object[] {
            resources.GetString("qeVolume.Items"),
            resources.GetString("qeVolume.Items1"),
            resources.GetString("qeVolume.Items2"),
            resources.GetString("qeVolume.Items3"),
            resources.GetString("qeVolume.Items4"),
            resources.GetString("qeVolume.Items5"),
            resources.GetString("qeVolume.Items6"),
            resources.GetString("qeVolume.Items7")});
      this.qeVolume.MaxValue = 100;
      this.qeVolume.Name = "qeVolume";
      this.qeVolume.Value = 0;
      // 
      // lPriceFormat
      // 
      resources.ApplyResources(this.lPriceFormat, "lPriceFormat");
      this.lPriceFormat.Name = "lPriceFormat";
      // 
      // pedLimit
      // 
      this.pedLimit.BackColor = System.Drawing.SystemColors.Window;
      this.pedLimit.ForeColor = System.Drawing.SystemColors.WindowText;
      resources.ApplyResources(this.pedLimit, "pedLimit");
      this.pedLimit.MaxValue = 1000000D;
      this.pedLimit.MinValue = -1000000D;
      this.pedLimit.Name = "pedLimit";
      this.pedLimit.Price = 0;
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
      this.orderFlagsCombo.SelectedValue = OrderFlags.None;
      this.orderFlagsCombo.SelectedIndexChanged += new System.EventHandler(this.orderFlagsCombo_SelectedIndexChanged);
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
      this.orderTypeCombo.SelectedValue = OrderType.Market;
      this.orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // lPriceFormatLabel
      // 
      resources.ApplyResources(this.lPriceFormatLabel, "lPriceFormatLabel");
      this.lPriceFormatLabel.Name = "lPriceFormatLabel";
      // 
      // lDripQty
      // 
      resources.ApplyResources(this.lDripQty, "lDripQty");
      this.lDripQty.Name = "lDripQty";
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
      // orderTimeEditor
      // 
      resources.ApplyResources(this.orderTimeEditor, "orderTimeEditor");
      this.orderTimeEditor.Name = "orderTimeEditor";
      this.orderTimeEditor.ShowEndDate = false;
      this.orderTimeEditor.ShowStartDate = true;
      this.orderTimeEditor.ShowTitlesInLine = false;
      this.orderTimeEditor.TabStop = false;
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
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.orderTimeEditor);
      this.Name = "SimpleTicket";
      this.contextMenuStrip1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.pnlSide.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.commentsPanel.ResumeLayout(false);
      this.commentsPanel.PerformLayout();
      this.ResumeLayout(false);

    }

    
    #region WinFormDesignerItems
    /// <summary>
    /// Owns the context menu; Dispose releases it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem miLR;
    private System.Windows.Forms.ToolStripMenuItem miTD;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem miItemLR;
    private System.Windows.Forms.ToolStripMenuItem miItemTD;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private FlowLayoutPanel pnlSide;
    private RadioButton rbBuy;
    private RadioButton rbSell;
    private Label label2;
    /// <summary>
    /// Starts at 0, so the first contract selection fills in a default quantity.
    /// </summary>
    private QuantityEditor qtyCombo;
    private Label lbContract;
    private GroupBox groupBox3;
    private PriceEditBox pedAux;
    private PriceEditBox pedLimit;
    private Label lblPrice;
    private Label lblPrice2;
    
    private OrderFlagsCombo orderFlagsCombo;
    private Label label1;
    private OrderTypeCombo orderTypeCombo;
    private Label label4;
    private Label lPriceFormat;
    private Label lPriceFormatLabel;
    /// <summary>
    /// Shown only for Iceberg orders; GetDraft passes its value to SetIcebergData.
    /// </summary>
    private QuantityEditor qeDripQty;
    private Label lDripQty;
    private QuantityEditor qeVolume;
    private Label lbVolume;
    private Label lbDelta;
    /// <summary>
    /// Visible only for the two trailing types; its minimum is one contract tick.
    /// </summary>
    private PriceEditBox pedDelta;
    private ContractLookup contractCombo;
    private LinkLabel llAddToQuotes;
    /// <summary>
    /// Initialize fills it from the draft, GetDraft reads it back into the draft, and the flags
    /// combo toggles its end date.
    /// </summary>
    private OrderTimeEditor orderTimeEditor;
    private Panel commentsPanel;
    private TextBox commentsTextBox;
    private Label commentsLabel;
    #endregion // WinFormDesignerItems

  }
}
