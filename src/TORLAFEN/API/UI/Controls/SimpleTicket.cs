/*
 * Edits one order draft through a WinForms panel. Initialize loads a draft's side, quantity,
 * contract, type, flags, times and prices into the controls, and GetDraft copies them back into
 * that same draft object, creating one through TORLAFENClient.Global.CreateDraft when none is
 * held. Changes to the type and contract combos run UpdatePriceControls, UpdatePrices and
 * CheckTimesEnability, which decide which price, delta, drip-quantity and time controls show or
 * are enabled, and which price they start from. Submit validates the draft before raising
 * Submitting, and Clear swaps in a fresh draft. _Draft is the shared state: a ModifyOrderDraft
 * locks side, contract and flags, and only a new or missing draft refills the quantity list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using System.Drawing;

namespace TORLAFEN.API.UI.Controls
{
	/// <summary>
	/// Order-entry panel that copies its controls into an OrderDraft on demand and raises
	/// Submitting or Cleared for the host to act on.
	/// </summary>
	public class SimpleTicket : System.Windows.Forms.UserControl
	{
		#region EVENTS
		/// <summary>
		/// Neither event passes the draft, so a handler reads the order back through GetDraft.
		/// </summary>
		public delegate void ActionEvent();
		public event ActionEvent Submitting;
		public event ActionEvent Cleared;
		#endregion

		#region FIELDS
		/// <summary>
		/// The draft being edited, null until Initialize or the first GetDraft. Whether it is a
		/// ModifyOrderDraft or a NewOrderDraft decides which controls are locked and whether
		/// SetMultiplier refills the quantity list.
		/// </summary>
		OrderDraft _Draft;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem miLR;
		private System.Windows.Forms.ToolStripMenuItem miTD;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem miItemLR;
		private System.Windows.Forms.ToolStripMenuItem miItemTD;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.FlowLayoutPanel pnlSide;
		private System.Windows.Forms.RadioButton rbBuy;
		private System.Windows.Forms.RadioButton rbSell;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
		private System.Windows.Forms.Label label2;
		private TORLAFEN.API.UI.Controls.QuantityEditor qtyCombo;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
		private System.Windows.Forms.Label lbContract;
		private System.Windows.Forms.GroupBox groupBox3;
		private TORLAFEN.API.UI.Controls.PriceEditBox pedAux;
		private TORLAFEN.API.UI.Controls.PriceEditBox pedLimit;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.Label lblPrice2;
		private TORLAFEN.API.UI.Controls.OrderFlagsCombo orderFlagsCombo;
		private System.Windows.Forms.Label label1;
		private TORLAFEN.API.UI.Controls.OrderTypeCombo orderTypeCombo;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lPriceFormat;
		private System.Windows.Forms.Label lPriceFormatLabel;
		private System.Windows.Forms.GroupBox gbTimes;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private TORLAFEN.API.UI.Controls.QuantityEditor qeDripQty;
		private System.Windows.Forms.Label lDripQty;
		private TORLAFEN.API.UI.Controls.TimePicker tpEnd;
		private TORLAFEN.API.UI.Controls.TimePicker tpStart;
		private TORLAFEN.API.UI.Controls.QuantityEditor qeVolume;
		private System.Windows.Forms.Label lbVolume;
		private System.Windows.Forms.Label lbDelta;
		private TORLAFEN.API.UI.Controls.PriceEditBox pedDelta;
		private TORLAFEN.API.UI.Controls.ContractSelectorCombo contractCombo;
		private System.Windows.Forms.LinkLabel llAddToQuotes;

		/// <summary>
		/// CheckTimesEnability disables the times group when the selected type is in this list.
		/// </summary>
		private OrderType[] DisableTimes_OrderTypes = new OrderType[]{ OrderType.FOK, OrderType.MIT, OrderType.MOC, OrderType.MOO };
		/// <summary>
		/// Set on every contract combo change, including a change to null.
		/// </summary>
		public TrackedProperty<Contract> ContractSelection = new TrackedProperty<Contract>();

		#endregion

		public SimpleTicket()
		{
			InitializeComponent();
			
			// STOPLIMIT is excluded from the type list offered here.
			orderTypeCombo.ExcludeItems = new OrderType[] { OrderType.STOPLIMIT };
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);

			// The times group is shown only when Global.TimeReleased is set.
			gbTimes.Visible = Global.TimeReleased;
		}

		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!DesignMode)
			{
				// Paired with the unsubscribe in Dispose, which applies the same DesignMode test.
				TORLAFENClient.Global.OnLoginComplete += LoginComplete;
				UpdatePriceControls();

				// Login may already be complete before this subscription, so the quantity check
				// runs directly.
				if (TORLAFENClient.Global.CompleteConnected)
					LoginComplete();
			}
		}

		/// <summary>
		/// Runs from OnLoginComplete or directly from OnLoad, and only rechecks the quantity list
		/// items.
		/// </summary>
		private void LoginComplete()
		{
			qtyCombo.CheckItems();
		}

		/// <param name="contract"></param>
		public void UpdatePrices(Contract contract)
		{
			// The price count comes from the draft's type, not the combo, so nothing is filled
			// before a draft exists. Example: a buy with ask 0 and last 101.5 gives a limit of
			// 101.5.
			int count = _Draft != null ? OrderDraft.GetPriceCount(_Draft.Type) : 0;

			// A buy starts from the ask and a sell from the bid, each falling back to the last
			// price when zero. A missing contract or quote gives 0.
			if (count > 0)
				this.pedLimit.Price = contract == null || contract.CurrentPrice == null ?
					0 : rbBuy.Checked ?
					contract.CurrentPrice.AskPrice != 0 ?
					contract.CurrentPrice.AskPrice :
					contract.CurrentPrice.LastPrice : contract.CurrentPrice.BidPrice != 0 ?
					contract.CurrentPrice.BidPrice : contract.CurrentPrice.LastPrice;

			// A two-price type starts its second price equal to the first.
			if (count > 1)
				pedAux.Price = pedLimit.Price;
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbBuySell_Click(object sender, System.EventArgs e)
		{
			// The checked side is coloured. Initialize calls this with null arguments to refresh
			// the colours and the default price after loading the side.
			rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
			rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
			UpdatePrices(contractCombo.SelectedValue);
		}
		
		/// <returns></returns>
		public OrderDraft GetDraft()
		{
			// The same draft object is returned and mutated in place on each call until Initialize
			// replaces it, so callers holding it see later edits. In design mode no client draft
			// is created and null is returned.
			if (_Draft == null)
			{
				if (DesignMode) return null;
				else _Draft = TORLAFENClient.Global.CreateDraft();
			}

			// A ModifyOrderDraft keeps its own side and contract. Initialize disables those
			// controls for it, so their values are not copied back.
			if (!(_Draft is ModifyOrderDraft))
			{
				// With neither side button checked, the side is cast from -1 instead of defaulting
				// to Buy.
				_Draft.Side = rbSell.Checked ? OrderSide.Sell : rbBuy.Checked ?  OrderSide.Buy :  (OrderSide)(-1) ;
				_Draft.Contract = contractCombo.SelectedValue;
			}

			_Draft.Quantity = qtyCombo.Value;
			_Draft.Type = orderTypeCombo.SelectedValue;
			_Draft.Flags = orderFlagsCombo.SelectedValue;
			_Draft.Price = pedLimit.Price;
			_Draft.Price2 = pedAux.Price;
			
			// For FOK, MIT, MOC and MOO the times group is disabled, and the draft gets the full
			// MinimumStart..MaximumEnd window whatever the pickers show.
			if (gbTimes.Enabled)
			{
				_Draft.Start = tpStart.UTCValue;
				_Draft.End = tpEnd.UTCValue;
			}
			else
			{
				_Draft.Start = Version.MinimumStart;
				_Draft.End = Version.MaximumEnd;
			}

			// IB gets the drip quantity, and TBL and TSTL get a reference price plus the delta.
			// Any other type clears the extra data, so a type change leaves none behind.
			if (IsExtDataExists(_Draft))
			{
				if (_Draft.Type == OrderType.IB)
					_Draft.SetIcebergData(qeDripQty.Value);

				// The reference is the contract's last price at the moment GetDraft runs, or 0
				// without a quote. Example: last 101.5 with delta 0.25 passes (101.5, 0.25).
				if (_Draft.Type == OrderType.TBL || _Draft.Type == OrderType.TSTL)
					_Draft.SetTSData(_Draft.Contract == null || _Draft.Contract.CurrentPrice == null ? 0 : _Draft.Contract.CurrentPrice.LastPrice,
						pedDelta.Price);
			}
			else _Draft.ClearExtData();

			return _Draft;
		}

		private bool IsExtDataExists(OrderDraft draft)
		{
			return draft.Type == OrderType.IB || draft.Type == OrderType.TSTL || draft.Type == OrderType.TBL;
		}

		/// <param name="Draft"></param>
		public void Initialize(OrderDraft Draft)
		{
			// The draft is stored first because SetMultiplier and UpdatePriceControls test its
			// class.
			this._Draft = Draft;

			rbBuy.Checked = _Draft.Side == OrderSide.Buy;
			rbSell.Checked = _Draft.Side == OrderSide.Sell;
			int mult = 1;
			// Example: TotalLots 3 fills the list with multiplier 3.
			if( _Draft.AllocationBlock!=null )
			{
				// Keeps the multiplier at 1 or more when the allocation block has zero lots.
				mult = Math.Max(1,_Draft.AllocationBlock.TotalLots);
			}
			// The quantity list is filled before the value is set.
			this.SetMultiplier(mult);
			this.qtyCombo.Value = _Draft.Quantity;

			contractCombo.SelectedValue = _Draft.Contract;

			orderTypeCombo.SelectedValue = _Draft.Type;
			orderFlagsCombo.SelectedValue = _Draft.Flags;

			// A later Initialize with a non-modify draft re-enables these controls.
			orderFlagsCombo.Enabled = rbBuy.Enabled = rbSell.Enabled = contractCombo.Enabled = !(_Draft is ModifyOrderDraft);

			rbBuySell_Click(null, null);

			// Times are loaded before CheckTimesEnability, which overwrites them with the full
			// window if the group switches from disabled to enabled.
			tpStart.UTCValue = _Draft.Start;
			tpEnd.UTCValue = _Draft.End;

			CheckTimesEnability();
			UpdatePriceControls();
			UpdatePrices(_Draft.Contract);

			// This runs after UpdatePrices so the draft's stored prices replace the quoted price
			// just written.
			if (_Draft.Contract != null)
			{
				pedLimit.setParameters(_Draft.Contract, _Draft.Price);
				pedAux.setParameters(_Draft.Contract, _Draft.Price2);
			}
		}

		/// <param name="mult"></param>
		public void SetMultiplier(int mult)
		{
			// Only new drafts, or no draft yet, refill the quantity list.
			if (_Draft == null || _Draft is NewOrderDraft)
				qtyCombo.Fill(mult);
		}

		private void CheckTimesEnability()
		{
			OrderType orderType = orderTypeCombo.SelectedValue;
			// The previous state is kept so that only a transition is detected.
			bool gbTimesEnabled = gbTimes.Enabled;

			gbTimes.Enabled = Array.IndexOf(DisableTimes_OrderTypes, orderType) == -1;
			// The pickers reset to the full window only when the group goes from disabled to
			// enabled, so moving between enabled types keeps the trader's times.
			if (gbTimesEnabled != gbTimes.Enabled && gbTimes.Enabled)
			{
				tpStart.UTCValue = Version.MinimumStart;
				tpEnd.UTCValue = Version.MaximumEnd;
			}
		}

		/// <summary>
		/// Reading this writes the control values into the draft and creates one if none exists.
		/// </summary>
		public bool IsValid { get { return GetDraft().GetInvalidParts() == OrderParts.None; } }

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// With no subscriber, nothing is validated or shown.
			if (Submitting != null)
			{
				// Validation goes through GetDraft, so the draft already holds the panel's values
				// when Submitting fires. The message shows the invalid parts as the OrderParts
				// value's text.
				OrderParts invalidParts = GetDraft().GetInvalidParts();

				if (invalidParts != OrderParts.None)
				{
					MessageBox.Show(string.Format("Check {0}", invalidParts));
					return;
				}

				Submitting();
			}
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// GetDraft first copies the panel into the old draft, creating one if needed. The kept
			// contract is therefore the one currently selected, not one stored earlier.
			OrderDraft oldDraft = GetDraft();
			OrderDraft newDraft = TORLAFENClient.Global.CreateDraft();
			newDraft.Account = oldDraft.Account;
			// Clear keeps only the account and contract. Cleared is raised after the panel is
			// reloaded.
			newDraft.Contract = oldDraft.Contract;
			Initialize(newDraft);

			if (Cleared != null)
				Cleared();
		}

		private void UpdatePriceControls()
		{
			// Unlike UpdatePrices, this reads the type from the combo, so it also works before any
			// draft exists.
			int count = 0;
			OrderType orderType = orderTypeCombo.SelectedValue;

			count = OrderDraft.GetPriceCount(orderType);

			lblPrice.Visible = pedLimit.Visible = count > 0;
			lPriceFormat.Visible = lPriceFormatLabel.Visible = count > 0;
			Contract contract = contractCombo.SelectedValue;
			// With no contract, the tick size is 1 and the format and multiplier are 0.
			double tickSize = contract != null ? contract.TickSize : 1;
			int fmt = contract != null ? contract.PriceFormat : 0;
			int dec = contract != null ? contract.PriceMultiplier : 0;

			if (contract != null)
			{
				// Compound contracts allow negative prices. Other contracts have a floor of one
				// tick.
				if (contract.IsCompound)//Compound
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
			}

			// The format mask is set only when a first price is visible.
			if (count > 0) lPriceFormat.Text = Strings.GetPriceMask(fmt, tickSize);
			lblPrice2.Visible = pedAux.Visible = count > 1;
		
			if (count > 0) pedLimit.setParameters(fmt, dec, tickSize, pedLimit.Price);
			if( count > 1 )
			{
				pedAux.setParameters(fmt, dec, tickSize, pedAux.Price);
				// An empty second price is seeded from the first. Example: limit 101.5 with aux 0
				// gives aux 101.5.
				if( pedAux.Price==0 ) pedAux.Price = pedLimit.Price;
			}
			// Shows "Stop:" for two-price types and STOP, otherwise "Limit:".
			lblPrice.Text = OrderDraft.GetPriceCount(orderType) > 1 || orderType == OrderType.STOP ? "Stop:" : "Limit:";

			// The drip quantity appears only for IB on a draft that is not a modify draft.
			lDripQty.Visible = qeDripQty.Visible = !(_Draft is ModifyOrderDraft) && orderType == OrderType.IB;
			// Volume sits one 21-pixel row below the drip quantity but is always hidden.
			lbVolume.Location = new Point(lDripQty.Location.X, lDripQty.Location.Y + 21);
			qeVolume.Location = new Point(qeDripQty.Location.X, qeDripQty.Location.Y + 21);
			lbVolume.Visible = qeVolume.Visible = false;

			// The delta is formatted for every type, even while hidden, so switching to TSTL or
			// TBL shows it already in the contract's format.
			pedDelta.setParameters(fmt, dec, tickSize, pedDelta.Price);
			// TBL puts the delta in the second-price slot. Other types put it one row lower.
			if (orderType == OrderType.TBL)
			{
				lbDelta.Location = new Point(lblPrice2.Location.X, lblPrice2.Location.Y);
				pedDelta.Location = new Point(pedAux.Location.X, pedAux.Location.Y);
				// This overrides the label chosen above, so TBL always labels its first price
				// Stop: whatever its price count.
				lblPrice.Text = "Stop:";
			}
			else
			{
				lbDelta.Location = new Point(lblPrice2.Location.X, lblPrice2.Location.Y + 21);
				pedDelta.Location = new Point(pedAux.Location.X, pedAux.Location.Y + 21);
			}
			// This is the delta that GetDraft passes to SetTSData.
			lbDelta.Visible = pedDelta.Visible = orderType == OrderType.TSTL || orderType == OrderType.TBL;
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Layout runs first, then default prices, then times. UpdatePrices takes its price
			// count from the draft's type, so it fills nothing until a draft exists.
			UpdatePriceControls();
			UpdatePrices(contractCombo.SelectedValue);
			CheckTimesEnability();
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			UpdatePriceControls();
			UpdatePrices(contractCombo.SelectedValue);
			// UpdatePriceControls runs before UpdatePrices, so the price boxes get the new
			// contract's format and floor before a quoted price is written into them.
			ContractSelection.Set(contractCombo.SelectedValue);
			llAddToQuotes.Visible = contractCombo.SelectedValue != null;
			SetDefQty(contractCombo.SelectedValue);
		}

		private void SetDefQty(Contract contract)
		{
			// A default is applied only to a zero quantity, so a quantity the trader entered
			// survives a contract change.
			if (qtyCombo.Value == 0)
			{
				qtyCombo.Value = Global.GlobalConfig.PrefContracts.GetDefaultQty(contract, 0);
			}
		}

		private void tpStart_OnValueChanged()
		{
			// Keeps the cancel time from preceding the release time.
			tpEnd.MinimumTime = tpStart.Value;
		}
		
		/// <summary>
		/// Adds the selected contract. The link is visible only while one is selected.
		/// </summary>
		private void llAddToQuotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			QuoteListPanels.AddQuote(null, contractCombo.SelectedValue);
		}

		private void orderFlagsCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The cancel date is shown only for GTT.
			tpEnd.ShowDate = orderFlagsCombo.SelectedValue == OrderFlags.GTT;
		}

		#region Component Designer generated code

		/// <summary>
		/// The login handler is detached here so the client's event keeps no reference to a
		/// disposed ticket.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!DesignMode)
					TORLAFENClient.Global.OnLoginComplete -= LoginComplete;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The start picker defaults to its earliest time and the end picker to
		/// its latest. contractCombo's SelectedIndexChanged is wired to
		/// contractCombo_SelectedValueChanged, and tpStart's OnValueChanged to
		/// tpStart_OnValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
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
			this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
			this.lbContract = new System.Windows.Forms.Label();
			this.contractCombo = new TORLAFEN.API.UI.Controls.ContractSelectorCombo();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.qtyCombo = new TORLAFEN.API.UI.Controls.QuantityEditor(this.components);
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.qeVolume = new TORLAFEN.API.UI.Controls.QuantityEditor(this.components);
			this.lPriceFormat = new System.Windows.Forms.Label();
			this.pedLimit = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.lblPrice = new System.Windows.Forms.Label();
			this.orderFlagsCombo = new TORLAFEN.API.UI.Controls.OrderFlagsCombo();
			this.label1 = new System.Windows.Forms.Label();
			this.orderTypeCombo = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
			this.label4 = new System.Windows.Forms.Label();
			this.lPriceFormatLabel = new System.Windows.Forms.Label();
			this.lDripQty = new System.Windows.Forms.Label();
			this.qeDripQty = new TORLAFEN.API.UI.Controls.QuantityEditor(this.components);
			this.pedDelta = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.pedAux = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.lblPrice2 = new System.Windows.Forms.Label();
			this.lbVolume = new System.Windows.Forms.Label();
			this.lbDelta = new System.Windows.Forms.Label();
			this.gbTimes = new System.Windows.Forms.GroupBox();
			this.tpEnd = new TORLAFEN.API.UI.Controls.TimePicker();
			this.tpStart = new TORLAFEN.API.UI.Controls.TimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.llAddToQuotes = new System.Windows.Forms.LinkLabel();
			this.contextMenuStrip1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.pnlSide.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.flowLayoutPanel4.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.gbTimes.SuspendLayout();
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
			this.contextMenuStrip1.Size = new System.Drawing.Size(180, 98);
			// 
			// miLR
			// 
			this.miLR.Checked = true;
			this.miLR.CheckState = System.Windows.Forms.CheckState.Checked;
			this.miLR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.miLR.Name = "miLR";
			this.miLR.Size = new System.Drawing.Size(179, 22);
			this.miLR.Text = "Left-To-Right";
			// 
			// miTD
			// 
			this.miTD.Name = "miTD";
			this.miTD.Size = new System.Drawing.Size(179, 22);
			this.miTD.Text = "Top-Down";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(176, 6);
			// 
			// miItemLR
			// 
			this.miItemLR.Name = "miItemLR";
			this.miItemLR.Size = new System.Drawing.Size(179, 22);
			this.miItemLR.Text = "Items Left-To-Right";
			// 
			// miItemTD
			// 
			this.miItemTD.Checked = true;
			this.miItemTD.CheckState = System.Windows.Forms.CheckState.Checked;
			this.miItemTD.Name = "miItemTD";
			this.miItemTD.Size = new System.Drawing.Size(179, 22);
			this.miItemTD.Text = "Items Top-Down";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pnlSide);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(5, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(72, 74);
			this.groupBox1.TabIndex = 22;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Side";
			// 
			// pnlSide
			// 
			this.pnlSide.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.pnlSide.BackColor = System.Drawing.SystemColors.Control;
			this.pnlSide.Controls.Add(this.rbBuy);
			this.pnlSide.Controls.Add(this.rbSell);
			this.pnlSide.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlSide.Location = new System.Drawing.Point(3, 14);
			this.pnlSide.Name = "pnlSide";
			this.pnlSide.Size = new System.Drawing.Size(66, 58);
			this.pnlSide.TabIndex = 15;
			// 
			// rbBuy
			// 
			this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
			this.rbBuy.Checked = true;
			this.rbBuy.Dock = System.Windows.Forms.DockStyle.Top;
			this.rbBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbBuy.Location = new System.Drawing.Point(0, 0);
			this.rbBuy.Margin = new System.Windows.Forms.Padding(0);
			this.rbBuy.Name = "rbBuy";
			this.rbBuy.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.rbBuy.Size = new System.Drawing.Size(60, 27);
			this.rbBuy.TabIndex = 1;
			this.rbBuy.TabStop = true;
			this.rbBuy.Text = "Buy";
			this.rbBuy.UseVisualStyleBackColor = false;
			this.rbBuy.Click += new System.EventHandler(this.rbBuySell_Click);
			// 
			// rbSell
			// 
			this.rbSell.BackColor = System.Drawing.SystemColors.Control;
			this.rbSell.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.rbSell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbSell.Location = new System.Drawing.Point(0, 27);
			this.rbSell.Margin = new System.Windows.Forms.Padding(0);
			this.rbSell.Name = "rbSell";
			this.rbSell.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.rbSell.Size = new System.Drawing.Size(60, 27);
			this.rbSell.TabIndex = 2;
			this.rbSell.Text = "Sell";
			this.rbSell.UseVisualStyleBackColor = false;
			this.rbSell.Click += new System.EventHandler(this.rbBuySell_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.flowLayoutPanel4);
			this.groupBox2.Controls.Add(this.flowLayoutPanel3);
			this.groupBox2.Location = new System.Drawing.Point(75, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 8, 3, 8);
			this.groupBox2.Size = new System.Drawing.Size(240, 74);
			this.groupBox2.TabIndex = 23;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Market Selection";
			// 
			// flowLayoutPanel4
			// 
			this.flowLayoutPanel4.AutoSize = true;
			this.flowLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel4.Controls.Add(this.lbContract);
			this.flowLayoutPanel4.Controls.Add(this.contractCombo);
			this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel4.Location = new System.Drawing.Point(60, 19);
			this.flowLayoutPanel4.Name = "flowLayoutPanel4";
			this.flowLayoutPanel4.Size = new System.Drawing.Size(177, 47);
			this.flowLayoutPanel4.TabIndex = 18;
			// 
			// lbContract
			// 
			this.lbContract.AutoSize = true;
			this.lbContract.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbContract.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbContract.Location = new System.Drawing.Point(3, 0);
			this.lbContract.Name = "lbContract";
			this.lbContract.Size = new System.Drawing.Size(171, 13);
			this.lbContract.TabIndex = 0;
			this.lbContract.Text = "Symbol";
			this.lbContract.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// contractCombo
			// 
			this.contractCombo.DropDownHeight = 150;
			this.contractCombo.DropDownWidth = 150;
			this.contractCombo.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.contractCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.contractCombo.Location = new System.Drawing.Point(3, 16);
			this.contractCombo.MaximumSize = new System.Drawing.Size(10000, 21);
			this.contractCombo.MinimumSize = new System.Drawing.Size(0, 21);
			this.contractCombo.Name = "contractCombo";
			this.contractCombo.SelectedValue = null;
			this.contractCombo.Size = new System.Drawing.Size(171, 21);
			this.contractCombo.TabIndex = 1;
			this.contractCombo.SelectedIndexChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
			// 
			// flowLayoutPanel3
			// 
			this.flowLayoutPanel3.AutoSize = true;
			this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel3.Controls.Add(this.label2);
			this.flowLayoutPanel3.Controls.Add(this.qtyCombo);
			this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 19);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			this.flowLayoutPanel3.Size = new System.Drawing.Size(57, 47);
			this.flowLayoutPanel3.TabIndex = 17;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.Location = new System.Drawing.Point(3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Quantity";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// qtyCombo
			// 
			this.qtyCombo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.qtyCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.qtyCombo.FormattingEnabled = true;
			this.qtyCombo.Items.AddRange(new object[] {
            "1",
            "2",
            "5",
            "10",
            "15",
            "20",
            "50",
            "100"});
			this.qtyCombo.Location = new System.Drawing.Point(3, 16);
			this.qtyCombo.MaxLength = 3;
			this.qtyCombo.MaxValue = 100;
			this.qtyCombo.Name = "qtyCombo";
			this.qtyCombo.Size = new System.Drawing.Size(51, 21);
			this.qtyCombo.TabIndex = 1;
			this.qtyCombo.Text = "0";
			this.qtyCombo.Value = 0;
			// 
			// groupBox3
			// 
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
			this.groupBox3.Controls.Add(this.qeDripQty);
			this.groupBox3.Controls.Add(this.pedDelta);
			this.groupBox3.Controls.Add(this.pedAux);
			this.groupBox3.Controls.Add(this.lblPrice2);
			this.groupBox3.Controls.Add(this.lbVolume);
			this.groupBox3.Controls.Add(this.lbDelta);
			this.groupBox3.Location = new System.Drawing.Point(5, 74);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(310, 88);
			this.groupBox3.TabIndex = 24;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Order Specs";
			// 
			// qeVolume
			// 
			this.qeVolume.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.qeVolume.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.qeVolume.FormattingEnabled = true;
			this.qeVolume.Items.AddRange(new object[] {
            "1",
            "2",
            "5",
            "10",
            "15",
            "20",
            "50",
            "100"});
			this.qeVolume.Location = new System.Drawing.Point(204, 65);
			this.qeVolume.MaxLength = 3;
			this.qeVolume.MaxValue = 100;
			this.qeVolume.Name = "qeVolume";
			this.qeVolume.Size = new System.Drawing.Size(96, 21);
			this.qeVolume.TabIndex = 14;
			this.qeVolume.Text = "0";
			this.qeVolume.Value = 0;
			// 
			// lPriceFormat
			// 
			this.lPriceFormat.AutoSize = true;
			this.lPriceFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lPriceFormat.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lPriceFormat.Location = new System.Drawing.Point(51, 67);
			this.lPriceFormat.Name = "lPriceFormat";
			this.lPriceFormat.Size = new System.Drawing.Size(0, 13);
			this.lPriceFormat.TabIndex = 10;
			this.lPriceFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pedLimit
			// 
			this.pedLimit.BackColor = System.Drawing.SystemColors.Window;
			this.pedLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pedLimit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedLimit.Location = new System.Drawing.Point(41, 44);
			this.pedLimit.MaxValue = 1000000;
			this.pedLimit.MinValue = -1000000;
			this.pedLimit.Name = "pedLimit";
			this.pedLimit.Price = 0;
			this.pedLimit.Size = new System.Drawing.Size(106, 20);
			this.pedLimit.TabIndex = 8;
			this.pedLimit.Text = "0.0000";
			this.pedLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblPrice
			// 
			this.lblPrice.AutoSize = true;
			this.lblPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPrice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPrice.Location = new System.Drawing.Point(6, 46);
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Size = new System.Drawing.Size(34, 13);
			this.lblPrice.TabIndex = 5;
			this.lblPrice.Text = "Price:";
			this.lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// orderFlagsCombo
			// 
			this.orderFlagsCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.orderFlagsCombo.DropDownHeight = 150;
			this.orderFlagsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.orderFlagsCombo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.orderFlagsCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.orderFlagsCombo.FormattingEnabled = true;
			this.orderFlagsCombo.IntegralHeight = false;
			this.orderFlagsCombo.Location = new System.Drawing.Point(225, 16);
			this.orderFlagsCombo.Name = "orderFlagsCombo";
			this.orderFlagsCombo.SelectedValue = ((TORLAFEN.Data.OrderFlags)(0));
			this.orderFlagsCombo.Size = new System.Drawing.Size(75, 21);
			this.orderFlagsCombo.TabIndex = 4;
			this.orderFlagsCombo.SelectedIndexChanged += new System.EventHandler(this.orderFlagsCombo_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Location = new System.Drawing.Point(192, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Flag:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// orderTypeCombo
			// 
			this.orderTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.orderTypeCombo.DropDownHeight = 150;
			this.orderTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.orderTypeCombo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.orderTypeCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.orderTypeCombo.FormattingEnabled = true;
			this.orderTypeCombo.IntegralHeight = false;
			this.orderTypeCombo.Location = new System.Drawing.Point(41, 16);
			this.orderTypeCombo.Name = "orderTypeCombo";
			this.orderTypeCombo.SelectedValue = ((TORLAFEN.Data.OrderType)(0));
			this.orderTypeCombo.Size = new System.Drawing.Size(130, 21);
			this.orderTypeCombo.TabIndex = 2;
			this.orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(4, 19);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(34, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "Type:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lPriceFormatLabel
			// 
			this.lPriceFormatLabel.AutoSize = true;
			this.lPriceFormatLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lPriceFormatLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lPriceFormatLabel.Location = new System.Drawing.Point(6, 67);
			this.lPriceFormatLabel.Name = "lPriceFormatLabel";
			this.lPriceFormatLabel.Size = new System.Drawing.Size(42, 13);
			this.lPriceFormatLabel.TabIndex = 9;
			this.lPriceFormatLabel.Text = "Format:";
			this.lPriceFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lDripQty
			// 
			this.lDripQty.AutoSize = true;
			this.lDripQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lDripQty.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lDripQty.Location = new System.Drawing.Point(157, 48);
			this.lDripQty.Name = "lDripQty";
			this.lDripQty.Size = new System.Drawing.Size(45, 13);
			this.lDripQty.TabIndex = 11;
			this.lDripQty.Text = "Volume:";
			this.lDripQty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// qeDripQty
			// 
			this.qeDripQty.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.qeDripQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.qeDripQty.FormattingEnabled = true;
			this.qeDripQty.Items.AddRange(new object[] {
            "1",
            "2",
            "5",
            "10",
            "15",
            "20",
            "50",
            "100"});
			this.qeDripQty.Location = new System.Drawing.Point(204, 44);
			this.qeDripQty.MaxLength = 3;
			this.qeDripQty.MaxValue = 100;
			this.qeDripQty.Name = "qeDripQty";
			this.qeDripQty.Size = new System.Drawing.Size(96, 21);
			this.qeDripQty.TabIndex = 12;
			this.qeDripQty.Text = "0";
			this.qeDripQty.Value = 0;
			// 
			// pedDelta
			// 
			this.pedDelta.BackColor = System.Drawing.SystemColors.Window;
			this.pedDelta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pedDelta.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedDelta.Location = new System.Drawing.Point(204, 65);
			this.pedDelta.MaxValue = 1000000;
			this.pedDelta.MinValue = 0;
			this.pedDelta.Name = "pedDelta";
			this.pedDelta.Price = 0;
			this.pedDelta.Size = new System.Drawing.Size(96, 20);
			this.pedDelta.TabIndex = 16;
			this.pedDelta.Text = "0.0000";
			this.pedDelta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// pedAux
			// 
			this.pedAux.BackColor = System.Drawing.SystemColors.Window;
			this.pedAux.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pedAux.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedAux.Location = new System.Drawing.Point(204, 44);
			this.pedAux.MaxValue = 1000000;
			this.pedAux.MinValue = -1000000;
			this.pedAux.Name = "pedAux";
			this.pedAux.Price = 0;
			this.pedAux.Size = new System.Drawing.Size(96, 20);
			this.pedAux.TabIndex = 7;
			this.pedAux.Text = "0.0000";
			this.pedAux.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblPrice2
			// 
			this.lblPrice2.AutoSize = true;
			this.lblPrice2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPrice2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPrice2.Location = new System.Drawing.Point(167, 48);
			this.lblPrice2.Name = "lblPrice2";
			this.lblPrice2.Size = new System.Drawing.Size(31, 13);
			this.lblPrice2.TabIndex = 6;
			this.lblPrice2.Text = "Limit:";
			this.lblPrice2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbVolume
			// 
			this.lbVolume.AutoSize = true;
			this.lbVolume.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbVolume.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbVolume.Location = new System.Drawing.Point(157, 69);
			this.lbVolume.Name = "lbVolume";
			this.lbVolume.Size = new System.Drawing.Size(45, 13);
			this.lbVolume.TabIndex = 13;
			this.lbVolume.Text = "Volume:";
			this.lbVolume.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbDelta
			// 
			this.lbDelta.AutoSize = true;
			this.lbDelta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbDelta.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbDelta.Location = new System.Drawing.Point(167, 69);
			this.lbDelta.Name = "lbDelta";
			this.lbDelta.Size = new System.Drawing.Size(35, 13);
			this.lbDelta.TabIndex = 15;
			this.lbDelta.Text = "Delta:";
			this.lbDelta.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gbTimes
			// 
			this.gbTimes.Controls.Add(this.tpEnd);
			this.gbTimes.Controls.Add(this.tpStart);
			this.gbTimes.Controls.Add(this.label5);
			this.gbTimes.Controls.Add(this.label3);
			this.gbTimes.Cursor = System.Windows.Forms.Cursors.Default;
			this.gbTimes.Location = new System.Drawing.Point(323, 74);
			this.gbTimes.Name = "gbTimes";
			this.gbTimes.Size = new System.Drawing.Size(195, 88);
			this.gbTimes.TabIndex = 25;
			this.gbTimes.TabStop = false;
			this.gbTimes.Text = "Execution Time";
			// 
			// tpEnd
			// 
			this.tpEnd.CancelMode = true;
			this.tpEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tpEnd.Location = new System.Drawing.Point(6, 65);
			this.tpEnd.MinimumSize = new System.Drawing.Size(135, 20);
			this.tpEnd.MinimumTime = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpEnd.Name = "tpEnd";
			this.tpEnd.RelatedValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.ShowDate = false;
			this.tpEnd.Size = new System.Drawing.Size(184, 20);
			this.tpEnd.TabIndex = 8;
			this.tpEnd.UTCMinimumTime = new System.DateTime(1752, 12, 31, 22, 0, 0, 0);
			this.tpEnd.UTCValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			// 
			// tpStart
			// 
			this.tpStart.CancelMode = false;
			this.tpStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tpStart.Location = new System.Drawing.Point(6, 28);
			this.tpStart.MinimumSize = new System.Drawing.Size(135, 20);
			this.tpStart.MinimumTime = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.Name = "tpStart";
			this.tpStart.RelatedValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.ShowDate = false;
			this.tpStart.Size = new System.Drawing.Size(184, 20);
			this.tpStart.TabIndex = 7;
			this.tpStart.UTCMinimumTime = new System.DateTime(1752, 12, 31, 22, 0, 0, 0);
			this.tpStart.UTCValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.OnValueChanged += new TORLAFEN.API.UI.Controls.TimePicker.OnValueChangedEvent(this.tpStart_OnValueChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label5.Location = new System.Drawing.Point(3, 51);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(43, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Cancel:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label3.Location = new System.Drawing.Point(3, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(49, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Release:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// llAddToQuotes
			// 
			this.llAddToQuotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.llAddToQuotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.llAddToQuotes.Location = new System.Drawing.Point(222, 18);
			this.llAddToQuotes.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.llAddToQuotes.Name = "llAddToQuotes";
			this.llAddToQuotes.Size = new System.Drawing.Size(87, 13);
			this.llAddToQuotes.TabIndex = 5;
			this.llAddToQuotes.TabStop = true;
			this.llAddToQuotes.Text = "Add to Quotes";
			this.llAddToQuotes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.llAddToQuotes.Visible = false;
			this.llAddToQuotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes_LinkClicked);
			// 
			// SimpleTicket
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.llAddToQuotes);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.gbTimes);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "SimpleTicket";
			this.Size = new System.Drawing.Size(523, 169);
			this.contextMenuStrip1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.pnlSide.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.flowLayoutPanel4.ResumeLayout(false);
			this.flowLayoutPanel4.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.gbTimes.ResumeLayout(false);
			this.gbTimes.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
