/*
 * A Windows Forms order ticket where the user picks account, side, quantity, contract, order type,
 * flags and up to two prices. GetDraft copies these inputs into one cached OrderDraft, and
 * Initialize loads a draft back into the controls. The choice of order type or contract decides
 * which price editors are shown, and UpdatePrices fills them from the contract's current quote.
 * Each labelled group sits in its own flow panel inside the outer flowLayoutPanel, and resizing or
 * the context menu switches their flow directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Controls
{
    public class ResizableTicket : UserControl
    {
        /// <summary>
        /// Holds the quantity editor and the context menu, so both are released by Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private FlowLayoutPanel pnlSide;
        private RadioButton rbBuy;
        private RadioButton rbSell;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label label2;
        private QuantityEditor qtyCombo;
        private FlowLayoutPanel flowLayoutPanel4;
        private Label lbContract;
        private ContractCombo contractCombo;
        private FlowLayoutPanel flowLayoutPanel5;
        private Label label4;
        private OrderTypeCombo orderTypeCombo;
        private FlowLayoutPanel flpLimit;
        private Label lblPrice;
        private FlowLayoutPanel flowLayoutPanel6;
        private Label label1;
        private FlowLayoutPanel flpAuxPrice;
        private Label lblPrice2;
        public FlowLayoutPanel flowLayoutPanel;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem miLR;
        private ToolStripMenuItem miTD;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miItemLR;
        private ToolStripMenuItem miItemTD;
        private FlowLayoutPanel flpAccount;
        private Label label3;
        private AccountCombo accountCombo;
        private OrderFlagsCombo orderFlagsCombo;
        private Panel panel1;
        private PriceEditBox pedLimit;
        private Panel panel2;
        private PriceEditBox pedAux;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nests each label and editor pair in a top-down FlowLayoutPanel inside the docked outer
        /// flowLayoutPanel. The order of the Controls.Add calls sets the order on screen, and
        /// SwitchLayout later walks these same panels.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            flpAccount = new System.Windows.Forms.FlowLayoutPanel();
            label3 = new System.Windows.Forms.Label();
            accountCombo = new TORLAFEN.API.UI.Controls.AccountCombo();
            pnlSide = new System.Windows.Forms.FlowLayoutPanel();
            rbBuy = new System.Windows.Forms.RadioButton();
            rbSell = new System.Windows.Forms.RadioButton();
            flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            label2 = new System.Windows.Forms.Label();
            qtyCombo = new API.UI.Controls.QuantityEditor(components);
            flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            lbContract = new System.Windows.Forms.Label();
            contractCombo = new API.UI.Controls.ContractCombo();
            flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            label4 = new System.Windows.Forms.Label();
            orderTypeCombo = new API.UI.Controls.OrderTypeCombo();
            flpLimit = new System.Windows.Forms.FlowLayoutPanel();
            lblPrice = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            pedLimit = new API.UI.Controls.PriceEditBox();
            flpAuxPrice = new System.Windows.Forms.FlowLayoutPanel();
            lblPrice2 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            pedAux = new API.UI.Controls.PriceEditBox();
            flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            orderFlagsCombo = new API.UI.Controls.OrderFlagsCombo();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            miLR = new System.Windows.Forms.ToolStripMenuItem();
            miTD = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            miItemLR = new System.Windows.Forms.ToolStripMenuItem();
            miItemTD = new System.Windows.Forms.ToolStripMenuItem();
            flowLayoutPanel.SuspendLayout();
            flpAccount.SuspendLayout();
            pnlSide.SuspendLayout();
            flowLayoutPanel3.SuspendLayout();
            flowLayoutPanel4.SuspendLayout();
            flowLayoutPanel5.SuspendLayout();
            flpLimit.SuspendLayout();
            panel1.SuspendLayout();
            flpAuxPrice.SuspendLayout();
            panel2.SuspendLayout();
            flowLayoutPanel6.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel.Controls.Add(flpAccount);
            flowLayoutPanel.Controls.Add(pnlSide);
            flowLayoutPanel.Controls.Add(flowLayoutPanel3);
            flowLayoutPanel.Controls.Add(flowLayoutPanel4);
            flowLayoutPanel.Controls.Add(flowLayoutPanel5);
            flowLayoutPanel.Controls.Add(flpLimit);
            flowLayoutPanel.Controls.Add(flpAuxPrice);
            flowLayoutPanel.Controls.Add(flowLayoutPanel6);
            flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel.Name = "flowLayoutPanel";
            flowLayoutPanel.Size = new System.Drawing.Size(747, 64);
            flowLayoutPanel.TabIndex = 0;
            // 
            // flpAccount
            // 
            flpAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flpAccount.AutoSize = true;
            flpAccount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flpAccount.Controls.Add(label3);
            flpAccount.Controls.Add(accountCombo);
            flpAccount.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flpAccount.Location = new System.Drawing.Point(3, 9);
            flpAccount.Name = "flpAccount";
            flpAccount.Size = new System.Drawing.Size(99, 40);
            flpAccount.TabIndex = 13;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = System.Windows.Forms.DockStyle.Fill;
            label3.Location = new System.Drawing.Point(3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(93, 13);
            label3.TabIndex = 0;
            label3.Text = "Account";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // accountCombo
            // 
            accountCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            accountCombo.DropDownWidth = 150;
            accountCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            accountCombo.FormattingEnabled = true;
            accountCombo.Location = new System.Drawing.Point(3, 16);
            accountCombo.Name = "accountCombo";
            accountCombo.SelectedValue = null;
            accountCombo.Size = new System.Drawing.Size(93, 21);
            accountCombo.TabIndex = 1;
            // 
            // pnlSide
            // 
            pnlSide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            pnlSide.AutoSize = true;
            pnlSide.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            pnlSide.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            pnlSide.Controls.Add(rbBuy);
            pnlSide.Controls.Add(rbSell);
            pnlSide.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlSide.Location = new System.Drawing.Point(108, 3);
            pnlSide.Name = "pnlSide";
            pnlSide.Size = new System.Drawing.Size(54, 46);
            pnlSide.TabIndex = 0;
            // 
            // rbBuy
            // 
            rbBuy.AutoSize = true;
            rbBuy.BackColor = System.Drawing.Color.Transparent;
            rbBuy.Checked = true;
            rbBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            rbBuy.Location = new System.Drawing.Point(3, 3);
            rbBuy.Name = "rbBuy";
            rbBuy.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            rbBuy.Size = new System.Drawing.Size(48, 17);
            rbBuy.TabIndex = 1;
            rbBuy.TabStop = true;
            rbBuy.Text = "Buy";
            rbBuy.UseVisualStyleBackColor = false;
            rbBuy.Click += new System.EventHandler(this.rbBuySell_Click);
            // 
            // rbSell
            // 
            rbSell.AutoSize = true;
            rbSell.BackColor = System.Drawing.Color.Transparent;
            rbSell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            rbSell.Location = new System.Drawing.Point(3, 26);
            rbSell.Name = "rbSell";
            rbSell.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            rbSell.Size = new System.Drawing.Size(47, 17);
            rbSell.TabIndex = 2;
            rbSell.Text = "Sell";
            rbSell.UseVisualStyleBackColor = false;
            rbSell.Click += new System.EventHandler(this.rbBuySell_Click);
            // 
            // flowLayoutPanel3
            // 
            flowLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flowLayoutPanel3.AutoSize = true;
            flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel3.Controls.Add(label2);
            flowLayoutPanel3.Controls.Add(qtyCombo);
            flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel3.Location = new System.Drawing.Point(168, 9);
            flowLayoutPanel3.Name = "flowLayoutPanel3";
            flowLayoutPanel3.Size = new System.Drawing.Size(55, 40);
            flowLayoutPanel3.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = System.Windows.Forms.DockStyle.Fill;
            label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label2.Location = new System.Drawing.Point(3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(49, 13);
            label2.TabIndex = 0;
            label2.Text = "Qty";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // qtyCombo
            // 
            qtyCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            qtyCombo.FormattingEnabled = true;
            qtyCombo.Items.AddRange(new object[] {
            "1",
            "2",
            "5",
            "10",
            "15",
            "20",
            "50",
            "100"});
            qtyCombo.Location = new System.Drawing.Point(3, 16);
            qtyCombo.MaxLength = 2;
            qtyCombo.Name = "qtyCombo";
            qtyCombo.Size = new System.Drawing.Size(49, 21);
            qtyCombo.TabIndex = 1;
            qtyCombo.Text = "0";
            qtyCombo.Value = 0;
            // 
            // flowLayoutPanel4
            // 
            flowLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flowLayoutPanel4.AutoSize = true;
            flowLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel4.Controls.Add(lbContract);
            flowLayoutPanel4.Controls.Add(contractCombo);
            flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel4.Location = new System.Drawing.Point(229, 9);
            flowLayoutPanel4.Name = "flowLayoutPanel4";
            flowLayoutPanel4.Size = new System.Drawing.Size(96, 40);
            flowLayoutPanel4.TabIndex = 2;
            // 
            // lbContract
            // 
            lbContract.AutoSize = true;
            lbContract.Dock = System.Windows.Forms.DockStyle.Fill;
            lbContract.Location = new System.Drawing.Point(3, 0);
            lbContract.Name = "lbContract";
            lbContract.Size = new System.Drawing.Size(90, 13);
            lbContract.TabIndex = 0;
            lbContract.Text = "Contract";
            lbContract.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // contractCombo
            // 
            contractCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            contractCombo.DropDownWidth = 150;
            contractCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            contractCombo.FormattingEnabled = true;
            contractCombo.Location = new System.Drawing.Point(3, 16);
            contractCombo.Name = "contractCombo";
            contractCombo.SelectedValue = null;
            contractCombo.Size = new System.Drawing.Size(90, 21);
            contractCombo.TabIndex = 1;
            contractCombo.SelectedValueChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
            // 
            // flowLayoutPanel5
            // 
            flowLayoutPanel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flowLayoutPanel5.AutoSize = true;
            flowLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel5.Controls.Add(label4);
            flowLayoutPanel5.Controls.Add(orderTypeCombo);
            flowLayoutPanel5.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel5.Location = new System.Drawing.Point(331, 9);
            flowLayoutPanel5.Name = "flowLayoutPanel5";
            flowLayoutPanel5.Size = new System.Drawing.Size(136, 40);
            flowLayoutPanel5.TabIndex = 3;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = System.Windows.Forms.DockStyle.Fill;
            label4.Location = new System.Drawing.Point(3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(130, 13);
            label4.TabIndex = 0;
            label4.Text = "Type";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // orderTypeCombo
            // 
            orderTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            orderTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            orderTypeCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            orderTypeCombo.FormattingEnabled = true;
            orderTypeCombo.Location = new System.Drawing.Point(3, 16);
            orderTypeCombo.Name = "orderTypeCombo";
            orderTypeCombo.SelectedValue = TORLAFEN.Data.OrderType.Market;
            orderTypeCombo.Size = new System.Drawing.Size(130, 21);
            orderTypeCombo.TabIndex = 1;
            orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
            // 
            // flpLimit
            // 
            flpLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flpLimit.AutoSize = true;
            flpLimit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flpLimit.Controls.Add(lblPrice);
            flpLimit.Controls.Add(panel1);
            flpLimit.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flpLimit.Location = new System.Drawing.Point(473, 8);
            flpLimit.Name = "flpLimit";
            flpLimit.Size = new System.Drawing.Size(87, 41);
            flpLimit.TabIndex = 5;
            // 
            // lblPrice
            // 
            lblPrice.AutoSize = true;
            lblPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            lblPrice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblPrice.Location = new System.Drawing.Point(3, 0);
            lblPrice.Name = "lblPrice";
            lblPrice.Size = new System.Drawing.Size(81, 13);
            lblPrice.TabIndex = 0;
            lblPrice.Text = "Limit";
            lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            panel1.Controls.Add(pedLimit);
            panel1.Location = new System.Drawing.Point(3, 16);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(81, 22);
            panel1.TabIndex = 1;
            // 
            // pedLimit
            // 
            pedLimit.BackColor = System.Drawing.SystemColors.Window;
            pedLimit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            pedLimit.ForeColor = System.Drawing.SystemColors.WindowText;
            pedLimit.Location = new System.Drawing.Point(3, 3);
            pedLimit.MaxValue = 1000000;
            pedLimit.MinValue = 0;
            pedLimit.Name = "pedLimit";
            pedLimit.Price = 0;
            pedLimit.Size = new System.Drawing.Size(75, 16);
            pedLimit.TabIndex = 2;
            pedLimit.Text = "0";
            pedLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // flpAuxPrice
            // 
            flpAuxPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flpAuxPrice.AutoSize = true;
            flpAuxPrice.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flpAuxPrice.Controls.Add(lblPrice2);
            flpAuxPrice.Controls.Add(panel2);
            flpAuxPrice.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flpAuxPrice.Location = new System.Drawing.Point(566, 8);
            flpAuxPrice.Name = "flpAuxPrice";
            flpAuxPrice.Size = new System.Drawing.Size(87, 41);
            flpAuxPrice.TabIndex = 8;
            // 
            // lblPrice2
            // 
            lblPrice2.AutoSize = true;
            lblPrice2.Dock = System.Windows.Forms.DockStyle.Fill;
            lblPrice2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblPrice2.Location = new System.Drawing.Point(3, 0);
            lblPrice2.Name = "lblPrice2";
            lblPrice2.Size = new System.Drawing.Size(81, 13);
            lblPrice2.TabIndex = 0;
            lblPrice2.Text = "Limit";
            lblPrice2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            panel2.AutoSize = true;
            panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            panel2.Controls.Add(pedAux);
            panel2.Location = new System.Drawing.Point(3, 16);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(81, 22);
            panel2.TabIndex = 2;
            // 
            // pedAux
            // 
            pedAux.BackColor = System.Drawing.SystemColors.Window;
            pedAux.BorderStyle = System.Windows.Forms.BorderStyle.None;
            pedAux.ForeColor = System.Drawing.SystemColors.WindowText;
            pedAux.Location = new System.Drawing.Point(3, 3);
            pedAux.MaxValue = 1000000;
            pedAux.MinValue = 0;
            pedAux.Name = "pedAux";
            pedAux.Price = 0;
            pedAux.Size = new System.Drawing.Size(75, 16);
            pedAux.TabIndex = 2;
            pedAux.Text = "0";
            pedAux.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // flowLayoutPanel6
            // 
            flowLayoutPanel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            flowLayoutPanel6.AutoSize = true;
            flowLayoutPanel6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel6.Controls.Add(label1);
            flowLayoutPanel6.Controls.Add(orderFlagsCombo);
            flowLayoutPanel6.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel6.Location = new System.Drawing.Point(659, 9);
            flowLayoutPanel6.Name = "flowLayoutPanel6";
            flowLayoutPanel6.Size = new System.Drawing.Size(81, 40);
            flowLayoutPanel6.TabIndex = 7;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(75, 13);
            label1.TabIndex = 0;
            label1.Text = "Flag";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // orderFlagsCombo
            // 
            orderFlagsCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            orderFlagsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            orderFlagsCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            orderFlagsCombo.FormattingEnabled = true;
            orderFlagsCombo.Location = new System.Drawing.Point(3, 16);
            orderFlagsCombo.Name = "orderFlagsCombo";
            orderFlagsCombo.SelectedValue = TORLAFEN.Data.OrderFlags.None;
            orderFlagsCombo.Size = new System.Drawing.Size(75, 21);
            orderFlagsCombo.TabIndex = 2;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            miLR,
            miTD,
            toolStripSeparator1,
            miItemLR,
            miItemTD});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(180, 98);
            contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // miLR
            // 
            miLR.Checked = true;
            miLR.CheckState = System.Windows.Forms.CheckState.Checked;
            miLR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            miLR.Name = "miLR";
            miLR.Size = new System.Drawing.Size(179, 22);
            miLR.Text = "Left-To-Right";
            // 
            // miTD
            // 
            miTD.Name = "miTD";
            miTD.Size = new System.Drawing.Size(179, 22);
            miTD.Text = "Top-Down";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(176, 6);
            // 
            // miItemLR
            // 
            miItemLR.Name = "miItemLR";
            miItemLR.Size = new System.Drawing.Size(179, 22);
            miItemLR.Text = "Items Left-To-Right";
            // 
            // miItemTD
            // 
            miItemTD.Checked = true;
            miItemTD.CheckState = System.Windows.Forms.CheckState.Checked;
            miItemTD.Name = "miItemTD";
            miItemTD.Size = new System.Drawing.Size(179, 22);
            miItemTD.Text = "Items Top-Down";
            // 
            // TORLAFEN.API.UI.Controls.ResizableTicket
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ContextMenuStrip = contextMenuStrip1;
            this.Controls.Add(flowLayoutPanel);
            this.Name = "SimpleTicket";
            this.Size = new System.Drawing.Size(747, 64);
            flowLayoutPanel.ResumeLayout(false);
            flowLayoutPanel.PerformLayout();
            flpAccount.ResumeLayout(false);
            flpAccount.PerformLayout();
            pnlSide.ResumeLayout(false);
            pnlSide.PerformLayout();
            flowLayoutPanel3.ResumeLayout(false);
            flowLayoutPanel3.PerformLayout();
            flowLayoutPanel4.ResumeLayout(false);
            flowLayoutPanel4.PerformLayout();
            flowLayoutPanel5.ResumeLayout(false);
            flowLayoutPanel5.PerformLayout();
            flpLimit.ResumeLayout(false);
            flpLimit.PerformLayout();
            panel1.ResumeLayout(false);
            flpAuxPrice.ResumeLayout(false);
            flpAuxPrice.PerformLayout();
            panel2.ResumeLayout(false);
            flowLayoutPanel6.ResumeLayout(false);
            flowLayoutPanel6.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Events

        /// <summary>
        /// Raised by btnSubmit_Click only when the draft has no invalid parts.
        /// </summary>
        public event ActionEvent Submitting;
        /// <summary>
        /// Raised by btnClear_Click after the ticket has been reset to a fresh draft.
        /// </summary>
        public event ActionEvent Cleared;

        public delegate void ActionEvent();
        #endregion

        public ResizableTicket() {
            InitializeComponent();

            // Double buffering reduces flicker when the nested panels reflow during a resize.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Hiding the account group makes accountCombo.Visible report false, since Visible
            // follows the parent chain, so GetDraft takes the Hub.Instance.SetAccount path.
            flpAccount.Visible = false;

            if (!DesignMode) {
                TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(LoginComplete);
                // Shows or hides the price editors to match the starting order type, Market,
                // before any contract is chosen.
                UpdatePriceControls();

                //Maybe we've already logged in;  if so, we still need to do these operations
                if (TORLAFENClient.Global.CompleteConnected) {
                    LoginComplete();
                }
            }
        }

        private void LoginComplete() {
        }

        #region UpdateTheUI
        public void UpdatePrices(Contract contract) {
            // Does nothing when there is no contract or no quote yet.
            if (contract == null || contract.CurrentPrice == null) return;
            if (pedLimit.Visible) {
                // A buy takes the ask price and a sell takes the bid, each falling back to the
                // last price when it is 0.
                pedLimit.Price = rbBuy.Checked
                                                       ? (contract.CurrentPrice.AskPrice != 0 ? contract.CurrentPrice.AskPrice : contract.CurrentPrice.LastPrice)
                                                       : (contract.CurrentPrice.BidPrice != 0 ? contract.CurrentPrice.BidPrice : contract.CurrentPrice.LastPrice);
            }

            if (pedAux.Visible) {
                // The second price starts from the same value as the first.
                pedAux.Price = pedLimit.Price;
            }
        }

        private void rbBuySell_Click(object sender, EventArgs e) {
            // Recolours the side panel and reprices the editors, since the side decides whether
            // the ask or the bid is used.
            pnlSide.BackColor = rbBuy.Checked ? Color.LightGreen
                                                                  : rbSell.Checked ? Color.LightSalmon
                                                                              : BackColor;
            UpdatePrices(contractCombo.SelectedValue);
        }

        protected override void OnResize(EventArgs e) {
            Rectangle r = ClientRectangle;
            // Items go side by side when the height is below three radio-button heights, for
            // example 3 × 17 = 51 px. Otherwise they stack top-down when the width cannot fit the
            // contract label and combo next to each other.
            if (r.Height < rbBuy.Height * 3) {
                SwitchLayout(FlowDirection.LeftToRight);
            }else if (ClientRectangle.Width < lbContract.Width + contractCombo.Width + contractCombo.Margin.Left) {
                SwitchLayout(FlowDirection.TopDown);
            }

            base.OnResize(e);
        }

        /// <summary>
        /// Changes only the direct FlowLayoutPanel children, which are the per-field groups. The
        /// outer panel's own direction is set only from the context menu.
        /// </summary>
        private void SwitchLayout(FlowDirection dir) {
            foreach (Control control in flowLayoutPanel.Controls) {
                if (control is FlowLayoutPanel) {
                    (control as FlowLayoutPanel).FlowDirection = dir;
                }
            }
        }

        #endregion


        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e) {
            miLR.Checked = flowLayoutPanel.FlowDirection == FlowDirection.LeftToRight;
            miTD.Checked = flowLayoutPanel.FlowDirection == FlowDirection.TopDown;

            // pnlSide stands for every item group, because SwitchLayout always sets all of them
            // together.
            miItemLR.Checked = pnlSide.FlowDirection == FlowDirection.LeftToRight;
            miItemTD.Checked = pnlSide.FlowDirection == FlowDirection.TopDown;
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            if (e.ClickedItem == miLR) {
                flowLayoutPanel.FlowDirection = FlowDirection.LeftToRight;
            } else if (e.ClickedItem == miTD) {
                flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            } else if (e.ClickedItem == miItemLR) {
                SwitchLayout(FlowDirection.LeftToRight);
            } else if (e.ClickedItem == miItemTD) {
                SwitchLayout(FlowDirection.TopDown);
            }
        }

        /// <summary>
        /// Cached draft shared by GetDraft and Initialize. It is created lazily and replaced by
        /// Initialize.
        /// </summary>
        OrderDraft _Draft = null;

        /// <summary>
        /// Returns a draft with the current ticket settings.
        /// </summary>
        public OrderDraft GetDraft() {
            if (_Draft == null) {
                // In the designer no client exists to create a draft, so null is returned.
                if (DesignMode) return null;
                _Draft = TORLAFENClient.Global.CreateDraft();
            }

            // A ModifyOrderDraft keeps its side, account and contract, which Initialize also locks
            // in the UI. Only the remaining fields are overwritten.
            if (!(_Draft is ModifyOrderDraft)) {
                _Draft.Side = rbSell.Checked ? OrderSide.Sell
                                                : OrderSide.Buy;

                if (accountCombo.Visible) {
                    _Draft.Account = accountCombo.SelectedValue;
                } else {
                    Hub.Instance.SetAccount(_Draft);
                }
                _Draft.Contract = contractCombo.SelectedValue;
            }
            _Draft.Quantity = qtyCombo.Value;
            _Draft.Type = orderTypeCombo.SelectedValue;
            _Draft.Flags = orderFlagsCombo.SelectedValue;
            _Draft.Price = pedLimit.Price;
            _Draft.Price2 = pedAux.Price;

            return _Draft;
        }

        /// <summary>
        /// Initialize the ticket with a draft.
        /// </summary>
        public void Initialize(OrderDraft Draft) {
            _Draft = Draft;
            rbBuy.Checked = _Draft.Side == OrderSide.Buy;
            rbSell.Checked = _Draft.Side == OrderSide.Sell;
            accountCombo.SelectedValue = _Draft.Account;
            qtyCombo.Value = _Draft.Quantity;
            contractCombo.SelectedValue = _Draft.Contract;
            orderTypeCombo.SelectedValue = _Draft.Type;
            orderFlagsCombo.SelectedValue = _Draft.Flags;

            // Modify drafts lock the fields that GetDraft will not write back.
            rbBuy.Enabled = rbSell.Enabled = accountCombo.Enabled = contractCombo.Enabled = !(_Draft is ModifyOrderDraft);

            // Called with null arguments only to reuse its recolour-and-reprice logic.
            rbBuySell_Click(null, null);
            if (_Draft.Contract != null) {
                // Prices are set in three steps. The editors are configured first, then filled
                // from the quote, and finally given the draft's own prices through setParameters.
                UpdatePriceControls();
                UpdatePrices(_Draft.Contract);
                pedLimit.setParameters(_Draft.Contract, _Draft.Price);
                pedAux.setParameters(_Draft.Contract, _Draft.Price2);
            }
        }

        /// <summary>
        /// Use this to find out if the current draft is valid.
        /// </summary>
        public bool IsValid {
            get {
                // Calls GetDraft, so reading this property also copies the current control values
                // into the cached draft.
                return GetDraft().GetInvalidParts() == OrderParts.None;
            }
        }

        private void btnSubmit_Click(object sender, EventArgs e) {
            if (Submitting != null) {
                OrderParts parts = GetDraft().GetInvalidParts();
                if (parts != OrderParts.None) {
                    // Shows the invalid OrderParts value, for example "Check Price", and does not
                    // raise Submitting.
                    MessageBox.Show(string.Format("Check {0}", parts));
                    return;
                }

                Submitting();
            }
        }

        private void btnClear_Click(object sender, EventArgs e) {
            OrderDraft r = GetDraft();
            // The new draft keeps only the account and contract. Side, quantity, type, flags and
            // prices revert to whatever CreateDraft supplies.
            OrderDraft f = TORLAFENClient.Global.CreateDraft();
            f.Account = r.Account;
            f.Contract = r.Contract;

            Initialize(f);

            if (Cleared != null) {
                Cleared();
            }
        }



        private void UpdatePriceControls() {
            int priceCount = 0;
            OrderType type = orderTypeCombo.SelectedValue;

            // A price count of 0 hides both editors, 1 shows only the limit editor, and 2 or more
            // shows both.
            priceCount = OrderDraft.GetPriceCount(type);

            flpLimit.Visible = priceCount > 0;

            Contract contract = contractCombo.SelectedValue;
            // With no contract selected, defaults of tick 1, format 0 and multiplier 0 are used.
            double tickSize = contract == null ? 1 : contract.TickSize;
            int priceFormat = contract == null ? 0 : contract.PriceFormat;
            int multiplier = contract == null ? 0 : contract.PriceMultiplier;

            flpAuxPrice.Visible = priceCount > 1;
            if (flpLimit.Visible) {
                // Reapplies the contract's formatting while keeping the price already entered.
                pedLimit.setParameters(priceFormat, multiplier, tickSize, pedLimit.Price);
            }
            if (flpAuxPrice.Visible) {
                pedAux.setParameters(priceFormat, multiplier, tickSize, pedAux.Price);
                // An empty second price is seeded from the first, so a two-price order does not
                // start at 0.
                if (pedAux.Price == 0) {
                    pedAux.Price = pedLimit.Price;
                }
            }

            // With two prices, the first editor is relabelled "Stop". lblPrice2 keeps its designer
            // text.
            lblPrice.Text = OrderDraft.GetPriceCount(type) > 1 ? "Stop" : "Limit";
        }

        private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e) {
            // The editors are shown or hidden before repricing, because UpdatePrices fills only
            // the visible ones.
            UpdatePriceControls();
            UpdatePrices(contractCombo.SelectedValue);
        }

        private void contractCombo_SelectedValueChanged(object sender, EventArgs e) {
            // Runs the same steps as an order-type change, since a new contract brings a new tick
            // size, format and quote.
            UpdatePriceControls();
            UpdatePrices(contractCombo.SelectedValue);
        }
    }

}
