/*
 * A Windows Forms control that shows one leg of a compound order: a read-only contract box, Buy
 * and Sell radio buttons, and a quantity editor. The leg's own side is kept in LegSide, and
 * OrderSide converts it through OriginalSign. Qty is tied to OriginalQty through Scale and
 * FillMultiplier. User clicks and quantity edits update the stored values, then raise SideChanged
 * or QtyChanged with null EventArgs. Setting the same values through properties updates the screen
 * but raises neither event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Controls
{
	public class CompoundLegControl : UserControl
	{
		private int         m_originalSign;
		private int         m_originalQty;
		public  CompoundLegControl HeadLeg;
		/// <summary>
		/// Starts true to match the designer's enabled controls, so only a real state change
		/// touches the controls.
		/// </summary>
		private bool        m_isEnabled = true;
		public  EventHandler SideChanged;
		public  EventHandler QtyChanged;

		private IContainer components;
		private RadioButton rbBuy;
		private QuantityEditor qtyCombo;
		private RadioButton rbSell;
		public  TextBox tbContract;

		public CompoundLegControl()
		{
			InitializeComponent();
			// No side is preselected, matching m_Side starting at Unknown.
			this.rbBuy.Checked = this.rbSell.Checked = false;
		}

		public int OriginalSign
		{
			get
			{
				return m_originalSign;
			}
			set
			{
				m_originalSign = value;
			}
		}

		private int m_Qty;

		public int Qty
		{
			get
			{
				return m_Qty;
			}
			set
			{
				this.qtyCombo.Value = m_Qty = value;
			}
		}


		public int OriginalQty
		{
			get
			{
				return m_originalQty;
			}
			set
			{
				m_originalQty = value;
			}
		}

		/// <summary>
		/// Whole multiples of OriginalQty. Qty 7 with OriginalQty 2 reads back as 3, and it is 0
		/// whenever OriginalQty is zero or negative.
		/// </summary>
		public int Scale
		{
			get
			{
				if (this.OriginalQty <= 0) return 0;
				return this.Qty/this.OriginalQty;
			}
			set
			{
				// Scale 3 with OriginalQty 2 sets Qty to 6, which reads back as Scale 3.
				this.Qty = this.OriginalQty*value;
			}
		}

		private Contract m_Contract;

		public Contract Sym
		{
			get
			{
				return m_Contract;
			}
			set
			{
				m_Contract = value;
				// Clearing the text also stops quantity edits from being taken, because the
				// quantity handler returns early on empty contract text.
				if (value == null)
				{
					this.tbContract.Text = string.Empty;
					return;
				}

				this.tbContract.Text = String.Format("{0} - {1}", value.Symbol, value.Name);
			}
		}

		public void FillMultiplier(int minQty)
		{
			// Fills only when both factors are positive. Its cap scales too: MaxOrderQty 100 with
			// OriginalQty 3 allows 300.
			if (this.OriginalQty*minQty > 0)
			{
				this.qtyCombo.MaxValue = Hub.Instance.MaxOrderQty*OriginalQty;
				this.qtyCombo.Fill(this.OriginalQty*minQty);
			}
		}

		public void DisableAll()
		{
			// Only the contract box and side buttons change; the quantity editor stays usable.
			if (m_isEnabled)
			{
				this.tbContract.Enabled = false;
				this.rbBuy.Enabled = this.rbSell.Enabled = false;
				m_isEnabled = false;
			}
		}

		public void EnableAll()
		{
			if (!m_isEnabled)
			{
				this.tbContract.Enabled = true;
				this.rbBuy.Enabled = this.rbSell.Enabled = true;
				m_isEnabled = true;
			}
		}

		/// <summary>
		/// Converts between the order-level side and the side shown on this leg. Any OriginalSign
		/// of zero or below counts as negative and inverts, so Buy shows as Sell.
		/// </summary>
		public OrderSide OrderSide
		{
			get
			{
				return OriginalSign>0?LegSide:this.Invert(LegSide);
			}
			set
			{
				LegSide = OriginalSign > 0 ? value : this.Invert(value);
			}
		}

		private OrderSide Invert(OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy:
					return OrderSide.Sell;
				case OrderSide.Sell:
					return OrderSide.Buy;
			}
			// Unknown, and any value other than Buy or Sell, maps to Unknown.
			return OrderSide.Unknown;
		}

		private OrderSide m_Side = OrderSide.Unknown;

		private OrderSide LegSide
		{
			get
			{
				return m_Side;
			}
			set
			{
				m_Side = value;
				// Every assignment refreshes the radio buttons, including ones made through
				// OrderSide, so the display always follows m_Side.
				UpdateSideUI();
			}
		}

		private void UpdateSideUI()
		{
			this.rbBuy.Checked = (LegSide == OrderSide.Buy);
			this.rbSell.Checked = (LegSide == OrderSide.Sell);
			this.rbBuy.BackColor = (this.rbBuy.Checked ? Global.clLong : SystemColors.Control);
			this.rbSell.BackColor = (this.rbSell.Checked ? Global.clShort : SystemColors.Control);
		}

		/// <summary>
		/// Both radio buttons use this handler and read the checked state left by the click.
		/// </summary>
		private void rbBuy_Click(object sender, EventArgs e)
		{
			var side = (this.rbBuy.Checked ? OrderSide.Buy : (this.rbSell.Checked ? OrderSide.Sell : OrderSide.Unknown));
			// Clicking the button that is already checked leaves the side unchanged, so no event
			// is raised.
			if (side != LegSide)
			{
				LegSide = side;
				this.SideChanged(this,null);
			}
		}

		private void qtyCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			// Edits made before a contract is shown or while OriginalQty is zero are ignored, so
			// Qty keeps its old value.
			if (String.IsNullOrEmpty(this.tbContract.Text) || this.OriginalQty==0)
				return;

			// Setting Qty writes back into qtyCombo. If that write re-enters this handler, the
			// values already match and QtyChanged is not raised twice.
			if (Qty != this.qtyCombo.Value)
			{
				Qty = this.qtyCombo.Value;
				this.QtyChanged(this,null);
			}
		}

		private void qtyCombo_TextChanged(object sender, EventArgs e)
		{
			// Typed text goes through the same path as picking a list item, so both update Qty.
			this.qtyCombo_SelectedValueChanged(sender,e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CompoundLegControl));
			this.rbBuy = new RadioButton();
			this.qtyCombo = new QuantityEditor();
			this.rbSell = new RadioButton();
			this.tbContract = new TextBox();
			this.SuspendLayout();
			// 
			// rbBuy
			// 
			resources.ApplyResources(this.rbBuy, "rbBuy");
			this.rbBuy.BackColor = SystemColors.Control;
			this.rbBuy.ForeColor = SystemColors.ControlText;
			this.rbBuy.Name = "rbBuy";
			this.rbBuy.UseVisualStyleBackColor = false;
			this.rbBuy.Click += new EventHandler(this.rbBuy_Click);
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
			this.qtyCombo.SelectedValueChanged += new EventHandler(this.qtyCombo_SelectedValueChanged);
			this.qtyCombo.TextChanged += new EventHandler(this.qtyCombo_TextChanged);
			// 
			// rbSell
			// 
			resources.ApplyResources(this.rbSell, "rbSell");
			this.rbSell.BackColor = SystemColors.Control;
			this.rbSell.ForeColor = SystemColors.ControlText;
			this.rbSell.Name = "rbSell";
			this.rbSell.UseVisualStyleBackColor = false;
			this.rbSell.Click += new EventHandler(this.rbBuy_Click);
			// 
			// tbContract
			// 
			resources.ApplyResources(this.tbContract, "tbContract");
			this.tbContract.BackColor = SystemColors.Window;
			this.tbContract.Name = "tbContract";
			this.tbContract.ReadOnly = true;
			this.tbContract.TabStop = false;
			// 
			// CompoundLegControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tbContract);
			this.Controls.Add(this.rbBuy);
			this.Controls.Add(this.rbSell);
			this.Controls.Add(this.qtyCombo);
			this.Name = "CompoundLegControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
