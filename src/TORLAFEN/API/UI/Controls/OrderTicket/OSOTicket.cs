/*
 * Builds a three-row order entry panel and hands its controls to callers through 1-based
 * accessors, which return the controls themselves, so callers read and set them directly. Rows 1
 * and 2 each have a contract lookup, row 3 reuses the second, and one quantity editor serves all
 * rows. Drip quantities, prices, factors, sides and order types stay per row. A selection change
 * on either contract lookup refreshes the two add-to-quotes links, and text on the second lookup
 * is copied into a read-only symbol box. Every field is created in InitializeComponent, so the
 * constructor runs it before touching any control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using TORLAFEN.Data;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Classes;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
    /// <summary>
    /// Entry panel with three order rows addressed by 1-based index. Rows 2 and 3 share the second
    /// contract, and all rows share one quantity editor.
    /// </summary>
    public class OSOTicket : System.Windows.Forms.UserControl, IOSOTicket, IOCOTicket
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.LinkLabel llAddToQuotes2;
        private System.Windows.Forms.LinkLabel llAddToQuotes1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBoxLinked;
        private PriceEditBox factor3;
        private OrderTypeCombo orderTypeCombo3;
        private PriceEditBox pedLimit3;
        private QuantityEditor qeDripQty3;
        private System.Windows.Forms.Label lblParam3;
        private OrderSideCombo cbSellBuy3;
        private System.Windows.Forms.Label lbFactor1;
        private PriceEditBox factor2;
        private PriceEditBox factor1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblParam2;
        private System.Windows.Forms.Label lblParam1;
        private System.Windows.Forms.Label lbPrice1;
        private OrderSideCombo cbSellBuy1;
        private System.Windows.Forms.Label label2;
        private OrderSideCombo cbSellBuy2;
        private ExtFlagsCombo orderFlagsCombo;
        private QuantityEditor qeDripQty2;
        private QuantityEditor qeDripQty1;
        private PriceEditBox pedLimit2;
        private PriceEditBox pedLimit1;
        private OrderTypeCombo orderTypeCombo2;
        private System.Windows.Forms.Label lblType;
        private OrderTypeCombo orderTypeCombo1;
        private System.Windows.Forms.Label lblContract;
        private ContractLookup contractCombo2;
        private ContractLookup contractCombo1;
        private System.Windows.Forms.Label lblQty;        
        /// <summary>
        /// The single quantity editor behind GetQty, SetQty, SetMultiplier, UpdateMaxQty and
        /// IsQtyEmpty. The designer sets its MaxValue to 100 and its starting Value to 0, so a new
        /// ticket reports an empty quantity.
        /// </summary>
        private QuantityEditor qtyCombo;
        private PriceEditBox pedAux1;
        private PriceEditBox pedAux2;
        private PriceEditBox pedAux3;
        private System.Windows.Forms.Label lbPrice2;
        private System.Windows.Forms.Label lbPrice3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbFactor3;
        private System.Windows.Forms.Label lbFactor2;
        private OrderTimeEditor orderTimeEditor;
        /// <summary>
        /// Read-only and skipped by tabbing, so it only shows the contract that rows 2 and 3 share
        /// and is never edited there.
        /// </summary>
        private System.Windows.Forms.TextBox edSymbolText;
        private Panel commentsPanel;
        private TextBox commentsTextBox;
        private Label commentsLabel;
        private Label label17;
        /// <summary>
        /// The designer preselects OSOGroupingMethod.OSO, which callers see through
        /// OrderGroupingMethod.
        /// </summary>
        private OrderGroupingMethodCombo cbOSOGroupingMethod;

        public OSOTicket()
        {
            // Must come before the handler below, because contractCombo2 is still null until
            // InitializeComponent creates it.
            InitializeComponent();            

            // Mirrors the second contract's text into the read-only symbol box. This handler is
            // attached here, not in InitializeComponent.
            this.contractCombo2.TextChanged += new EventHandler(contractCombo2_TextChanged);

            // Skips the IsTDM check inside the designer, so the comments panel keeps its designed
            // visibility there.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                commentsPanel.Visible = ControlHelper.IsTDM();
            }
        }

        private void contractCombo2_TextChanged(object sender, EventArgs e)
        {
            // Follows Text rather than SelectedValue, so the box also updates while the user is
            // typing and before any contract is resolved.
            this.edSymbolText.Text = contractCombo2.Text;
        }

        /// <summary>
        /// The index must be 1 to 3. Index 0 or 4 throws IndexOutOfRangeException. The same applies
        /// to every accessor below that builds an array.
        /// </summary>
        public OrderTypeCombo OrderTypeCombo(int idx)
        {
            // A new three-element array is built on each call and idx is shifted to zero-based,
            // for example idx 2 reads element 1, which is orderTypeCombo2.
            return (new OrderTypeCombo[] { orderTypeCombo1, orderTypeCombo2, orderTypeCombo3 })[idx - 1];
        }

        public OrderSideCombo SideCombo(int idx)
        {
            // The designer starts all three sides on Buy and all three order types on Market.
            return (new OrderSideCombo[] { cbSellBuy1, cbSellBuy2, cbSellBuy3 })[idx - 1];
        }

        /// <summary>
        /// Any index other than 1 returns the second contract, so rows 2 and 3 always trade the
        /// same contract.
        /// </summary>
        public ContractLookup ContractCombo(int idx)
        {
            if (idx == 1) return contractCombo1;
            return contractCombo2;
        }

        public PriceEditBox PedLimit(int idx)
        {
            return (new PriceEditBox[] { pedLimit1, pedLimit2, pedLimit3 })[idx - 1];
        }

        public PriceEditBox PedAux(int idx)
        {
            return (new PriceEditBox[] { pedAux1, pedAux2, pedAux3 })[idx - 1];
        }

        /// <summary>
        /// Factor boxes accept 0 to 1,000,000. Limit and aux boxes also allow values down to
        /// -1,000,000.
        /// </summary>
        public PriceEditBox GetFactor(int idx)
        {
            return (new PriceEditBox[] { factor1, factor2, factor3 })[idx - 1];
        }
        public Label GetFactorLabel(int idx)
        {
            return (new Label[] { lbFactor1, lbFactor2, lbFactor3 })[idx - 1];
        }

        /// <summary>
        /// Unlike the order quantity, each row has its own drip quantity editor, each starting at 0
        /// with MaxValue 100.
        /// </summary>
        public QuantityEditor QeDripQty(int idx)
        {
            return (new QuantityEditor[] { qeDripQty1, qeDripQty2, qeDripQty3 })[idx - 1];
        }

        public Label ParamLabel(int idx)
        {
            return (new Label[] { lblParam1, lblParam2, lblParam3 })[idx - 1];
        }

        public Label PriceLabel(int idx)
        {
            return (new Label[] { lbPrice1, lbPrice2, lbPrice3 })[idx - 1];
        }

        /// <summary>
        /// One flags combo for the whole ticket, placed beside the shared quantity editor.
        /// </summary>
        public ExtFlagsCombo OrderFlagsCombo
        {
            get { return orderFlagsCombo; }
        }

        public OrderTimeEditor OrderTimeEditor
        {
            get { return orderTimeEditor; }
        }

        /// <summary>
        /// The index is ignored here and in the other quantity members, because every row reads and
        /// writes the same shared editor.
        /// </summary>
        public void UpdateMaxQty(int idx)
        {
            qtyCombo.CheckItems();
        }

        public int GetQty(int idx)
        {
            // Every index reads the same value, so after SetQty(2, 5) both GetQty(1) and GetQty(3)
            // return 5.
            return qtyCombo.Value;
        }

        public void SetQty(int idx, int qty)
        {
            qtyCombo.Value = qty;
        }

        public void SetMultiplier(int idx, int mult)
        {
            // The multiplier goes to the shared editor whatever row is named, so a call for one
            // row changes the choices offered for all rows.
            qtyCombo.Fill(mult);
        }

        public CheckBox OCOCheckBox
        {
            // The designer starts this box checked.
            get { return checkBoxLinked; }
        }

        /// <summary>
        /// Public entry point so callers can refresh the links after setting contracts in code.
        /// </summary>
        public void UpdateQuotesLinkVisiblity()
        {
            UpdateQuotesLink();
        }

        public OrderGroupingMethodCombo OrderGroupingMethod
        {
            get { return cbOSOGroupingMethod; }
        }

        /// <summary>
        /// A quantity of zero counts as empty for every row.
        /// </summary>
        public bool IsQtyEmpty(int idx)
        {
            return qtyCombo.Value == 0;
        }

        /// <summary>
        /// The time editor is the right-most control, so its right edge is the narrowest width that
        /// shows the whole ticket.
        /// </summary>
        public int MinWidth
        {
            get
            {
                return orderTimeEditor.Right;
            }
        }

        public string Comments
        {
            // Reads and writes the text box even when the constructor has hidden the comments
            // panel, so a hidden panel can still carry text set in code.
            get { return commentsTextBox.Text; }
            set { commentsTextBox.Text = value; }
        }

        public QuantityEditor QtyEditor
        {
            get { return qtyCombo; }
        }

        /// <summary>
        /// The designer wires both contract lookups to this handler, so a change on either one
        /// refreshes both links.
        /// </summary>
        private void contractCombo1_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateQuotesLink();
        }

        /// <summary>
        /// Each link is shown only while its contract has a selected value, so the click handlers
        /// below run only after a contract is chosen.
        /// </summary>
        private void UpdateQuotesLink()
        {
            llAddToQuotes1.Visible = ContractCombo(1).SelectedValue != null;
            llAddToQuotes2.Visible = ContractCombo(2).SelectedValue != null;
        }

        private void llAddToQuotes1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Passes null as the first argument and the lookup's current selection as the second.
            // The link is hidden while that selection is null.
            QuoteListPanels.AddQuote(null, ContractCombo(1).SelectedValue);
        }

        private void llAddToQuotes2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // This link serves both rows 2 and 3, because they trade the same contract.
            QuoteListPanels.AddQuote(null, ContractCombo(2).SelectedValue);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed by the base Control.Dispose through the Controls
            // collection. The components container covers only non-control components and is
            // disposed only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSOTicket));
            this.llAddToQuotes2 = new System.Windows.Forms.LinkLabel();
            this.llAddToQuotes1 = new System.Windows.Forms.LinkLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBoxLinked = new System.Windows.Forms.CheckBox();
            this.lblParam3 = new System.Windows.Forms.Label();
            this.lbFactor1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblParam2 = new System.Windows.Forms.Label();
            this.lblParam1 = new System.Windows.Forms.Label();
            this.lbPrice1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblContract = new System.Windows.Forms.Label();
            this.lblQty = new System.Windows.Forms.Label();
            this.lbPrice2 = new System.Windows.Forms.Label();
            this.lbPrice3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.edSymbolText = new System.Windows.Forms.TextBox();
            this.lbFactor3 = new System.Windows.Forms.Label();
            this.lbFactor2 = new System.Windows.Forms.Label();
            this.commentsPanel = new System.Windows.Forms.Panel();
            this.commentsTextBox = new System.Windows.Forms.TextBox();
            this.commentsLabel = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cbOSOGroupingMethod = new TORLAFEN.API.UI.Controls.OrderTicket.OrderGroupingMethodCombo();
            this.orderTimeEditor = new TORLAFEN.API.UI.Controls.OrderTimeEditor();
            this.qtyCombo = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.orderFlagsCombo = new TORLAFEN.API.UI.Controls.ExtFlagsCombo();
            this.pedAux3 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.pedAux2 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.pedAux1 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.contractCombo1 = new TORLAFEN.API.UI.Controls.ContractLookup();
            this.contractCombo2 = new TORLAFEN.API.UI.Controls.ContractLookup();
            this.orderTypeCombo1 = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
            this.orderTypeCombo2 = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
            this.pedLimit1 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.pedLimit2 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.qeDripQty1 = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.qeDripQty2 = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.cbSellBuy2 = new TORLAFEN.API.UI.Controls.OrderSideCombo();
            this.factor3 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.cbSellBuy1 = new TORLAFEN.API.UI.Controls.OrderSideCombo();
            this.orderTypeCombo3 = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
            this.pedLimit3 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.qeDripQty3 = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.factor1 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.cbSellBuy3 = new TORLAFEN.API.UI.Controls.OrderSideCombo();
            this.factor2 = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.commentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // llAddToQuotes2
            // 
            resources.ApplyResources(this.llAddToQuotes2, "llAddToQuotes2");
            this.llAddToQuotes2.Name = "llAddToQuotes2";
            this.llAddToQuotes2.TabStop = true;
            this.llAddToQuotes2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes2_LinkClicked);
            // 
            // llAddToQuotes1
            // 
            resources.ApplyResources(this.llAddToQuotes1, "llAddToQuotes1");
            this.llAddToQuotes1.Name = "llAddToQuotes1";
            this.llAddToQuotes1.TabStop = true;
            this.llAddToQuotes1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes1_LinkClicked);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // checkBoxLinked
            // 
            resources.ApplyResources(this.checkBoxLinked, "checkBoxLinked");
            this.checkBoxLinked.Checked = true;
            this.checkBoxLinked.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLinked.Name = "checkBoxLinked";
            this.checkBoxLinked.UseVisualStyleBackColor = true;
            // 
            // lblParam3
            // 
            resources.ApplyResources(this.lblParam3, "lblParam3");
            this.lblParam3.Name = "lblParam3";
            // 
            // lbFactor1
            // 
            resources.ApplyResources(this.lbFactor1, "lbFactor1");
            this.lbFactor1.Name = "lbFactor1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblParam2
            // 
            resources.ApplyResources(this.lblParam2, "lblParam2");
            this.lblParam2.Name = "lblParam2";
            // 
            // lblParam1
            // 
            resources.ApplyResources(this.lblParam1, "lblParam1");
            this.lblParam1.Name = "lblParam1";
            // 
            // lbPrice1
            // 
            resources.ApplyResources(this.lbPrice1, "lbPrice1");
            this.lbPrice1.Name = "lbPrice1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblContract
            // 
            resources.ApplyResources(this.lblContract, "lblContract");
            this.lblContract.Name = "lblContract";
            // 
            // lblQty
            // 
            resources.ApplyResources(this.lblQty, "lblQty");
            this.lblQty.Name = "lblQty";
            // 
            // lbPrice2
            // 
            resources.ApplyResources(this.lbPrice2, "lbPrice2");
            this.lbPrice2.Name = "lbPrice2";
            // 
            // lbPrice3
            // 
            resources.ApplyResources(this.lbPrice3, "lbPrice3");
            this.lbPrice3.Name = "lbPrice3";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.cbOSOGroupingMethod);
            this.groupBox1.Controls.Add(this.lblQty);
            this.groupBox1.Controls.Add(this.qtyCombo);
            this.groupBox1.Controls.Add(this.orderFlagsCombo);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.edSymbolText);
            this.groupBox2.Controls.Add(this.lbFactor3);
            this.groupBox2.Controls.Add(this.lbFactor2);
            this.groupBox2.Controls.Add(this.lblContract);
            this.groupBox2.Controls.Add(this.pedAux3);
            this.groupBox2.Controls.Add(this.lbPrice3);
            this.groupBox2.Controls.Add(this.pedAux2);
            this.groupBox2.Controls.Add(this.lbPrice2);
            this.groupBox2.Controls.Add(this.pedAux1);
            this.groupBox2.Controls.Add(this.contractCombo1);
            this.groupBox2.Controls.Add(this.contractCombo2);
            this.groupBox2.Controls.Add(this.orderTypeCombo1);
            this.groupBox2.Controls.Add(this.lblType);
            this.groupBox2.Controls.Add(this.llAddToQuotes2);
            this.groupBox2.Controls.Add(this.orderTypeCombo2);
            this.groupBox2.Controls.Add(this.pedLimit1);
            this.groupBox2.Controls.Add(this.llAddToQuotes1);
            this.groupBox2.Controls.Add(this.pedLimit2);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.qeDripQty1);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.qeDripQty2);
            this.groupBox2.Controls.Add(this.checkBoxLinked);
            this.groupBox2.Controls.Add(this.cbSellBuy2);
            this.groupBox2.Controls.Add(this.factor3);
            this.groupBox2.Controls.Add(this.cbSellBuy1);
            this.groupBox2.Controls.Add(this.lbPrice1);
            this.groupBox2.Controls.Add(this.orderTypeCombo3);
            this.groupBox2.Controls.Add(this.lblParam1);
            this.groupBox2.Controls.Add(this.pedLimit3);
            this.groupBox2.Controls.Add(this.lblParam2);
            this.groupBox2.Controls.Add(this.qeDripQty3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.lblParam3);
            this.groupBox2.Controls.Add(this.factor1);
            this.groupBox2.Controls.Add(this.cbSellBuy3);
            this.groupBox2.Controls.Add(this.factor2);
            this.groupBox2.Controls.Add(this.lbFactor1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // edSymbolText
            // 
            resources.ApplyResources(this.edSymbolText, "edSymbolText");
            this.edSymbolText.Name = "edSymbolText";
            this.edSymbolText.ReadOnly = true;
            this.edSymbolText.TabStop = false;
            // 
            // lbFactor3
            // 
            resources.ApplyResources(this.lbFactor3, "lbFactor3");
            this.lbFactor3.Name = "lbFactor3";
            // 
            // lbFactor2
            // 
            resources.ApplyResources(this.lbFactor2, "lbFactor2");
            this.lbFactor2.Name = "lbFactor2";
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
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cbOSOGroupingMethod
            // 
            resources.ApplyResources(this.cbOSOGroupingMethod, "cbOSOGroupingMethod");
            this.cbOSOGroupingMethod.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOSOGroupingMethod.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbOSOGroupingMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOSOGroupingMethod.DropDownHeight = 150;
            this.cbOSOGroupingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOSOGroupingMethod.FormattingEnabled = true;
            this.cbOSOGroupingMethod.Name = "cbOSOGroupingMethod";
            this.cbOSOGroupingMethod.SelectedValue = TORLAFEN.Data.OSOGroupingMethod.OSO;
            // 
            // orderTimeEditor
            // 
            resources.ApplyResources(this.orderTimeEditor, "orderTimeEditor");
            this.orderTimeEditor.Name = "orderTimeEditor";
            this.orderTimeEditor.ShowEndDate = false;
            this.orderTimeEditor.ShowStartDate = true;
            this.orderTimeEditor.ShowTitlesInLine = true;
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
            // 
            // pedAux3
            // 
            this.pedAux3.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux3, "pedAux3");
            this.pedAux3.MaxValue = 1000000D;
            this.pedAux3.MinValue = -1000000D;
            this.pedAux3.Name = "pedAux3";
            this.pedAux3.Price = 0D;
            // 
            // pedAux2
            // 
            this.pedAux2.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux2.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux2, "pedAux2");
            this.pedAux2.MaxValue = 1000000D;
            this.pedAux2.MinValue = -1000000D;
            this.pedAux2.Name = "pedAux2";
            this.pedAux2.Price = 0D;
            // 
            // pedAux1
            // 
            this.pedAux1.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux1, "pedAux1");
            this.pedAux1.MaxValue = 1000000D;
            this.pedAux1.MinValue = -1000000D;
            this.pedAux1.Name = "pedAux1";
            this.pedAux1.Price = 0D;
            // 
            // contractCombo1
            // 
            this.contractCombo1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo1, "contractCombo1");
            this.contractCombo1.Name = "contractCombo1";
            this.contractCombo1.SimpleTabStopOrder = true;
            this.contractCombo1.ToolTip = "";
            this.contractCombo1.SelectedValueChanged += new System.EventHandler(this.contractCombo1_SelectedValueChanged);
            // 
            // contractCombo2
            // 
            this.contractCombo2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo2, "contractCombo2");
            this.contractCombo2.Name = "contractCombo2";
            this.contractCombo2.SimpleTabStopOrder = true;
            this.contractCombo2.ToolTip = "";
            this.contractCombo2.SelectedValueChanged += new System.EventHandler(this.contractCombo1_SelectedValueChanged);
            // 
            // orderTypeCombo1
            // 
            this.orderTypeCombo1.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo1.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo1.DropDownHeight = 150;
            this.orderTypeCombo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo1, "orderTypeCombo1");
            this.orderTypeCombo1.FormattingEnabled = true;
            this.orderTypeCombo1.Name = "orderTypeCombo1";
            this.orderTypeCombo1.SelectedValue = TORLAFEN.Data.OrderType.Market;
            // 
            // orderTypeCombo2
            // 
            this.orderTypeCombo2.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo2.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo2.DropDownHeight = 150;
            this.orderTypeCombo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo2, "orderTypeCombo2");
            this.orderTypeCombo2.FormattingEnabled = true;
            this.orderTypeCombo2.Name = "orderTypeCombo2";
            this.orderTypeCombo2.SelectedValue = TORLAFEN.Data.OrderType.Market;
            // 
            // pedLimit1
            // 
            this.pedLimit1.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit1, "pedLimit1");
            this.pedLimit1.MaxValue = 1000000D;
            this.pedLimit1.MinValue = -1000000D;
            this.pedLimit1.Name = "pedLimit1";
            this.pedLimit1.Price = 0D;
            // 
            // pedLimit2
            // 
            this.pedLimit2.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit2.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit2, "pedLimit2");
            this.pedLimit2.MaxValue = 1000000D;
            this.pedLimit2.MinValue = -1000000D;
            this.pedLimit2.Name = "pedLimit2";
            this.pedLimit2.Price = 0D;
            // 
            // qeDripQty1
            // 
            resources.ApplyResources(this.qeDripQty1, "qeDripQty1");
            this.qeDripQty1.FormattingEnabled = true;
            this.qeDripQty1.Items.AddRange(new object[] {
            resources.GetString("qeDripQty1.Items"),
            resources.GetString("qeDripQty1.Items1"),
            resources.GetString("qeDripQty1.Items2"),
            resources.GetString("qeDripQty1.Items3"),
            resources.GetString("qeDripQty1.Items4"),
            resources.GetString("qeDripQty1.Items5"),
            resources.GetString("qeDripQty1.Items6"),
            resources.GetString("qeDripQty1.Items7")});
            this.qeDripQty1.MaxValue = 100;
            this.qeDripQty1.Name = "qeDripQty1";
            this.qeDripQty1.Value = 0;
            // 
            // qeDripQty2
            // 
            resources.ApplyResources(this.qeDripQty2, "qeDripQty2");
            this.qeDripQty2.FormattingEnabled = true;
            this.qeDripQty2.Items.AddRange(new object[] {
            resources.GetString("qeDripQty2.Items"),
            resources.GetString("qeDripQty2.Items1"),
            resources.GetString("qeDripQty2.Items2"),
            resources.GetString("qeDripQty2.Items3"),
            resources.GetString("qeDripQty2.Items4"),
            resources.GetString("qeDripQty2.Items5"),
            resources.GetString("qeDripQty2.Items6"),
            resources.GetString("qeDripQty2.Items7")});
            this.qeDripQty2.MaxValue = 100;
            this.qeDripQty2.Name = "qeDripQty2";
            this.qeDripQty2.Value = 0;
            // 
            // cbSellBuy2
            // 
            this.cbSellBuy2.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSellBuy2.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSellBuy2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSellBuy2.DropDownHeight = 150;
            this.cbSellBuy2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSellBuy2.FormattingEnabled = true;
            resources.ApplyResources(this.cbSellBuy2, "cbSellBuy2");
            this.cbSellBuy2.Name = "cbSellBuy2";
            this.cbSellBuy2.SelectedValue = TORLAFEN.Data.OrderSide.Buy;
            // 
            // factor3
            // 
            this.factor3.BackColor = System.Drawing.SystemColors.Window;
            this.factor3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.factor3, "factor3");
            this.factor3.MaxValue = 1000000D;
            this.factor3.MinValue = 0D;
            this.factor3.Name = "factor3";
            this.factor3.Price = 0D;
            // 
            // cbSellBuy1
            // 
            this.cbSellBuy1.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSellBuy1.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSellBuy1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSellBuy1.DropDownHeight = 150;
            this.cbSellBuy1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSellBuy1.FormattingEnabled = true;
            resources.ApplyResources(this.cbSellBuy1, "cbSellBuy1");
            this.cbSellBuy1.Name = "cbSellBuy1";
            this.cbSellBuy1.SelectedValue = TORLAFEN.Data.OrderSide.Buy;
            // 
            // orderTypeCombo3
            // 
            this.orderTypeCombo3.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo3.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo3.DropDownHeight = 150;
            this.orderTypeCombo3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo3, "orderTypeCombo3");
            this.orderTypeCombo3.FormattingEnabled = true;
            this.orderTypeCombo3.Name = "orderTypeCombo3";
            this.orderTypeCombo3.SelectedValue = TORLAFEN.Data.OrderType.Market;
            // 
            // pedLimit3
            // 
            this.pedLimit3.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit3, "pedLimit3");
            this.pedLimit3.MaxValue = 1000000D;
            this.pedLimit3.MinValue = -1000000D;
            this.pedLimit3.Name = "pedLimit3";
            this.pedLimit3.Price = 0D;
            // 
            // qeDripQty3
            // 
            resources.ApplyResources(this.qeDripQty3, "qeDripQty3");
            this.qeDripQty3.FormattingEnabled = true;
            this.qeDripQty3.Items.AddRange(new object[] {
            resources.GetString("qeDripQty3.Items"),
            resources.GetString("qeDripQty3.Items1"),
            resources.GetString("qeDripQty3.Items2"),
            resources.GetString("qeDripQty3.Items3"),
            resources.GetString("qeDripQty3.Items4"),
            resources.GetString("qeDripQty3.Items5"),
            resources.GetString("qeDripQty3.Items6"),
            resources.GetString("qeDripQty3.Items7")});
            this.qeDripQty3.MaxValue = 100;
            this.qeDripQty3.Name = "qeDripQty3";
            this.qeDripQty3.Value = 0;
            // 
            // factor1
            // 
            this.factor1.BackColor = System.Drawing.SystemColors.Window;
            this.factor1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.factor1, "factor1");
            this.factor1.MaxValue = 1000000D;
            this.factor1.MinValue = 0D;
            this.factor1.Name = "factor1";
            this.factor1.Price = 0D;
            // 
            // cbSellBuy3
            // 
            this.cbSellBuy3.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSellBuy3.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSellBuy3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSellBuy3.DropDownHeight = 150;
            this.cbSellBuy3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSellBuy3.FormattingEnabled = true;
            resources.ApplyResources(this.cbSellBuy3, "cbSellBuy3");
            this.cbSellBuy3.Name = "cbSellBuy3";
            this.cbSellBuy3.SelectedValue = TORLAFEN.Data.OrderSide.Buy;
            // 
            // factor2
            // 
            this.factor2.BackColor = System.Drawing.SystemColors.Window;
            this.factor2.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.factor2, "factor2");
            this.factor2.MaxValue = 1000000D;
            this.factor2.MinValue = 0D;
            this.factor2.Name = "factor2";
            this.factor2.Price = 0D;
            // 
            // OSOTicket
            // 
            this.Controls.Add(this.commentsPanel);
            this.Controls.Add(this.orderTimeEditor);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            resources.ApplyResources(this, "$this");
            this.Name = "OSOTicket";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.commentsPanel.ResumeLayout(false);
            this.commentsPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
