/*
 * Implements a WinForms order ticket for futures. It collects side, contract, quantity, order
 * type, flags and up to two prices, and turns them into new-order or modify-order drafts. The base
 * class switches modes: SetNewOrderMode clears and unlocks the inputs, SetModifyOrderMode fills
 * them from an existing order and locks side, contract and flags, and SetNewOrderTemplate fills
 * them from a draft while leaving side and contract editable. Changes to side, contract or order
 * type go through UpdatePriceControls and UpdatePriceControlsVisibility, which refresh the price
 * boxes and the price-format mask.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.API.OSM.Info;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
	/// <summary>
	/// Represents a control for creating and modifying orders for Futures contracts in the OSM API library.
	/// </summary>
	public class OsmTicket : OsmTicketBase
	{
		#region Constructors

		/// <summary>
		/// Constructs a new instance of the OsmTicket control.
		/// </summary>
		public OsmTicket()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Overridden methods

		protected override void OnLoad(EventArgs e)
		{
			// The base load runs first. Then the futures policy narrows the order types and the
			// contract kinds the lookup offers.
			base.OnLoad(e);

			var apolicy = AssetClassConditions.GetPolicy(this.AssetType);
			this.orderTypeCombo.UpdateAssetClass(apolicy);
			this.contractCombo.ContractKindFilter = apolicy.ContractKinds;
		}

		public override AssetPolicyType AssetType => AssetPolicyType.Futures;

		/// <summary>
		/// XOR is true only when exactly one button is checked. After SetNewOrderMode clears both,
		/// this is false until the trader picks a side.
		/// </summary>
		public override bool IsSideSpecified => this.rbBuy.Checked ^ this.rbSell.Checked;

		/// <summary>
		/// A quantity of zero, which SetNewOrderMode sets, counts as not specified.
		/// </summary>
		public override bool IsQuantitySpecified => this.qtyCombo.Value > 0;

		public override bool IsContractSpecified => this.contractCombo.SelectedValue != null;

		public override void VerifyControlsSettings()
		{
			this.qtyCombo.CheckItems();
		}

		public override NewOrderDraft CreateNewOrderDraft(Hub hub)
		{
			var result = TORLAFENClient.Global.CreateDraft();
			result.Contract = this.contractCombo.SelectedValue;
			hub.SetAccount(result);
			// If Buy is not checked, the side becomes Sell, even when neither button is checked.
			// IsSideSpecified is the property that tells these cases apart.
			result.Side = rbBuy.Checked ? Data.OrderSide.Buy : Data.OrderSide.Sell;
			result.Quantity = qtyCombo.Value;
			result.Flags = this.orderFlagsCombo.SelectedValue;
			result.Type = this.orderTypeCombo.SelectedValue;

			// Both price boxes are read every time. SetFrom receives the order type together with
			// the two values.
			OrderPrices prices = new OrderPrices();
			prices.SetFrom(result.Type, priceEditBox.Price, price2EditBox.Price);
			prices.PutTo(result);

			return result;
		}

		public override ModifyOrderDraft CreateModifyOrderDraft(Hub hub)
		{
			// Only valid after SetModifyOrderMode has assigned ModifyingOrder.
			if (this.ModifyingOrder == null) throw new InvalidOperationException("Modifying order not assigned.");
			// Side and contract are not set here. This matches their controls, which are disabled
			// in modify mode.
			var result = TORLAFENClient.Global.CreateDraft(this.ModifyingOrder);
			result.Quantity = this.qtyCombo.Value;
			result.Flags = this.orderFlagsCombo.SelectedValue;
			result.Type = this.orderTypeCombo.SelectedValue;

			OrderPrices prices = new OrderPrices();
			prices.SetFrom(result.Type, priceEditBox.Price, price2EditBox.Price);
			prices.PutTo(result);

			return result;
		}

		public override void SetNewOrderMode()
		{
			base.SetNewOrderMode();
			this.rbBuy.Checked = this.rbSell.Checked = false;
			this.rbBuy.Enabled = this.rbSell.Enabled = true;
			this.qtyCombo.Value = 0;
			this.contractCombo.SelectedValue = null;
			this.contractCombo.Enabled = true;
			this.UpdatePriceControlsVisibility((Data.OrderType)(-1));
			this.orderTypeCombo.Enabled = this.orderFlagsCombo.Enabled = true;
			// Every order type and flag is excluded here. SetOsmAlgo later replaces these lists
			// with only the values the algo does not allow.
			this.orderTypeCombo.ExcludeItems = TORLAFEN.Enum<Data.OrderType>.GetValues();
			this.orderFlagsCombo.ExcludeItems = TORLAFEN.Enum<Data.OrderFlags>.GetValues();
		}

		public override void SetModifyOrderMode(Order modifyingOrder)
		{
			base.SetModifyOrderMode(modifyingOrder);
			// Each button is set from the order's side, so the CheckedChanged handlers recolour
			// the buttons and refresh the price controls.
			this.rbBuy.Checked = modifyingOrder.Side == Data.OrderSide.Buy;
			this.rbSell.Checked = modifyingOrder.Side == Data.OrderSide.Sell;
			this.rbBuy.Enabled = this.rbSell.Enabled = false;
			this.qtyCombo.Value = modifyingOrder.Quantity;
			this.contractCombo.SelectedValue = modifyingOrder.Contract;
			this.contractCombo.Enabled = false;
			this.orderFlagsCombo.Enabled = false;
			// The order type is set before the price boxes are loaded. If the selection changes,
			// the type's handler updates which price boxes are visible.
			this.orderTypeCombo.SelectedValue = modifyingOrder.Type;
			this.orderFlagsCombo.SelectedValue = modifyingOrder.Flags;
			this.priceEditBox.setParameters(modifyingOrder.Contract, modifyingOrder.Price);
			this.price2EditBox.setParameters(modifyingOrder.Contract, modifyingOrder.Price2);

		}

		public override void SetContract(Contract contract)
		{
			this.contractCombo.SelectedValue = contract;
		}

		public override void SetOsmAlgo(IAlgo algo)
		{
			// init order types combo
			List<Data.OrderType> orderTypes = new List<Data.OrderType>(TORLAFEN.Enum<Data.OrderType>.GetValues());
			// A null algo, or an algo whose OrderTypes is null, leaves every order type allowed.
			if (algo != null && algo.OrderTypes != null)
			{
				orderTypes.Clear();
				orderTypes.AddRange(algo.OrderTypes);
			}

			// The exclusion list is all values minus the allowed ones. For example, an algo
			// allowing only Market and Limit excludes every other type.
			this.orderTypeCombo.ExcludeItems = TORLAFEN.UI.Tools.Minus(TORLAFEN.Enum<Data.OrderType>.GetValues(), orderTypes);
			// The count check avoids setting SelectedIndex 0 on an empty combo, which a WinForms
			// ComboBox rejects with an exception.
			if (this.orderTypeCombo.Items.Count > 0) this.orderTypeCombo.SelectedIndex = 0;

			// init order flags combo
			List<Data.OrderFlags> orderFlags = new List<Data.OrderFlags>(TORLAFEN.Enum<Data.OrderFlags>.GetValues());
			// Flags follow the same rule as order types: null means all flags are allowed.
			if (algo != null && algo.OrderFlags != null)
			{
				orderFlags.Clear();
				orderFlags.AddRange(algo.OrderFlags);
			}

			this.orderFlagsCombo.ExcludeItems = TORLAFEN.UI.Tools.Minus(TORLAFEN.Enum<Data.OrderFlags>.GetValues(), orderFlags);
			if (this.orderFlagsCombo.Items.Count > 0) this.orderFlagsCombo.SelectedIndex = 0;
		}

		public override void SetNewOrderTemplate(NewOrderDraft draft, OsmOrderTemplate.Parameters pars)
		{
			// Sides are copied from the template draft. Unlike modify mode, nothing here is
			// disabled except what earlier calls left disabled.
			this.rbBuy.Checked = draft.Side == Data.OrderSide.Buy;
			this.rbSell.Checked = draft.Side == Data.OrderSide.Sell;
			// Both sides stay enabled so the trader can choose either side for the new order.
			this.rbBuy.Enabled = this.rbSell.Enabled = true;
			this.qtyCombo.Value = draft.Quantity;
			this.contractCombo.SelectedValue = draft.Contract;
			this.contractCombo.Enabled = true;
			this.orderTypeCombo.SelectedValue = draft.Type;
			this.orderFlagsCombo.SelectedValue = draft.Flags;
			this.priceEditBox.setParameters(draft.Contract, draft.Price);
			this.price2EditBox.setParameters(draft.Contract, draft.Price2);
		}

		#endregion

		private void rbBuy_CheckedChanged(object sender, EventArgs e)
		{
			// The checked button is highlighted in the long colour. The price controls are
			// refreshed because they receive the side flags.
			rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
			UpdatePriceControls(this.contractCombo.SelectedValue);
		}

		private void rbSell_CheckedChanged(object sender, EventArgs e)
		{
			// Same as the Buy handler, using the short colour.
			rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
			UpdatePriceControls(this.contractCombo.SelectedValue);
		}

		private void UpdatePriceControls(Contract contract)
		{
			// Passes both side flags and both price boxes to the base overload, then rebuilds the
			// format mask for the current type and contract.
			UpdatePriceControls(contract, this.rbBuy.Checked, this.rbSell.Checked, this.priceEditBox, this.price2EditBox);
			this.UpdatePriceFormatControls(this.orderTypeCombo.SelectedValue, contract);
		}

		private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			this.UpdatePriceControls(this.contractCombo.SelectedValue);
		}

		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Visibility is updated before the price values and before listeners hear of the new
			// type, so they see the updated boxes.
			this.UpdatePriceControlsVisibility(this.orderTypeCombo.SelectedValue);
			this.UpdatePriceControls(this.contractCombo.SelectedValue);
			RaiseOrderTypeChanged(this.orderTypeCombo.SelectedValue);
			SetTabOrderBehavior();
		}

		private void SetTabOrderBehavior()
		{
			// For Market orders the flags combo is left out of the Tab order.
			orderFlagsCombo.TabStop = this.orderTypeCombo.SelectedValue != Data.OrderType.Market;
		}

		private void orderFlagsCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			RaiseOrderFlagsChanged(this.orderFlagsCombo.SelectedValue);
		}

		private void UpdatePriceControlsVisibility(TORLAFEN.Data.OrderType orderType)
		{
			UpdatePriceControlsVisibility(orderType, this.priceEditBox, this.priceLabel, this.price2EditBox, this.price2Label);
			UpdatePriceFormatControls(orderType, this.contractCombo.SelectedValue);
		}

		private void UpdatePriceFormatControls(TORLAFEN.Data.OrderType orderType, Contract contract)
		{
			// update visibility
			var n = OrderDraft.GetPriceCount(orderType);
			// The format labels are shown only when the order type uses at least one price.
			this.priceFormatLabel.Visible = this.priceFormatMaskLabel.Visible = n > 0;
			// update format
			var ts = contract?.TickSize ?? 1;
			var pf = contract?.PriceFormat ?? 0;
			this.priceFormatMaskLabel.Text = TORLAFEN.API.Strings.GetPriceMask(pf, ts);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it can stay null. The null check
			// covers that case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OsmTicket));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbSell = new System.Windows.Forms.RadioButton();
			this.rbBuy = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.qtyCombo = new TORLAFEN.API.UI.Controls.QuantityEditor();
			this.label2 = new System.Windows.Forms.Label();
			this.contractCombo = new TORLAFEN.API.UI.Controls.ContractLookup();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.priceFormatMaskLabel = new System.Windows.Forms.Label();
			this.priceFormatLabel = new System.Windows.Forms.Label();
			this.price2Label = new System.Windows.Forms.Label();
			this.priceLabel = new System.Windows.Forms.Label();
			this.price2EditBox = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.priceEditBox = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.orderFlagsCombo = new TORLAFEN.API.UI.Controls.OrderFlagsCombo();
			this.orderTypeCombo = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.rbSell);
			this.groupBox1.Controls.Add(this.rbBuy);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// rbSell
			// 
			this.rbSell.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.rbSell, "rbSell");
			this.rbSell.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbSell.Name = "rbSell";
			this.rbSell.UseVisualStyleBackColor = false;
			this.rbSell.CheckedChanged += new System.EventHandler(this.rbSell_CheckedChanged);
			// 
			// rbBuy
			// 
			this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.rbBuy, "rbBuy");
			this.rbBuy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbBuy.Name = "rbBuy";
			this.rbBuy.UseVisualStyleBackColor = false;
			this.rbBuy.CheckedChanged += new System.EventHandler(this.rbBuy_CheckedChanged);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.qtyCombo);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.contractCombo);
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
			// contractCombo
			// 
			this.contractCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.contractCombo, "contractCombo");
			this.contractCombo.Name = "contractCombo";
			this.contractCombo.SimpleTabStopOrder = true;
			this.contractCombo.SelectedValueChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.priceFormatMaskLabel);
			this.groupBox3.Controls.Add(this.priceFormatLabel);
			this.groupBox3.Controls.Add(this.price2Label);
			this.groupBox3.Controls.Add(this.priceLabel);
			this.groupBox3.Controls.Add(this.price2EditBox);
			this.groupBox3.Controls.Add(this.priceEditBox);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.orderFlagsCombo);
			this.groupBox3.Controls.Add(this.orderTypeCombo);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// priceFormatMaskLabel
			// 
			resources.ApplyResources(this.priceFormatMaskLabel, "priceFormatMaskLabel");
			this.priceFormatMaskLabel.Name = "priceFormatMaskLabel";
			// 
			// priceFormatLabel
			// 
			resources.ApplyResources(this.priceFormatLabel, "priceFormatLabel");
			this.priceFormatLabel.Name = "priceFormatLabel";
			// 
			// price2Label
			// 
			resources.ApplyResources(this.price2Label, "price2Label");
			this.price2Label.Name = "price2Label";
			// 
			// priceLabel
			// 
			resources.ApplyResources(this.priceLabel, "priceLabel");
			this.priceLabel.Name = "priceLabel";
			// 
			// price2EditBox
			// 
			this.price2EditBox.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.price2EditBox, "price2EditBox");
			this.price2EditBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.price2EditBox.MaxValue = 1000000D;
			this.price2EditBox.MinValue = -1000000D;
			this.price2EditBox.Name = "price2EditBox";
			this.price2EditBox.Price = 0D;
			// 
			// priceEditBox
			// 
			this.priceEditBox.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.priceEditBox, "priceEditBox");
			this.priceEditBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.priceEditBox.MaxValue = 1000000D;
			this.priceEditBox.MinValue = -1000000D;
			this.priceEditBox.Name = "priceEditBox";
			this.priceEditBox.Price = 0D;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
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
			this.orderFlagsCombo.SelectedValue = TORLAFEN.Data.OrderFlags.Normal;
			this.orderFlagsCombo.SelectedIndexChanged += new System.EventHandler(this.orderFlagsCombo_SelectedIndexChanged);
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
			this.orderTypeCombo.SelectedValue = TORLAFEN.Data.OrderType.Market;
			this.orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
			// 
			// OsmTicket
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "OsmTicket";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Owned by the designer pattern. It is disposed in Dispose when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rbSell;
		private System.Windows.Forms.RadioButton rbBuy;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// The designer sets its maximum to 100 and its start value to 0.
		/// </summary>
		private global::TORLAFEN.API.UI.Controls.QuantityEditor qtyCombo;
		private System.Windows.Forms.Label label2;
		private TORLAFEN.API.UI.Controls.ContractLookup contractCombo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private global::TORLAFEN.API.UI.Controls.OrderFlagsCombo orderFlagsCombo;
		private global::TORLAFEN.API.UI.Controls.OrderTypeCombo orderTypeCombo;
		/// <summary>
		/// The designer limits both price boxes to the range −1,000,000 to 1,000,000, starting at
		/// 0.
		/// </summary>
		private global::TORLAFEN.API.UI.Controls.PriceEditBox priceEditBox;
		private global::TORLAFEN.API.UI.Controls.PriceEditBox price2EditBox;
		private Label price2Label;
		private Label priceLabel;
		private Label priceFormatMaskLabel;
		private Label priceFormatLabel;
	}
}
