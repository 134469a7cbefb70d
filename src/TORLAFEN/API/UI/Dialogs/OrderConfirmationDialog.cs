/*
 * Shows a modal dialog that lists order drafts and asks the user to approve them. Confirm is the
 * entry point: it skips the dialog when the caller's flag is off, and otherwise builds the dialog,
 * sets its title, shows it and reports whether OK was pressed. The constructor lays out the
 * controls first, then Init fills the account or allocation-block label and adds one OrderInfo row
 * per draft. The "Do not ask this again" box feeds back into the caller's ref flag.
 */
namespace TORLAFEN.API.UI.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using TORLAFEN.API.Bases;
    using TORLAFEN.API.UI.Controls;
    using TORLAFEN.UI;

    /// <summary>
    /// Order confirmation dialog
    /// </summary>
    public class OrderConfirmationDialog : DialogBase
    {
        /// <summary>
        /// Creates a new order confirmation dialog
        /// </summary>
        /// <param name="orderDrafts">Order drafts</param>
        public OrderConfirmationDialog(params OrderDraft[] orderDrafts)
        {
            // InitializeComponent must run first, because Init writes to lAccount and
            // pnOrderDescription, which only exist once it has created them.
            this.InitializeComponent();
            // Null drafts are dropped, so Init sees only real orders.
            this.Init(TORLAFEN.Tools.ToArray(TORLAFEN.Tools.Where(orderDrafts, draft => draft != null)));
        }

        /// <summary>
        /// Asks user to confirm the orders
        /// </summary>
        /// <param name="confirm">Confirmation</param>
        /// <param name="type">Type</param>
        /// <param name="orderDrafts">Order drafts</param>
        /// <returns>True if orders are confirmed; otherwise False</returns>
        public static bool Confirm(ref bool confirm, string type, params OrderDraft[] orderDrafts)
        {
            // When the caller has turned confirmation off, the orders count as confirmed and no
            // dialog is shown.
            if (!confirm)
            {
                return true;
            }

            // The checkbox is read inside this block, before the dialog is disposed when the block
            // ends.
            using (var dialog = new OrderConfirmationDialog(orderDrafts))
            {
                // A first draft commented "Compound" forces a spread title, whatever type was
                // passed.
                if(orderDrafts != null && orderDrafts.Length > 0 && orderDrafts[0] != null && orderDrafts[0].Comments == "Compound"){
                    type = "spread";
                }
                // With no type the title is the plain "Confirm order"; otherwise the localized
                // type fills the placeholder.
                dialog.Text = string.Format(Resources.Localize(string.IsNullOrEmpty(type) ? "Confirm order" : "Confirm {0} order", Resources.Localize(type)));
                // Only btnOK yields DialogResult.OK. Cancel, or closing the window, gives another
                // result, so the method returns false.
                var confirmed = dialog.ShowDialog() == DialogResult.OK;
                if (confirmed)
                {
                    // The flag changes only on OK. Checking the box makes the caller's flag false,
                    // so later calls return true without showing the dialog. Cancel leaves the
                    // flag as it was, even with the box checked.
                    confirm = !dialog.cbSupress.Checked;
                }
                return confirmed;
            }
        }

        #region Protected methods

        /// <summary>
        /// Initializes new order confirmation dialog
        /// </summary>
        /// <param name="orders">Orders</param>
        protected void Init(OrderDraft[] orders)
        {
            // These settings come before the null check, so they apply even when there are no
            // orders.
            this.StoreParameters = false;
            this.EnsureTopMost = true;

            // With no orders, the label keeps its designer text "Account" and no rows are added.
            if (orders == null || orders.Length == 0) return;

            // ReSharper disable HeuristicUnreachableCode
            this.lAccount.Text = orders[0].AllocationBlock != null ?
                (Resources.Localize("Alloc.Block: {0}", orders[0].AllocationBlock.Name)) :
                Resources.Localize("Account: {0}", new AccountOrBlock(orders[0].Account).DisplayName);
            // ReSharper restore HeuristicUnreachableCode

            for (var i = 0; i < orders.Length; i++)
            {
                // Every order gets a row, but the base object name is shown only on the first and
                // the offset only on the last. A single order shows both.
                var presentBaseObjectName = i == 0;
                var presentOffset = i == orders.Length - 1;
                // For example, with three drafts row 0 shows the base object name, row 2 shows the
                // offset and row 1 shows neither. Rows stack downward because the panel flows
                // top-down with wrapping off.
                this.pnOrderDescription.Controls.Add(new API.UI.Controls.OrderInfo(orders[i], presentBaseObjectName, presentOffset));
            }
        }

        /// <summary>
        /// Disposes dialog
        /// </summary>
        /// <param name="disposing">Indicates whether Dispose() was called or destructor was called</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call, not from the
            // finalizer path, where disposing is false.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds a two-column table. The icon spans rows 0 and 1 in column 0, the account label
        /// and the order panel sit in column 1, and the buttons and the suppression checkbox span
        /// both columns on rows 2 and 3. Layout stays suspended until every control is configured.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OrderConfirmationDialog));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pnlSupress = new Panel();
            this.cbSupress = new CheckBox();
            this.pnlButtons = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.mdIcon = new PictureBox();
            this.lAccount = new Label();
            this.pnOrderDescription = new FlowLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlSupress.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.mdIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pnlSupress, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.pnlButtons, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.mdIcon, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lAccount, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnOrderDescription, 1, 1);
            this.tableLayoutPanel1.Location = new Point(4, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(232, 114);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlSupress
            // 
            this.pnlSupress.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.pnlSupress, 2);
            this.pnlSupress.Controls.Add(this.cbSupress);
            this.pnlSupress.Dock = DockStyle.Bottom;
            this.pnlSupress.Location = new Point(3, 97);
            this.pnlSupress.Name = "pnlSupress";
            this.pnlSupress.Size = new Size(226, 14);
            this.pnlSupress.TabIndex = 16;
            // 
            // cbSupress
            // 
            this.cbSupress.AutoSize = true;
            this.cbSupress.ImeMode = ImeMode.NoControl;
            this.cbSupress.Location = new Point(3, 0);
            this.cbSupress.Name = "cbSupress";
            this.cbSupress.Size = new Size(126, 17);
            this.cbSupress.TabIndex = 0;
            this.cbSupress.Text = "Do not ask this again";
            this.cbSupress.UseVisualStyleBackColor = true;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.SetColumnSpan(this.pnlButtons, 2);
            this.pnlButtons.Controls.Add(this.flowLayoutPanel1);
            this.pnlButtons.Location = new Point(3, 62);
            this.pnlButtons.Margin = new Padding(3, 6, 3, 3);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(226, 29);
            this.pnlButtons.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.None;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.btnOK);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Location = new Point(26, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(174, 29);
            this.flowLayoutPanel1.TabIndex = 16;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(3, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(96, 3);
            this.btnCancel.Margin = new Padding(15, 3, 3, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // mdIcon
            // 
            this.mdIcon.Image = ((Image)(resources.GetObject("mdIcon.Image")));
            this.mdIcon.ImeMode = ImeMode.NoControl;
            this.mdIcon.Location = new Point(3, 3);
            this.mdIcon.Name = "mdIcon";
            this.tableLayoutPanel1.SetRowSpan(this.mdIcon, 2);
            this.mdIcon.Size = new Size(50, 50);
            this.mdIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this.mdIcon.TabIndex = 13;
            this.mdIcon.TabStop = false;
            // 
            // lAccount
            // 
            this.lAccount.AutoSize = true;
            this.lAccount.ImeMode = ImeMode.NoControl;
            this.lAccount.Location = new Point(59, 10);
            this.lAccount.Margin = new Padding(3, 10, 3, 10);
            this.lAccount.Name = "lAccount";
            this.lAccount.Size = new Size(47, 13);
            this.lAccount.TabIndex = 14;
            this.lAccount.Text = "Account";
            // 
            // pnOrderDescription
            // 
            this.pnOrderDescription.AutoSize = true;
            this.pnOrderDescription.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnOrderDescription.FlowDirection = FlowDirection.TopDown;
            this.pnOrderDescription.Location = new Point(56, 33);
            this.pnOrderDescription.Margin = new Padding(0, 0, 10, 0);
            this.pnOrderDescription.Name = "pnOrderDescription";
            this.pnOrderDescription.Size = new Size(0, 0);
            this.pnOrderDescription.TabIndex = 15;
            this.pnOrderDescription.WrapContents = false;
            // 
            // OrderConfirmationDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(261, 135);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OrderConfirmationDialog";
            this.Text = "OrderConfirmationControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlSupress.ResumeLayout(false);
            this.pnlSupress.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.mdIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;

        private TableLayoutPanel tableLayoutPanel1;

        protected Panel pnlSupress;

        protected CheckBox cbSupress;

        protected PictureBox mdIcon;

        protected Label lAccount;

        private Panel pnlButtons;

        /// <summary>
        /// Auto-sizes with GrowAndShrink, as the form does, so the dialog grows to fit however many
        /// OrderInfo rows Init adds.
        /// </summary>
        private FlowLayoutPanel pnOrderDescription;

        private FlowLayoutPanel flowLayoutPanel1;

        private Button btnOK;

        private Button btnCancel;

        #endregion


    }


}
