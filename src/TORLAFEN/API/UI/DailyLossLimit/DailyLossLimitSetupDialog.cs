/*
 * Edits the daily loss monitoring settings of one account at a time. InitializeDialog loads a
 * config into the controls and into a list of cloned rules. The rule buttons add, remove, reset
 * and test rules in that list. ApplyConfig, run by Apply or by closing with OK, writes controls
 * and rules back into the config and hands it to the caller's callback. Picking another account
 * swaps the dialog to that account's config from DailyLossManager. While the form is open, account
 * summary events drive a balance warning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.FilterEditor;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Controls;
using BRIRETO.Filtering.Conditions;
using System.ComponentModel;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    /// <summary>
    /// Settings dialog for one account's daily loss monitoring. Edits stay in the controls and a
    /// cloned rule list until ApplyConfig writes them back into the shared DailyLossConfig and
    /// passes it to the apply callback.
    /// </summary>
    public class DailyLossLimitSetupDialog : DialogBase
    {
        /// <summary>
        /// The config being edited. It is replaced whenever another account is picked, so
        /// ApplyConfig always writes to the config of the account now shown.
        /// </summary>
        private DailyLossConfig _dailyLossConfig;
        /// <summary>
        /// The caller's callback, run at the end of every ApplyConfig with the same config instance
        /// that was edited.
        /// </summary>
        private Action<DailyLossConfig> _applyConfig;

        /// <summary>
        /// Holds contextMenuStripLog, which is created with this container; Dispose releases it
        /// through this field.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.DateTimePicker cbDateFrom;
        private System.Windows.Forms.DateTimePicker cbDateTo;
        private System.Windows.Forms.DateTimePicker cbTimeFrom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chbDateInterval;
        private System.Windows.Forms.CheckBox chbTimeInterval;
        private System.Windows.Forms.GroupBox gbDDL;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.RadioButton rbIntervals;
        private System.Windows.Forms.RadioButton rbAllways;
        private System.Windows.Forms.GroupBox gbIntervals;
        private System.Windows.Forms.CheckBox chbMonitoringEnabled;
        private System.Windows.Forms.Label lbMonitoringState;
        private System.Windows.Forms.Panel pnTimeInterval;
        private System.Windows.Forms.Panel pnDateInterval;
        private System.Windows.Forms.DateTimePicker cbTimeTo;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripLog;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.Label lbWarningText;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.GroupBox gbLog;
        private System.Windows.Forms.TextBox edLog;
        private System.Windows.Forms.GroupBox gbActions;
        private System.Windows.Forms.Button btTest;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btAdd;
        private DailyLossRuleListView lvdailyLossRules;
        private System.Windows.Forms.Label label1;
        private TORLAFEN.API.UI.Controls.AccountCombo accountCombo;
        private System.Windows.Forms.Button btApply;
        private System.Windows.Forms.Button btResetAll;
        private System.Windows.Forms.Button btReset;
        private System.Windows.Forms.ListView lvNewRule;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private TORLAFEN.UI.FilterEditor.CaseBox cbField;
        private TORLAFEN.UI.FilterEditor.CaseBox cbOperand;
        private TORLAFEN.UI.FilterEditor.CaseBox cbActions;
        private System.Windows.Forms.NumericUpDown edValue;
        private System.Windows.Forms.CheckBox chbAlert;
        private System.Windows.Forms.FlowLayoutPanel pnFlow;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColumnHeader columnHeader3;

        /// <summary>
        /// Both labels are localized once, when the dialog is constructed, and are swapped by
        /// chbMonitoringEnabled_CheckedChanged.
        /// </summary>
        private string MonitoringEnabledLabel = Resources.Localize("(Monitoring Enabled)");
        private string MonitoringDisabledLabel = Resources.Localize("(Monitoring Disabled)");
        /// <summary>
        /// Template alert for new rules. chbAlert edits it, and btAdd_Click copies it into each
        /// rule, so edits made for one rule carry over to the next.
        /// </summary>
        DailyLossAlert _newAlert = new DailyLossAlert();

        public DailyLossLimitSetupDialog(DailyLossConfig dailyLossConfig, Action<DailyLossConfig> applyConfig)
        {
            // The controls must exist before InitializeDialog writes config values into them.
            InitializeComponent();
            _applyConfig = applyConfig;
            InitializeDialog(dailyLossConfig);

            // This filter description is used only to list the TotalBalance fields and operations
            // for the new-rule combos.
            FilterDescription<TotalBalance> fd = new FilterDescription<TotalBalance>();
            // One condition is added so that Conditions[0] exists for the field and operation
            // lists read just below.
            fd.Conditions.Add(fd.ColumnProvider.First.CreateCondition(fd));

            // Only the holders that are IColumn<TotalBalance> are offered as fields. cbField's
            // text is later passed to the rule condition as typed in this combo.
            cbField.AddCases(new List<IColumn<TotalBalance>>(Tools.OfType<IColumn<TotalBalance>>(fd.Conditions[0].GetOneTypeFieldHolders(true))));

            // Operation texts are added as plain strings, and btAdd_Click passes cbOperand.Text on
            // unchanged.
            foreach (Operation op in fd.Conditions[0].Operations)
                cbOperand.Items.Add(op.Text);

            cbActions.AddCases(Enum<DailyLossAction>.GetValues());
            // SelectionChangeCommitted fires only on a user choice, so this default does not
            // trigger the None handling in cbActions_SelectionChangeCommitted.
            cbActions.SelectedItem = DailyLossAction.AlertOnly;
        }

        /// <summary>
        /// Runs from the constructor and again on every account switch, so each step overwrites
        /// what the previous account left in the controls.
        /// </summary>
        private void InitializeDialog(DailyLossConfig dailyLossConfig)
        {
            _dailyLossConfig = dailyLossConfig;

            // Setting Checked raises the CheckedChanged handlers only when the value actually
            // changes. They enable or disable the matching groups and panels.
            chbMonitoringEnabled.Checked = _dailyLossConfig.IsMonitoring;
            rbAllways.Checked = _dailyLossConfig.IsAllwaysActive;
            // Clearing one radio button does not check its sibling, so rbIntervals is set
            // explicitly to keep exactly one checked.
            rbIntervals.Checked = !rbAllways.Checked;
            chbDateInterval.Checked = _dailyLossConfig.UseDateInterval;
            chbTimeInterval.Checked = _dailyLossConfig.UseTimeInterval;
            SetDateTimeValue(cbDateFrom, _dailyLossConfig.DateInterval.Start);
            SetDateTimeValue(cbDateTo, _dailyLossConfig.DateInterval.End);
            SetDateTimeValue(cbTimeFrom, _dailyLossConfig.TimeInterval.Start);
            SetDateTimeValue(cbTimeTo, _dailyLossConfig.TimeInterval.End);

            // The list is cleared first because this method also runs on account switches, and
            // rules from the previous account must not remain.
            lvdailyLossRules.List.Clear();
            foreach (DailyLossRule rule in _dailyLossConfig.Rules)
            {
                // Rules are cloned so that Cancel leaves the config's rules untouched. ApplyConfig
                // later replaces the config's rules with these clones.
                lvdailyLossRules.List.Add(rule.Clone() as DailyLossRule);
            }

            // Runs before the combos are filled on the first call, so btAdd starts disabled while
            // cbField and cbOperand are empty.
            CheckButtonsStatus();
            accountCombo.Text = _dailyLossConfig.AccountKey;
            // The log is copied as text. The Clear menu item only empties this text box; the shown
            // code does not touch LogBoard.
            edLog.Text = _dailyLossConfig.LogBoard.ToString();
            lbWarningText.Text = "";
            // Runs the balance check once now, without waiting for the next summary event. The
            // null currency is never read by the handler.
            Global_OnAccountSummaryChanged(_dailyLossConfig.Account, null);
            UpdateTriggeredRules();
        }

        /// <summary>
        /// Public, so it can be called while the dialog is open. For example, with three rules of
        /// which two are triggered, the button reads "Reset (2)" and is enabled.
        /// </summary>
        public void UpdateTriggeredRules()
        {
            int triggered = 0;
            foreach (DailyLossRule rule in lvdailyLossRules.List)
                triggered += rule.IsTriggered() ? 1 : 0;

            // The button label shows how many rules are currently triggered, and the button is
            // disabled at zero.
            btResetAll.Text = Resources.Localize("Reset ({0})", triggered);
            btResetAll.Enabled = triggered>0;

            // Redraws the rows so that their triggered state matches the counts just computed.
            lvdailyLossRules.RefreshList();
            // Reset applies only to a selected rule that is triggered.
            btReset.Enabled = lvdailyLossRules.SelectedObject != null && lvdailyLossRules.SelectedObject.IsTriggered();
        }

        /// <summary>
        /// Also called directly from InitializeDialog with the config's own account, so the first
        /// check passes and only the date and null checks can stop it.
        /// </summary>
        void Global_OnAccountSummaryChanged(Account Account, Currency Currency)
        {
            // There is nothing to check for another account's summary, for a config with no
            // account, or once today's net liquidation day is set.
            if (Account != _dailyLossConfig.Account || _dailyLossConfig.CurrentNetLiqDay == DateTime.Today || _dailyLossConfig.Account == null)
                return;
            // While the balance is not valid, the warning stays, and each summary event for this
            // account checks again.
            if (!_dailyLossConfig.IsBalanceValid())
                lbWarningText.Text = Resources.Localize("Warning! Wait for the balance recalculation before setting the Risk Monitor filter");
            else
            {
                lbWarningText.Text = "";
                // Once the balance is valid, the handler detaches itself and the warning is not
                // re-evaluated again.
                TORLAFENClient.Global.OnAccountSummaryChanged -= Global_OnAccountSummaryChanged;
            }
        }

        /// <summary>
        /// Used for all four pickers. The time pickers receive full DateTime values and show only
        /// the time because of their Time format.
        /// </summary>
        void SetDateTimeValue(DateTimePicker picker, DateTime value)
        {
            // Setting DateTimePicker.Value outside MinimumDateTime..MaximumDateTime throws
            // ArgumentOutOfRangeException, so stored values are clamped first. DateTime.MinValue,
            // for example, becomes the picker minimum.
            if (value < DateTimePicker.MinimumDateTime)
                value = DateTimePicker.MinimumDateTime;
            if (value > DateTimePicker.MaximumDateTime)
                value = DateTimePicker.MaximumDateTime;
            picker.Value = value;
        }

        private void chbMonitoringEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling gbDDL also disables every control inside it, including the intervals, the
            // rule editor, the rule list and the log.
            gbDDL.Enabled = chbMonitoringEnabled.Checked;
            lbMonitoringState.Text = chbMonitoringEnabled.Checked ? MonitoringEnabledLabel : MonitoringDisabledLabel;
        }

        private void chbDateInterval_CheckedChanged(object sender, EventArgs e)
        {
            // Only enables or disables the pickers. ApplyConfig saves their values whether or not
            // the box is checked.
            pnDateInterval.Enabled = chbDateInterval.Checked;
        }

        private void chbTimeInterval_CheckedChanged(object sender, EventArgs e)
        {
            pnTimeInterval.Enabled = chbTimeInterval.Checked;
        }

        /// <summary>
        /// Wired to the CheckedChanged of both radio buttons. It reads rbIntervals either way, so
        /// whichever one fires, the group state matches the selection.
        /// </summary>
        private void rbIntervals_CheckedChanged(object sender, EventArgs e)
        {
            gbIntervals.Enabled = rbIntervals.Checked;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Attached here and detached in FormClosing, so the global event does not keep calling
            // a closed dialog.
            TORLAFENClient.Global.OnAccountSummaryChanged += Global_OnAccountSummaryChanged;
        }

        private void DailyLossLimitSetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removed before any apply step, so no summary event can reach the handler while the
            // form closes.
            TORLAFENClient.Global.OnAccountSummaryChanged -= Global_OnAccountSummaryChanged;
            // Only OK applies on close. Cancel does not undo anything already written by btApply.
            if (DialogResult == DialogResult.OK)
            {
                ApplyConfig();
            }
        }

        /// <summary>
        /// Called by btApply and by FormClosing with OK. Since rules are shared after the first
        /// call, a second call adds the same objects again after clearing, without creating
        /// duplicates.
        /// </summary>
        private void ApplyConfig()
        {
            _dailyLossConfig.IsMonitoring = chbMonitoringEnabled.Checked;
            _dailyLossConfig.UseDateInterval = chbDateInterval.Checked;
            _dailyLossConfig.UseTimeInterval = chbTimeInterval.Checked;
            // Interval mode with neither the date nor the time box checked is stored as always
            // active, so an interval mode with no interval is never saved.
            _dailyLossConfig.IsAllwaysActive = rbAllways.Checked || (!_dailyLossConfig.UseDateInterval && !_dailyLossConfig.UseTimeInterval);
            _dailyLossConfig.DateInterval.Start = cbDateFrom.Value;
            // The end date is widened to the last tick of the picked day, so that whole day is
            // covered. A picker value at 00:00 becomes 23:59:59.9999999 of the same day.
            _dailyLossConfig.DateInterval.End = cbDateTo.Value.Date.AddDays(1).AddTicks(-1);
            // The time pickers carry a date part as well, and it is stored unchanged with the
            // time.
            _dailyLossConfig.TimeInterval.Start = cbTimeFrom.Value;
            _dailyLossConfig.TimeInterval.End = cbTimeTo.Value;
            _dailyLossConfig.Rules.Clear();
            // After this, the config and the list view hold the same rule objects. Later edits in
            // the dialog reach the config's rules directly.
            _dailyLossConfig.Rules.AddRange(lvdailyLossRules.List);
            _applyConfig(_dailyLossConfig);
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            edLog.Clear();
        }

        private void btTest_Click(object sender, EventArgs e)
        {
            // The test form gets the dialog's own rule list, not the config's, so it covers rules
            // that have not been applied yet.
            new AutoLiquidationTestForm(lvdailyLossRules.List).ShowDialog();
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            // Nothing is added while the field or operand is empty. CheckButtonsStatus also
            // disables btAdd in that case.
            if (String.IsNullOrEmpty(cbField.Text) || String.IsNullOrEmpty(cbOperand.Text))
                return;

            DailyLossRule r = new DailyLossRule();
            // edValue.Value.ToString() formats the threshold as text using the current culture.
            r.Condition.Add(cbField.Text, cbOperand.Text, edValue.Value.ToString());
            // Each rule gets its own copy of the alert, so _newAlert can serve as the template for
            // later rules.
            r.Alert = _newAlert.Clone() as DailyLossAlert;
            // The cast needs a selection in cbActions. The constructor sets AlertOnly, and a
            // DropDownList cannot be emptied by typing.
            r.Action = (DailyLossAction)cbActions.SelectedItem;

            // The new rule lives only in the dialog list until ApplyConfig copies the list into
            // the config.
            lvdailyLossRules.List.Add(r);
            // Enables Test once the list has a rule. The triggered count is left as it is, because
            // a new rule is not triggered yet.
            CheckButtonsStatus();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // With no selection, nothing is removed, but both refresh calls still run.
            if (lvdailyLossRules.SelectedObject != null)
                lvdailyLossRules.List.Remove(lvdailyLossRules.SelectedObject);

            CheckButtonsStatus();
            // Recounts the triggered rules, so removing a triggered rule lowers the Reset All
            // count.
            UpdateTriggeredRules();
        }

        private void dailyLossRuleListView_OnSelectedObjectChanged(DailyLossRule value)
        {
            CheckButtonsStatus();
        }

        /// <summary>
        /// Called after every change that can affect the buttons: text and selection changes in the
        /// field and operand combos, list selection changes, and adding or removing rules.
        /// </summary>
        private void CheckButtonsStatus()
        {
            btAdd.Enabled = !String.IsNullOrEmpty(cbField.Text) && !String.IsNullOrEmpty(cbOperand.Text);
            // Test needs at least one rule in the list.
            btTest.Enabled = lvdailyLossRules.List.Count > 0;
            btRemove.Enabled = lvdailyLossRules.SelectedObject != null;
            // Matches the btReset rule in UpdateTriggeredRules, so both paths agree about when
            // Reset is enabled.
            btReset.Enabled = lvdailyLossRules.SelectedObject != null && lvdailyLossRules.SelectedObject.IsTriggered();
        }

        private void dailyLossRuleListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckButtonsStatus();
        }

        private void accountCombo1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null value, meaning no account is selected, leaves the current config and controls
            // unchanged.
            Account Account = accountCombo.SelectedValue;

            if (Account != null)
            {
                DailyLossConfig newconfig = DailyLossManager.Instance.GetOrCreateDailyLossConfig(Account);
                // Switching accounts reloads every control and the rule list from that account's
                // config. Unapplied edits for the previous account are dropped.
                InitializeDialog(newconfig);
            }
        }

        /// <summary>
        /// Applies without closing. Cancel afterwards does not roll this back.
        /// </summary>
        private void btApply_Click(object sender, EventArgs e)
        {
            ApplyConfig();
        }

        private void btResetAll_Click(object sender, EventArgs e)
        {
            // After an apply, these are the config's own rule objects, so the reset reaches the
            // config at once. Before any apply, only the clones are reset.
            foreach (DailyLossRule rule in lvdailyLossRules.List)
            {
                rule.Reset();
            }
            UpdateTriggeredRules();
        }

        private void btReset_Click(object sender, EventArgs e)
        {
            // Runs only when a rule is selected. The count and the buttons are refreshed
            // afterwards in either case.
            if (lvdailyLossRules.SelectedObject != null)
                lvdailyLossRules.SelectedObject.Reset();
            UpdateTriggeredRules();
        }

        private void lvNewRule_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // While dragging, the editor under column i grows by the same delta. Widening the
            // column from 100 to 120 adds 20 to the control. This relies on pnFlow.Controls being
            // in the same order as lvNewRule.Columns.
            pnFlow.Controls[e.ColumnIndex].Width += e.NewWidth - lvNewRule.Columns[e.ColumnIndex].Width;
        }

        /// <summary>
        /// pnFlow holds cbField, cbOperand, edValue, cbActions and chbAlert, in that order,
        /// matching the five columns. For example, a 120-pixel column with a horizontal margin of 6
        /// gives a 114-pixel control.
        /// </summary>
        private void lvNewRule_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // After the drag, the width is set exactly so the control plus its horizontal margin
            // fills the column.
            pnFlow.Controls[e.ColumnIndex].Width = lvNewRule.Columns[e.ColumnIndex].Width 
                - pnFlow.Controls[e.ColumnIndex].Margin.Horizontal;
        }

        /// <summary>
        /// Also wired to the SelectedIndexChanged of cbField and cbOperand, and to cbOperand's
        /// TextChanged, so btAdd follows both combos.
        /// </summary>
        private void cbField_TextChanged(object sender, EventArgs e)
        {
            CheckButtonsStatus();
        }

        private void chbAlert_CheckedChanged(object sender, EventArgs e)
        {
            // Only checking the box opens the editor. Unchecking leaves _newAlert as it is, and
            // btAdd_Click copies it whatever the box state.
            if (chbAlert.Checked)
                AlertDialog.EditAlert(_newAlert);
        }

        /// <summary>
        /// Other actions leave chbAlert as it is. Choosing None when the box is already checked
        /// opens nothing.
        /// </summary>
        private void cbActions_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Choosing None checks the alert box. If the box was unchecked, this opens the alert
            // editor through chbAlert_CheckedChanged.
            if ((DailyLossAction)cbActions.SelectedItem == DailyLossAction.None)
                chbAlert.Checked = true;
        }

        /// <summary>
        /// Child controls are disposed by the base form. This only adds the components container,
        /// which holds the log context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, applies localized layout and text from the form's resources,
        /// nests them and wires their handlers. The initial states set here, such as rbAllways,
        /// chbDateInterval and chbMonitoringEnabled being checked, are overwritten by
        /// InitializeDialog. btOk and btCancel carry DialogResult values that close the form, and
        /// FormClosing reads that result. CancelButton maps Escape to btCancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DailyLossLimitSetupDialog));
            this.cbDateFrom = new System.Windows.Forms.DateTimePicker();
            this.cbDateTo = new System.Windows.Forms.DateTimePicker();
            this.cbTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chbDateInterval = new System.Windows.Forms.CheckBox();
            this.chbTimeInterval = new System.Windows.Forms.CheckBox();
            this.gbDDL = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.pnFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.cbField = new TORLAFEN.UI.FilterEditor.CaseBox();
            this.cbOperand = new TORLAFEN.UI.FilterEditor.CaseBox();
            this.edValue = new System.Windows.Forms.NumericUpDown();
            this.cbActions = new TORLAFEN.UI.FilterEditor.CaseBox();
            this.chbAlert = new System.Windows.Forms.CheckBox();
            this.lvNewRule = new System.Windows.Forms.ListView();
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btReset = new System.Windows.Forms.Button();
            this.btResetAll = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.btTest = new System.Windows.Forms.Button();
            this.lvdailyLossRules = new DailyLossRuleListView();
            this.rbIntervals = new System.Windows.Forms.RadioButton();
            this.rbAllways = new System.Windows.Forms.RadioButton();
            this.gbIntervals = new System.Windows.Forms.GroupBox();
            this.pnTimeInterval = new System.Windows.Forms.Panel();
            this.cbTimeTo = new System.Windows.Forms.DateTimePicker();
            this.pnDateInterval = new System.Windows.Forms.Panel();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.chbMonitoringEnabled = new System.Windows.Forms.CheckBox();
            this.lbMonitoringState = new System.Windows.Forms.Label();
            this.lbWarningText = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.gbLog = new System.Windows.Forms.GroupBox();
            this.edLog = new System.Windows.Forms.TextBox();
            this.contextMenuStripLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbActions = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btApply = new System.Windows.Forms.Button();
            this.accountCombo = new TORLAFEN.API.UI.Controls.AccountCombo();
            this.gbDDL.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbLog.SuspendLayout();
            this.contextMenuStripLog.SuspendLayout();
            this.gbActions.SuspendLayout();
            this.pnFlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edValue)).BeginInit();
            this.gbIntervals.SuspendLayout();
            this.pnTimeInterval.SuspendLayout();
            this.pnDateInterval.SuspendLayout();
            this.SuspendLayout();
            //
            // cbDateFrom
            //
            resources.ApplyResources(this.cbDateFrom, "cbDateFrom");
            this.cbDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.cbDateFrom.Name = "cbDateFrom";
            //
            // cbDateTo
            //
            resources.ApplyResources(this.cbDateTo, "cbDateTo");
            this.cbDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.cbDateTo.Name = "cbDateTo";
            //
            // cbTimeFrom
            //
            resources.ApplyResources(this.cbTimeFrom, "cbTimeFrom");
            this.cbTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.cbTimeFrom.Name = "cbTimeFrom";
            this.cbTimeFrom.ShowUpDown = true;
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // label4
            //
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            //
            // label5
            //
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            //
            // label6
            //
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            //
            // chbDateInterval
            //
            resources.ApplyResources(this.chbDateInterval, "chbDateInterval");
            this.chbDateInterval.Checked = true;
            this.chbDateInterval.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbDateInterval.Name = "chbDateInterval";
            this.chbDateInterval.UseVisualStyleBackColor = true;
            this.chbDateInterval.CheckedChanged += new System.EventHandler(this.chbDateInterval_CheckedChanged);
            //
            // chbTimeInterval
            //
            resources.ApplyResources(this.chbTimeInterval, "chbTimeInterval");
            this.chbTimeInterval.Name = "chbTimeInterval";
            this.chbTimeInterval.UseVisualStyleBackColor = true;
            this.chbTimeInterval.CheckedChanged += new System.EventHandler(this.chbTimeInterval_CheckedChanged);
            //
            // gbDDL
            //
            resources.ApplyResources(this.gbDDL, "gbDDL");
            this.gbDDL.Controls.Add(this.panel1);
            this.gbDDL.Controls.Add(this.rbIntervals);
            this.gbDDL.Controls.Add(this.rbAllways);
            this.gbDDL.Controls.Add(this.gbIntervals);
            this.gbDDL.Name = "gbDDL";
            this.gbDDL.TabStop = false;
            //
            // panel1
            //
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.gbLog);
            this.panel1.Controls.Add(this.gbActions);
            this.panel1.Name = "panel1";
            //
            // splitter1
            //
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            //
            // gbLog
            //
            this.gbLog.Controls.Add(this.edLog);
            resources.ApplyResources(this.gbLog, "gbLog");
            this.gbLog.Name = "gbLog";
            this.gbLog.TabStop = false;
            //
            // edLog
            //
            resources.ApplyResources(this.edLog, "edLog");
            this.edLog.BackColor = System.Drawing.SystemColors.Window;
            this.edLog.ContextMenuStrip = this.contextMenuStripLog;
            this.edLog.Name = "edLog";
            this.edLog.ReadOnly = true;
            //
            // contextMenuStripLog
            //
            this.contextMenuStripLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.contextMenuStripLog.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStripLog, "contextMenuStripLog");
            //
            // clearToolStripMenuItem
            //
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            //
            // gbActions
            //
            this.gbActions.Controls.Add(this.label2);
            this.gbActions.Controls.Add(this.pnFlow);
            this.gbActions.Controls.Add(this.lvNewRule);
            this.gbActions.Controls.Add(this.btReset);
            this.gbActions.Controls.Add(this.btResetAll);
            this.gbActions.Controls.Add(this.btRemove);
            this.gbActions.Controls.Add(this.btAdd);
            this.gbActions.Controls.Add(this.btTest);
            this.gbActions.Controls.Add(this.lvdailyLossRules);
            resources.ApplyResources(this.gbActions, "gbActions");
            this.gbActions.MinimumSize = new System.Drawing.Size(0, 108);
            this.gbActions.Name = "gbActions";
            this.gbActions.TabStop = false;
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // pnFlow
            //
            resources.ApplyResources(this.pnFlow, "pnFlow");
            this.pnFlow.Controls.Add(this.cbField);
            this.pnFlow.Controls.Add(this.cbOperand);
            this.pnFlow.Controls.Add(this.edValue);
            this.pnFlow.Controls.Add(this.cbActions);
            this.pnFlow.Controls.Add(this.chbAlert);
            this.pnFlow.Name = "pnFlow";
            //
            // cbField
            //
            this.cbField.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbField.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.cbField, "cbField");
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Name = "cbField";
            this.cbField.TextChanged += new System.EventHandler(this.cbField_TextChanged);
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_TextChanged);
            //
            // cbOperand
            //
            this.cbOperand.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbOperand.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.cbOperand, "cbOperand");
            this.cbOperand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperand.FormattingEnabled = true;
            this.cbOperand.Name = "cbOperand";
            this.cbOperand.TextChanged += new System.EventHandler(this.cbField_TextChanged);
            this.cbOperand.SelectedIndexChanged += new System.EventHandler(this.cbField_TextChanged);
            //
            // edValue
            //
            resources.ApplyResources(this.edValue, "edValue");
            this.edValue.DecimalPlaces = 2;
            this.edValue.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edValue.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edValue.Name = "edValue";
            //
            // cbActions
            //
            this.cbActions.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbActions.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.cbActions, "cbActions");
            this.cbActions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbActions.FormattingEnabled = true;
            this.cbActions.Name = "cbActions";
            this.cbActions.SelectionChangeCommitted += new System.EventHandler(this.cbActions_SelectionChangeCommitted);
            //
            // chbAlert
            //
            resources.ApplyResources(this.chbAlert, "chbAlert");
            this.chbAlert.BackColor = System.Drawing.Color.Transparent;
            this.chbAlert.Name = "chbAlert";
            this.chbAlert.UseVisualStyleBackColor = false;
            this.chbAlert.CheckedChanged += new System.EventHandler(this.chbAlert_CheckedChanged);
            //
            // lvNewRule
            //
            resources.ApplyResources(this.lvNewRule, "lvNewRule");
            this.lvNewRule.BackColor = System.Drawing.SystemColors.Control;
            this.lvNewRule.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvNewRule.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvNewRule.MinimumSize = new System.Drawing.Size(383, 0);
            this.lvNewRule.Name = "lvNewRule";
            this.lvNewRule.UseCompatibleStateImageBehavior = false;
            this.lvNewRule.View = System.Windows.Forms.View.Details;
            this.lvNewRule.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvNewRule_ColumnWidthChanged);
            this.lvNewRule.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.lvNewRule_ColumnWidthChanging);
            //
            // columnHeader4
            //
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            //
            // columnHeader5
            //
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            //
            // columnHeader1
            //
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            //
            // columnHeader2
            //
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            //
            // columnHeader3
            //
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            //
            // btReset
            //
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            //
            // btResetAll
            //
            resources.ApplyResources(this.btResetAll, "btResetAll");
            this.btResetAll.Name = "btResetAll";
            this.btResetAll.UseVisualStyleBackColor = true;
            this.btResetAll.Click += new System.EventHandler(this.btResetAll_Click);
            //
            // btRemove
            //
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            //
            // btAdd
            //
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            //
            // btTest
            //
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.btTest_Click);
            //
            // lvdailyLossRules
            //
            this.lvdailyLossRules.AllowColumnReorder = true;
            resources.ApplyResources(this.lvdailyLossRules, "lvdailyLossRules");
            this.lvdailyLossRules.CheckBoxes = true;
            this.lvdailyLossRules.CustomColor = TORLAFEN.UI.View.CustomColor.Background;
            this.lvdailyLossRules.FullRowSelect = true;
            this.lvdailyLossRules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvdailyLossRules.MultiSelect = false;
            this.lvdailyLossRules.Name = "lvdailyLossRules";
            this.lvdailyLossRules.OwnerDraw = true;
            this.lvdailyLossRules.SelectedObject = null;
            this.lvdailyLossRules.SortColumn = "DailyLossRule";
            this.lvdailyLossRules.SortReverse = false;
            this.lvdailyLossRules.UseCompatibleStateImageBehavior = false;
            this.lvdailyLossRules.View = System.Windows.Forms.View.Details;
            this.lvdailyLossRules.VirtualMode = true;
            this.lvdailyLossRules.OnSelectedObjectChanged += new TORLAFEN.UI.View.BaseExtListView<DailyLossRule, DailyLossRuleList>.OnSelectedObjectChangedEvent(this.dailyLossRuleListView_OnSelectedObjectChanged);
            this.lvdailyLossRules.SelectedIndexChanged += new System.EventHandler(this.dailyLossRuleListView_SelectedIndexChanged);
            //
            // rbIntervals
            //
            resources.ApplyResources(this.rbIntervals, "rbIntervals");
            this.rbIntervals.Name = "rbIntervals";
            this.rbIntervals.TabStop = true;
            this.rbIntervals.UseVisualStyleBackColor = true;
            this.rbIntervals.CheckedChanged += new System.EventHandler(this.rbIntervals_CheckedChanged);
            //
            // rbAllways
            //
            resources.ApplyResources(this.rbAllways, "rbAllways");
            this.rbAllways.Checked = true;
            this.rbAllways.Name = "rbAllways";
            this.rbAllways.TabStop = true;
            this.rbAllways.UseVisualStyleBackColor = true;
            this.rbAllways.CheckedChanged += new System.EventHandler(this.rbIntervals_CheckedChanged);
            //
            // gbIntervals
            //
            this.gbIntervals.Controls.Add(this.pnTimeInterval);
            this.gbIntervals.Controls.Add(this.pnDateInterval);
            this.gbIntervals.Controls.Add(this.chbDateInterval);
            this.gbIntervals.Controls.Add(this.chbTimeInterval);
            resources.ApplyResources(this.gbIntervals, "gbIntervals");
            this.gbIntervals.Name = "gbIntervals";
            this.gbIntervals.TabStop = false;
            //
            // pnTimeInterval
            //
            this.pnTimeInterval.Controls.Add(this.cbTimeTo);
            this.pnTimeInterval.Controls.Add(this.cbTimeFrom);
            this.pnTimeInterval.Controls.Add(this.label6);
            this.pnTimeInterval.Controls.Add(this.label4);
            resources.ApplyResources(this.pnTimeInterval, "pnTimeInterval");
            this.pnTimeInterval.Name = "pnTimeInterval";
            //
            // cbTimeTo
            //
            resources.ApplyResources(this.cbTimeTo, "cbTimeTo");
            this.cbTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.cbTimeTo.Name = "cbTimeTo";
            this.cbTimeTo.ShowUpDown = true;
            //
            // pnDateInterval
            //
            this.pnDateInterval.Controls.Add(this.cbDateFrom);
            this.pnDateInterval.Controls.Add(this.label3);
            this.pnDateInterval.Controls.Add(this.cbDateTo);
            this.pnDateInterval.Controls.Add(this.label5);
            resources.ApplyResources(this.pnDateInterval, "pnDateInterval");
            this.pnDateInterval.Name = "pnDateInterval";
            //
            // btOk
            //
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            //
            // btCancel
            //
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            //
            // chbMonitoringEnabled
            //
            resources.ApplyResources(this.chbMonitoringEnabled, "chbMonitoringEnabled");
            this.chbMonitoringEnabled.Checked = true;
            this.chbMonitoringEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbMonitoringEnabled.Name = "chbMonitoringEnabled";
            this.chbMonitoringEnabled.UseVisualStyleBackColor = true;
            this.chbMonitoringEnabled.CheckedChanged += new System.EventHandler(this.chbMonitoringEnabled_CheckedChanged);
            //
            // lbMonitoringState
            //
            resources.ApplyResources(this.lbMonitoringState, "lbMonitoringState");
            this.lbMonitoringState.Name = "lbMonitoringState";
            //
            // lbWarningText
            //
            resources.ApplyResources(this.lbWarningText, "lbWarningText");
            this.lbWarningText.ForeColor = System.Drawing.Color.Red;
            this.lbWarningText.Name = "lbWarningText";
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // btApply
            //
            resources.ApplyResources(this.btApply, "btApply");
            this.btApply.Name = "btApply";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            //
            // accountCombo
            //
            this.accountCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.accountCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.accountCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.accountCombo.DropDownHeight = 150;
            this.accountCombo.FormattingEnabled = true;
            resources.ApplyResources(this.accountCombo, "accountCombo");
            this.accountCombo.Name = "accountCombo";
            this.accountCombo.SelectedValue = null;
            this.accountCombo.SelectedIndexChanged += new System.EventHandler(this.accountCombo1_SelectedIndexChanged);
            //
            // DailyLossLimitSetupDialog
            //
            this.CancelButton = this.btCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.accountCombo);
            this.Controls.Add(this.chbMonitoringEnabled);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.lbWarningText);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.lbMonitoringState);
            this.Controls.Add(this.gbDDL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "DailyLossLimitSetupDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DailyLossLimitSetupDialog_FormClosing);
            this.gbDDL.ResumeLayout(false);
            this.gbDDL.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.gbLog.ResumeLayout(false);
            this.gbLog.PerformLayout();
            this.contextMenuStripLog.ResumeLayout(false);
            this.gbActions.ResumeLayout(false);
            this.gbActions.PerformLayout();
            this.pnFlow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.edValue)).EndInit();
            this.gbIntervals.ResumeLayout(false);
            this.gbIntervals.PerformLayout();
            this.pnTimeInterval.ResumeLayout(false);
            this.pnTimeInterval.PerformLayout();
            this.pnDateInterval.ResumeLayout(false);
            this.pnDateInterval.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
