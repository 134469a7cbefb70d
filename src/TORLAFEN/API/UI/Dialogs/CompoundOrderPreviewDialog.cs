/*
 * Shows a modal preview of a multi-leg order draft before it is submitted. The caller can skip it
 * through a flag that it holds. Once the form is shown, Init builds one label row per leg.
 * UpdateDescription then fills in the account, the compound type, the signed net price, the
 * optional cost of trade and one line per leg. AdjustSize sizes the window from the two table row
 * counts. While the dialog is open it listens to a global price event and redraws when one of its
 * legs ticks; it stops listening on closing. Submit returns OK, Edit returns Cancel, and
 * Ctrl+Enter clicks Submit.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Panels;
using System.Linq;

namespace TORLAFEN.API.UI.Dialogs
{
    public class CompoundOrderPreviewDialog : DialogBase
    {
        /// <summary>
        /// Shows the preview only while confirm is true; otherwise it returns OK at once. confirm
        /// is rewritten only on Submit, so ticking the suppress box and then pressing Edit keeps
        /// previews on.
        /// </summary>
        public static DialogResult Confirm(ref bool confirm, OrderDraft draft, bool costOfTrade = true, EquityOptionsPrices.EquityPriceRuleHandler priceRule = null)
        {
            if (!confirm)
                return DialogResult.OK;
            
            // Confirm assigns the fields in an object initializer, which runs after the
            // constructor; that is why Init waits for OnShown and is not called from the
            // constructor.
            using (CompoundOrderPreviewDialog d = new CompoundOrderPreviewDialog
                                                      {
                                                          _order = draft,
                                                          _costOfTrade = costOfTrade,
                                                          _priceRule = priceRule
                                                      })
            {
                if (d.ShowDialog() == DialogResult.OK)
                    confirm = !d.cbSupress.Checked;
                // Edit, Esc or the title-bar close give a result other than OK. The caller
                // receives that result, and confirm keeps its old value.
                return d.DialogResult;
            }
        }

        /// <summary>
        /// When this is null, Init and UpdateDescription return early, and the labels keep the text
        /// loaded from resources.
        /// </summary>
        private OrderDraft _order;

        /// <summary>
        /// When false, the cost caption, the cost value and the separator line are hidden, and no
        /// cost is calculated.
        /// </summary>
        private bool _costOfTrade;

        /// <summary>
        /// Passed unchanged to every CalculatePrices call. It may be null, which is the default in
        /// Confirm.
        /// </summary>
        private EquityOptionsPrices.EquityPriceRuleHandler _priceRule;

        private System.ComponentModel.IContainer components;
        protected Label lbOrderDescription;
        protected Label lOrderDescription;
        protected Label lAccount;
        private TableLayoutPanel tlpDescription;
        protected Label lbCostOfTrade;
        private Label lCostOfTrade;
        private Label lNetPrice;
        private TableLayoutPanel tlpLegsDescription;
        private Panel pnlLine;
        protected Panel pnlSupress;
        protected CheckBox cbSupress;
        public Button btnEdit;
        public Panel pnlButtons;
        public Panel panel3;
        public Panel pnlText;
        public Button btnSubmit;
        protected Label lAccountValue;

        /// <summary>
        /// Protected, so an instance comes from Confirm or from a derived class.
        /// </summary>
        protected CompoundOrderPreviewDialog()
        {
            InitializeComponent();
        }

        protected virtual void Init()
        {
            if (_order == null)
                return;

            int rows = _order.CustomCompound.Legs.Count;

            tlpLegsDescription.RowCount = rows;
            tlpLegsDescription.RowStyles.Clear();
            
            // One label per leg, at column 0 of row i. UpdateDescription finds each one with
            // GetControlFromPosition(0, i), so the row count must match Legs.Count.
            for (int i = 0; i < rows; i++)
            {
                // Setting Parent adds the label to the table. The copied padding lines the leg
                // text up with the description caption.
                Label label = new Label
                {
                    AutoSize = true,
                    Parent = tlpLegsDescription,
                    Padding = lbOrderDescription.Padding
                };
                // Each leg row gets its own AutoSize style, so each row takes the height of its
                // label.
                tlpLegsDescription.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                tlpLegsDescription.SetCellPosition(label, new TableLayoutPanelCellPosition(0, i));

            }

            UpdateDescription();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // By this point Confirm's initializer has set _order, so Init sees the draft.
            Init();
            
            pnlButtons.Show();
            // Focus starts on Edit, so a plain Enter cancels. Submitting takes a click or
            // Ctrl+Enter.
            btnEdit.Select();

            // AdjustSize reads tlpLegsDescription.RowCount, so it must run after Init has set the
            // rows.
            AdjustSize();

            // Subscribing after the first draw means a tick only ever redraws a table that is
            // already built.
            TORLAFENClient.Global.OnPriceChanged += GlobalOnPriceChanged;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The global event holds a reference to this dialog. Without this removal, price ticks
            // would keep updating labels after the dialog is disposed.
            TORLAFENClient.Global.OnPriceChanged -= GlobalOnPriceChanged;
            base.OnClosing(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // SizeChanged can fire before InitializeComponent has created the panel.
            if (pnlButtons == null)
                return;

            // Centres the buttons. A width of 400 and a panel of 200 give Left = 100.
            pnlButtons.Left = (Width - pnlButtons.Width) / 2;
        }

        /// <summary>
        /// Each matching tick recomputes every label, not only the line for the leg that changed.
        /// </summary>
        private void GlobalOnPriceChanged(Contract contract, Price price)
        {
            // Only a price change on one of this order's legs triggers a redraw.
            if (_order.CustomCompound.Legs.Contains(leg => leg.Contract.Equals(contract)))
                UpdateDescription();
        }

        private void UpdateDescription()
        {
            if (_order == null)
                return;
            
            // Gives +1 for a buy side and -1 otherwise. It signs both the net price and each leg's
            // shown quantity. For example, a sell of 5 with a leg quantity of 2 shows -10.
            int side = Tools.IsBuySide(_order.Side) ? 1 : -1;
            // The first leg's contract supplies the price formatting and the currency for the
            // whole order.
            CustomCompoundLeg leg0 = _order.CustomCompound.Legs[0];

            // This one test decides three things: the source of the net price, the source of the
            // cost, and whether leg lines get an "@ price" suffix.
            bool fixedPrice = _order.Type == Data.OrderType.Limit;

            // Each leg is priced at its leg quantity times the order quantity. For example, 2 per
            // leg with an order of 5 gives 10.
            var legs = _order.CustomCompound.Legs.Select(leg => new PricerItem 
                                                                {
                                                                    Contract = leg.Contract, 
                                                                    Qty = leg.Quantity * _order.Quantity, 
                                                                    Side = leg.Side
                                                                }).ToList();

            // Limit orders show the entered price. Other order types are repriced from live
            // prices, which is why GlobalOnPriceChanged redraws.
            double price = fixedPrice
                                        ? _order.Price
                                        : EquityOptionsPrices.CalculatePrices(legs, true, _priceRule).Price;

            // The net price is shown signed by order side. A sell limit at 1.50 becomes -1.50,
            // which is labelled Credit and paired with "minus fees".
            price *= side;
            
            // A price of exactly zero counts as Debit.
            var priceLabel = Resources.Localize(price >= 0 ? "Debit" : "Credit");
            var feesLabel = Resources.Localize(price >= 0 ? "plus fees" : "minus fees");
            
            // When both are present, the allocation block takes precedence over the account.
            if (_order.AllocationBlock != null)
            {
                lAccount.Text = Resources.Localize("Alloc.Block");
                lAccountValue.Text = _order.AllocationBlock.Name;
            }
            else
            {
                lAccount.Text = Resources.Localize("Account");
                lAccountValue.Text = new AccountOrBlock(_order.Account).DisplayName;
            }

            lOrderDescription.Text = CustomCompoundOrderPanel.FormatCompoundType(_order.CustomCompound.CompoundType).ExpandCamelCasing();
            lNetPrice.Text = Resources.Localize("Net price: {0}", leg0.Contract.PriceToString(price));
            // Any flags value other than None is appended using the enum's string text.
            if (_order.Flags != Data.OrderFlags.None)
            {
                lNetPrice.Text += " " + _order.Flags;
            }

            // The chained assignment gives all three controls the same visibility.
            pnlLine.Visible = lbCostOfTrade.Visible = lCostOfTrade.Visible = _costOfTrade;
            
            if (_costOfTrade)
            {
                // A limit order's cost comes from CalculateLimitCost with the first leg, the order
                // quantity and the entered price. Other types call CalculatePrices again with
                // false, where the net price used true.
                double cost = fixedPrice
                                  ? EquityOptionsPrices.CalculateLimitCost(leg0.Contract, _order.Quantity, _order.Price)   
                                  : EquityOptionsPrices.CalculatePrices(legs, false, _priceRule).Price;
                
                // Debit or Credit comes from the sign of the net price, so the cost is shown as a
                // magnitude.
                lCostOfTrade.Text = string.Format("{0} {1} {2}", priceLabel, 
                                                  Strings.MoneyToString(leg0.Contract.Currency.Name, Math.Abs(cost)), feesLabel);
            }
            
            // While suspended, the tables do not lay out again after each label change; they lay
            // out when resumed.
            tlpDescription.SuspendLayout();
            tlpLegsDescription.SuspendLayout();
            // The finally block resumes layout even if pricing throws. Otherwise both tables would
            // stay suspended.
            try
            {
                // This matches the row count Init created, so each index finds the label placed at
                // column 0 of that row.
                int c = _order.CustomCompound.Legs.Count;
                for (int i = 0; i < c; i++)
                {
                    CustomCompoundLeg leg = _order.CustomCompound.Legs[i];
                    // The integer value of the order type is the index into OrderTypeFmts.
                    string orderType = Resources.Localize(Strings.OrderTypeFmts[(int)_order.Type], "");
                    // For a limit order no suffix is added. Otherwise each leg shows its own live
                    // price for its own side, followed by the localized order type.
                    string comments = fixedPrice
                                          ? null
                                          : "@ " + leg.Contract.PriceToString(
                                                EquityOptionsPrices.GetPrice(leg.Contract, leg.Side)) + " " + orderType;

                    (tlpLegsDescription.GetControlFromPosition(0, i)).Text = string.Format("{0} {1}{2}",
                                                    (leg.Quantity * side * _order.Quantity), leg.Contract, comments);
                }
            }
            finally
            { 
                // Resumes in the reverse order of suspension, the inner legs table first.
                tlpLegsDescription.ResumeLayout();
                tlpDescription.ResumeLayout();
            }
        }

        /// <summary>
        /// The width is the description table plus a scrollbar width, padding and 20. The height
        /// counts one account-label height per row of (description rows + leg rows - 5). For
        /// example, 7 description rows and 3 legs give 5 label heights. The button, suppress and
        /// caption heights are then added.
        /// </summary>
        private void AdjustSize()
        {
            int hPadding = TORLAFEN.UI.Tools.WindowBorderPadding * 2 + tlpDescription.Padding.Horizontal;
            int w = tlpDescription.Width + SystemInformation.VerticalScrollBarWidth + hPadding + 20;
            int h = lAccount.Height * (tlpDescription.RowCount + tlpLegsDescription.RowCount - 5) + tlpDescription.Padding.Vertical;
            h += pnlSupress.Height + pnlButtons.Height + SystemInformation.CaptionHeight + hPadding + SystemInformation.Border3DSize.Height * 2;
            // Keeps the current position and changes only the size.
            SetBounds(Left, Top, w, h);
        }

        /// <summary>
        /// Wired to KeyDown in InitializeComponent. KeyPreview is turned on there as well.
        /// </summary>
        private void CompoundOrderPreviewDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Ctrl+Enter before the focused button does. Handled
            // stops the key from going any further.
            if (e.Control && e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                // The click closes the form with OK, because btnSubmit's DialogResult is OK.
                btnSubmit.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Submit is set to OK and Edit to Cancel. The legs table sits at column 2, row 2 of the
        /// description table and spans two rows. Text, sizes and positions come from the resource
        /// file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundOrderPreviewDialog));
            this.lbOrderDescription = new Label();
            this.lOrderDescription = new Label();
            this.lAccount = new Label();
            this.lbCostOfTrade = new Label();
            this.lCostOfTrade = new Label();
            this.lNetPrice = new Label();
            this.tlpLegsDescription = new TableLayoutPanel();
            this.pnlLine = new Panel();
            this.tlpDescription = new TableLayoutPanel();
            this.lAccountValue = new Label();
            this.pnlSupress = new Panel();
            this.cbSupress = new CheckBox();
            this.btnSubmit = new Button();
            this.btnEdit = new Button();
            this.pnlButtons = new Panel();
            this.panel3 = new Panel();
            this.pnlText = new Panel();
            this.tlpDescription.SuspendLayout();
            this.pnlSupress.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlText.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbOrderDescription
            // 
            resources.ApplyResources(this.lbOrderDescription, "lbOrderDescription");
            this.lbOrderDescription.Name = "lbOrderDescription";
            // 
            // lOrderDescription
            // 
            resources.ApplyResources(this.lOrderDescription, "lOrderDescription");
            this.lOrderDescription.Name = "lOrderDescription";
            // 
            // lAccount
            // 
            resources.ApplyResources(this.lAccount, "lAccount");
            this.lAccount.Name = "lAccount";
            // 
            // lbCostOfTrade
            // 
            resources.ApplyResources(this.lbCostOfTrade, "lbCostOfTrade");
            this.lbCostOfTrade.Name = "lbCostOfTrade";
            // 
            // lCostOfTrade
            // 
            resources.ApplyResources(this.lCostOfTrade, "lCostOfTrade");
            this.lCostOfTrade.Name = "lCostOfTrade";
            // 
            // lNetPrice
            // 
            resources.ApplyResources(this.lNetPrice, "lNetPrice");
            this.lNetPrice.Name = "lNetPrice";
            // 
            // tlpLegsDescription
            // 
            resources.ApplyResources(this.tlpLegsDescription, "tlpLegsDescription");
            this.tlpLegsDescription.Name = "tlpLegsDescription";
            this.tlpDescription.SetRowSpan(this.tlpLegsDescription, 2);
            // 
            // pnlLine
            // 
            this.pnlLine.BorderStyle = BorderStyle.FixedSingle;
            this.tlpDescription.SetColumnSpan(this.pnlLine, 2);
            resources.ApplyResources(this.pnlLine, "pnlLine");
            this.pnlLine.Name = "pnlLine";
            // 
            // tlpDescription
            // 
            resources.ApplyResources(this.tlpDescription, "tlpDescription");
            this.tlpDescription.Controls.Add(this.lbOrderDescription, 1, 2);
            this.tlpDescription.Controls.Add(this.lOrderDescription, 1, 3);
            this.tlpDescription.Controls.Add(this.lAccount, 1, 1);
            this.tlpDescription.Controls.Add(this.lbCostOfTrade, 1, 6);
            this.tlpDescription.Controls.Add(this.lCostOfTrade, 2, 6);
            this.tlpDescription.Controls.Add(this.lNetPrice, 2, 4);
            this.tlpDescription.Controls.Add(this.tlpLegsDescription, 2, 2);
            this.tlpDescription.Controls.Add(this.pnlLine, 1, 5);
            this.tlpDescription.Controls.Add(this.lAccountValue, 2, 1);
            this.tlpDescription.Name = "tlpDescription";
            // 
            // lAccountValue
            // 
            resources.ApplyResources(this.lAccountValue, "lAccountValue");
            this.lAccountValue.Name = "lAccountValue";
            // 
            // pnlSupress
            // 
            resources.ApplyResources(this.pnlSupress, "pnlSupress");
            this.pnlSupress.Controls.Add(this.cbSupress);
            this.pnlSupress.Name = "pnlSupress";
            // 
            // cbSupress
            // 
            resources.ApplyResources(this.cbSupress, "cbSupress");
            this.cbSupress.Name = "cbSupress";
            this.cbSupress.UseVisualStyleBackColor = true;
            // 
            // btnSubmit
            // 
            this.btnSubmit.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnSubmit, "btnSubmit");
            this.btnSubmit.Name = "btnSubmit";
            // 
            // btnEdit
            // 
            this.btnEdit.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSubmit);
            this.pnlButtons.Controls.Add(this.btnEdit);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pnlButtons);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.tlpDescription);
            resources.ApplyResources(this.pnlText, "pnlText");
            this.pnlText.Name = "pnlText";
            // 
            // CompoundOrderPreviewDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlText);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pnlSupress);
            this.KeyPreview = true;
            this.Name = "CompoundOrderPreviewDialog";
            this.StoreParameters = false;
            this.KeyDown += new KeyEventHandler(this.CompoundOrderPreviewDialog_KeyDown);
            this.tlpDescription.ResumeLayout(false);
            this.tlpDescription.PerformLayout();
            this.pnlSupress.ResumeLayout(false);
            this.pnlSupress.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
