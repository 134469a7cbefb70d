/*
 * Lets the user pick the account for an Instruction: either one of the application's own accounts
 * from a filtered combo, or an external account made of a spec plus either a firm ID or a clearing
 * house. Execute is the entry point. It checks whether any global account passes the filter and
 * alerts and returns false when nothing could be chosen; otherwise it builds the dialog, shows it
 * modally and calls Fill on OK. The constructor decides which radios are usable, and EnableDisable
 * then keeps the inputs in step with them. OnClosing validates an OK close before Fill reads the
 * fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TORLAFEN.Data;
using TORLAFEN.UI;

using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
    public class AccountSelector : OkCancelDialogBase
    {
        private System.ComponentModel.IContainer components;
        private RadioButton rbTorlafenAccount;
        private RadioButton rbExtAccount;
        private GroupBox groupBox1;
        private TextBox edSpec;
        private RadioButton rbCh;
        private RadioButton rbFirm;
        private Label label1;
        private TORLAFEN.API.UI.Controls.AccountCombo accountCombo;
        private TextBox edFirmID;
        private TORLAFEN.API.UI.Controls.ClearingHouseCombo clearingHouseCombo;

        /// <summary>
        /// A null accountFilter means no own account matched, so only the external radio can be
        /// used and it is preselected.
        /// </summary>
        private AccountSelector(Data.PostAllocationPermission postAllocationPermission, Predicate<Account> accountFilter, bool torlafenOnly)
        {
            InitializeComponent();
            // External accounts are only offered with FULL permission; torlafenOnly below can
            // disable them further.
            rbExtAccount.Enabled = postAllocationPermission == Data.PostAllocationPermission.FULL;
            if (accountFilter != null)
            {
                accountCombo.SetFilter(new PredicateFilter<Account>(accountFilter));
                rbTorlafenAccount.Checked = true;
            }
            else
            {
                rbExtAccount.Checked = true;
                rbTorlafenAccount.Enabled = false;
            }
            // torlafenOnly overrides the permission check and disables external accounts even with
            // FULL permission.
            if (torlafenOnly)
                rbExtAccount.Enabled = false;

            // Must run last: the Enabled changes above raise no CheckedChanged, so without this
            // call the dependent inputs would keep the state set during the Checked assignments.
            EnableDisable();
        }

        /// <summary>
        /// The firm and clearing house radios follow whether the external radio is enabled, not
        /// whether it is checked. Example: with FULL permission and the own account checked, rbFirm
        /// stays enabled and edFirmID is enabled while rbFirm is checked.
        /// </summary>
        private void EnableDisable()
        {
            accountCombo.Enabled = rbTorlafenAccount.Checked;
            rbFirm.Enabled = rbCh.Enabled = rbExtAccount.Enabled;
            clearingHouseCombo.Enabled = rbCh.Checked && rbExtAccount.Enabled;
            edFirmID.Enabled = rbFirm.Checked && rbExtAccount.Enabled;
        }

        public static bool Execute(Instruction instr, Data.PostAllocationPermission postAllocationPermission, Predicate<Account> accountFilter, bool torlafenOnly)
        {
            bool anyAccounts = Tools.Any(TORLAFENClient.Global.Accounts, accountFilter);
            // With no matching own account, the dialog is skipped unless external accounts are
            // allowed: FULL permission and not torlafenOnly.
            if (!anyAccounts && (!(postAllocationPermission == Data.PostAllocationPermission.FULL) || torlafenOnly))
            {
                MessageDialog.AlertLocalized(OwnerStyle.App, "Nothing to add");
                return false;
            }

            // Passing null for the filter when nothing matched makes the constructor disable the
            // own account radio. Example: FULL permission, torlafenOnly false and no match opens
            // the dialog with only the external option.
            using (var accountSelector = new AccountSelector(postAllocationPermission, anyAccounts ? accountFilter : null, torlafenOnly))
            {
                // Fill runs only after an OK close that OnClosing did not cancel.
                bool ret = accountSelector.ShowDialog() == DialogResult.OK;
                if (ret) accountSelector.Fill(instr);
                return ret;
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps the dialog open and focuses the field to fix, so an OK close only
        /// completes with the fields Fill needs.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (DialogResult == DialogResult.OK)
            {
                if (rbTorlafenAccount.Checked && accountCombo.SelectedValue == null)
                {
                    MessageDialog.AlertLocalized(FindForm(), "Please select account");
                    accountCombo.Focus();
                    e.Cancel = true;
                    return;
                }
                if (rbExtAccount.Checked)
                {
                    // Spec is always required, plus either a clearing house or a firm ID. This
                    // checks the field that matches the checked radio, which is the one Fill uses.
                    if (string.IsNullOrEmpty(edSpec.Text.Trim()) || (rbFirm.Checked ? string.IsNullOrEmpty(edFirmID.Text.Trim()) : clearingHouseCombo.SelectedValue == null))
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Please fill out account");
                        edSpec.Focus();
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets either Account or ExternalAccount, never both, and trims the text the same way the
        /// validation did.
        /// </summary>
        private void Fill(Instruction instr)
        {
            if (rbTorlafenAccount.Checked)
            {
                instr.Account = accountCombo.SelectedValue;
                return;
            }
            var spec = edSpec.Text.Trim();
            if (rbFirm.Checked)
                instr.ExternalAccount = new ExtAccount { Spec = spec, FirmID = edFirmID.Text.Trim() };
            else
                instr.ExternalAccount = new ExtAccount { Spec = spec, ClearingHouse = clearingHouseCombo.SelectedValue };
        }

        /// <summary>
        /// Shared CheckedChanged handler for all four radios.
        /// </summary>
        private void rbTorlafenAccount_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisable();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer starts with rbTorlafenAccount and rbFirm checked; the constructor may
        /// override the first of these.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbTorlafenAccount = new RadioButton();
            this.rbExtAccount = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.clearingHouseCombo = new TORLAFEN.API.UI.Controls.ClearingHouseCombo();
            this.edFirmID = new TextBox();
            this.edSpec = new TextBox();
            this.rbCh = new RadioButton();
            this.rbFirm = new RadioButton();
            this.label1 = new Label();
            this.accountCombo = new TORLAFEN.API.UI.Controls.AccountCombo();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(48, 189);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(129, 189);
            // 
            // rbTorlafenAccount
            // 
            this.rbTorlafenAccount.AutoSize = true;
            this.rbTorlafenAccount.Checked = true;
            this.rbTorlafenAccount.Location = new System.Drawing.Point(14, 18);
            this.rbTorlafenAccount.Name = "rbTorlafenAccount";
            this.rbTorlafenAccount.Size = new System.Drawing.Size(71, 17);
            this.rbTorlafenAccount.TabIndex = 2;
            this.rbTorlafenAccount.TabStop = true;
            this.rbTorlafenAccount.Text = "Account: ";
            this.rbTorlafenAccount.UseVisualStyleBackColor = true;
            this.rbTorlafenAccount.CheckedChanged += new EventHandler(this.rbTorlafenAccount_CheckedChanged);
            // 
            // rbExtAccount
            // 
            this.rbExtAccount.AutoSize = true;
            this.rbExtAccount.Location = new System.Drawing.Point(14, 41);
            this.rbExtAccount.Name = "rbExtAccount";
            this.rbExtAccount.Size = new System.Drawing.Size(106, 17);
            this.rbExtAccount.TabIndex = 3;
            this.rbExtAccount.Text = "External Account";
            this.rbExtAccount.UseVisualStyleBackColor = true;
            this.rbExtAccount.CheckedChanged += new EventHandler(this.rbTorlafenAccount_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.clearingHouseCombo);
            this.groupBox1.Controls.Add(this.edFirmID);
            this.groupBox1.Controls.Add(this.edSpec);
            this.groupBox1.Controls.Add(this.rbCh);
            this.groupBox1.Controls.Add(this.rbFirm);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(25, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(216, 107);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // clearingHouseCombo
            // 
            this.clearingHouseCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.clearingHouseCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.clearingHouseCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.clearingHouseCombo.DropDownHeight = 150;
            this.clearingHouseCombo.FormattingEnabled = true;
            this.clearingHouseCombo.IntegralHeight = false;
            this.clearingHouseCombo.Location = new System.Drawing.Point(104, 71);
            this.clearingHouseCombo.Name = "clearingHouseCombo";
            this.clearingHouseCombo.SelectedValue = null;
            this.clearingHouseCombo.Size = new System.Drawing.Size(103, 21);
            this.clearingHouseCombo.TabIndex = 9;
            // 
            // edFirmID
            // 
            this.edFirmID.Location = new System.Drawing.Point(71, 47);
            this.edFirmID.Name = "edFirmID";
            this.edFirmID.Size = new System.Drawing.Size(136, 20);
            this.edFirmID.TabIndex = 6;
            // 
            // edSpec
            // 
            this.edSpec.Location = new System.Drawing.Point(71, 22);
            this.edSpec.Name = "edSpec";
            this.edSpec.Size = new System.Drawing.Size(136, 20);
            this.edSpec.TabIndex = 5;
            // 
            // rbCh
            // 
            this.rbCh.AutoSize = true;
            this.rbCh.Location = new System.Drawing.Point(6, 72);
            this.rbCh.Name = "rbCh";
            this.rbCh.Size = new System.Drawing.Size(100, 17);
            this.rbCh.TabIndex = 4;
            this.rbCh.Text = "Clearing House:";
            this.rbCh.UseVisualStyleBackColor = true;
            this.rbCh.CheckedChanged += new EventHandler(this.rbTorlafenAccount_CheckedChanged);
            // 
            // rbFirm
            // 
            this.rbFirm.AutoSize = true;
            this.rbFirm.Checked = true;
            this.rbFirm.Location = new System.Drawing.Point(6, 48);
            this.rbFirm.Name = "rbFirm";
            this.rbFirm.Size = new System.Drawing.Size(64, 17);
            this.rbFirm.TabIndex = 3;
            this.rbFirm.TabStop = true;
            this.rbFirm.Text = "Firm ID: ";
            this.rbFirm.UseVisualStyleBackColor = true;
            this.rbFirm.CheckedChanged += new EventHandler(this.rbTorlafenAccount_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Spec:";
            // 
            // accountCombo
            // 
            this.accountCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.accountCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.accountCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.accountCombo.DropDownHeight = 150;
            this.accountCombo.FormattingEnabled = true;
            this.accountCombo.IntegralHeight = false;
            this.accountCombo.Location = new System.Drawing.Point(83, 17);
            this.accountCombo.Name = "accountCombo";
            this.accountCombo.SelectedValue = null;
            this.accountCombo.Size = new System.Drawing.Size(149, 21);
            this.accountCombo.TabIndex = 8;
            // 
            // AccountSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(253, 224);
            this.Controls.Add(this.accountCombo);
            this.Controls.Add(this.rbExtAccount);
            this.Controls.Add(this.rbTorlafenAccount);
            this.Controls.Add(this.groupBox1);
            this.Name = "AccountSelector";
            this.Text = "Select Account";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.btOk, 0);
            this.Controls.SetChildIndex(this.btCancel, 0);
            this.Controls.SetChildIndex(this.rbTorlafenAccount, 0);
            this.Controls.SetChildIndex(this.rbExtAccount, 0);
            this.Controls.SetChildIndex(this.accountCombo, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
