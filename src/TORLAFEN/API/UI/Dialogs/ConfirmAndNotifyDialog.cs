/*
 * Edits the order confirmation flags and the pop-up levels of several order events, which live in
 * the global config. OnLoad copies the config into check boxes on two tabs. OnClosing writes them
 * back, but only when the dialog ends with OK. Execute shows the dialog modally and reports
 * whether the settings were saved.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Dialogs
{
    /// <summary>
    /// Edits the confirmation and pop-up settings held in Global.GlobalConfig.
    /// </summary>
    public class ConfirmAndNotifyDialog : DialogBase
    {
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage tpConfirmation;
        private TabPage tpNotification;
        private Button btnCancel;
        private Button btnOK;
        private CheckBox cbcExitAtMarket;
        private CheckBox cbcCancelOrder;
        private CheckBox cbcModifyOrder;
        private CheckBox cbcNewOrder;
        private CheckBox cbnOrderRejected;
        private CheckBox cbnModifyOrCancelFailed;
        private CheckBox cbnNewFill;
        private CheckBox cbcClearTurboOrders;
        private CheckBox cbnVisibleOrdersOnly;
        private CheckBox cbcNewCompoundOrder;

        /// <summary>
        /// Returns true only when the user pressed OK.
        /// </summary>
        public static bool Execute()
        {
            // The using block disposes the form after ShowDialog returns. By then OnClosing has
            // already saved or skipped the settings.
            using (var d = new ConfirmAndNotifyDialog())
            {
                return d.ShowDialog() == DialogResult.OK;
            }
        }

        public ConfirmAndNotifyDialog()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // When hidden, the box still loads and saves its value, so the stored setting passes
            // through unchanged.
            cbcNewCompoundOrder.Visible = CustomCompoundOrderPanelAttribute.IsAccessible();
            cbcNewOrder.Checked = Global.GlobalConfig.Alerts.ConfirmationOrder;
            cbcNewCompoundOrder.Checked = Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder;
            cbcModifyOrder.Checked = Global.GlobalConfig.Alerts.ConfirmationModify;
            cbcCancelOrder.Checked = Global.GlobalConfig.Alerts.CancelOrder;
            cbcExitAtMarket.Checked = Global.GlobalConfig.Alerts.ExitAtMkt;
            cbcClearTurboOrders.Checked = Global.GlobalConfig.Alerts.ConfirmationClearTurbo;

            // Only PopupMessage counts as checked. Any other level shows the box empty.
            cbnNewFill.Checked = Global.GlobalConfig.AlertPresentations[EventType.FillReceived].Level == PresentationLevel.PopupMessage;
            // One box covers two events. It shows as checked if either event pops up, and OK
            // writes the same level to both. For example, ModifyFailed set to popup and
            // CancelFailed set to none become popup for both.
            cbnModifyOrCancelFailed.Checked = Global.GlobalConfig.AlertPresentations[EventType.ModifyFailed].Level == PresentationLevel.PopupMessage ||
                                              Global.GlobalConfig.AlertPresentations[EventType.CancelFailed].Level == PresentationLevel.PopupMessage; 
            cbnOrderRejected.Checked = Global.GlobalConfig.AlertPresentations[EventType.OrderRejected].Level == PresentationLevel.PopupMessage;
            // The visible-orders option is a plain flag, not an event presentation level.
            cbnVisibleOrdersOnly.Checked = Global.GlobalConfig.Alerts.VisibleOrdersOnlyNotification;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The button's DialogResult is already set when closing runs, so the check below sees
            // which button was pressed.
            base.OnClosing(e);
            // Settings are written only when the dialog closed with OK. Cancel, Esc or the
            // title-bar close leave GlobalConfig untouched.
            if (DialogResult == DialogResult.OK)
            {
                Global.GlobalConfig.Alerts.ConfirmationOrder = cbcNewOrder.Checked;
                Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder = cbcNewCompoundOrder.Checked;
                Global.GlobalConfig.Alerts.ConfirmationModify = cbcModifyOrder.Checked;
                Global.GlobalConfig.Alerts.CancelOrder = cbcCancelOrder.Checked;
                Global.GlobalConfig.Alerts.ExitAtMkt = cbcExitAtMarket.Checked;
                Global.GlobalConfig.Alerts.ConfirmationClearTurbo = cbcClearTurboOrders.Checked;
                
                // An unchecked box writes None. Any level other than PopupMessage shows as
                // unchecked, so after OK it becomes None.
                Global.GlobalConfig.AlertPresentations[EventType.FillReceived].Level = cbnNewFill.Checked ? 
                    PresentationLevel.PopupMessage : PresentationLevel.None;
                // The chained assignment sets ModifyFailed first, and CancelFailed receives the
                // same level.
                Global.GlobalConfig.AlertPresentations[EventType.CancelFailed].Level =
                Global.GlobalConfig.AlertPresentations[EventType.ModifyFailed].Level = cbnModifyOrCancelFailed.Checked ?
                    PresentationLevel.PopupMessage : PresentationLevel.None;
                Global.GlobalConfig.AlertPresentations[EventType.OrderRejected].Level = cbnOrderRejected.Checked ?
                    PresentationLevel.PopupMessage : PresentationLevel.None;
                // Saved alongside the levels, within the same OK-only block.
                Global.GlobalConfig.Alerts.VisibleOrdersOnlyNotification = cbnVisibleOrdersOnly.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is OK and CancelButton is Cancel, so Enter saves and Esc discards. Text and
        /// positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmAndNotifyDialog));
            this.tabControl = new TabControl();
            this.tpConfirmation = new TabPage();
            this.cbcExitAtMarket = new CheckBox();
            this.cbcClearTurboOrders = new CheckBox();
            this.cbcCancelOrder = new CheckBox();
            this.cbcModifyOrder = new CheckBox();
            this.cbcNewCompoundOrder = new CheckBox();
            this.cbcNewOrder = new CheckBox();
            this.tpNotification = new TabPage();
            this.cbnVisibleOrdersOnly = new CheckBox();
            this.cbnOrderRejected = new CheckBox();
            this.cbnModifyOrCancelFailed = new CheckBox();
            this.cbnNewFill = new CheckBox();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.tabControl.SuspendLayout();
            this.tpConfirmation.SuspendLayout();
            this.tpNotification.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tpConfirmation);
            this.tabControl.Controls.Add(this.tpNotification);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tpConfirmation
            // 
            this.tpConfirmation.Controls.Add(this.cbcExitAtMarket);
            this.tpConfirmation.Controls.Add(this.cbcClearTurboOrders);
            this.tpConfirmation.Controls.Add(this.cbcCancelOrder);
            this.tpConfirmation.Controls.Add(this.cbcModifyOrder);
            this.tpConfirmation.Controls.Add(this.cbcNewCompoundOrder);
            this.tpConfirmation.Controls.Add(this.cbcNewOrder);
            resources.ApplyResources(this.tpConfirmation, "tpConfirmation");
            this.tpConfirmation.Name = "tpConfirmation";
            this.tpConfirmation.UseVisualStyleBackColor = true;
            // 
            // cbcExitAtMarket
            // 
            resources.ApplyResources(this.cbcExitAtMarket, "cbcExitAtMarket");
            this.cbcExitAtMarket.Name = "cbcExitAtMarket";
            this.cbcExitAtMarket.UseVisualStyleBackColor = true;
            // 
            // cbcClearTurboOrders
            // 
            resources.ApplyResources(this.cbcClearTurboOrders, "cbcClearTurboOrders");
            this.cbcClearTurboOrders.Name = "cbcClearTurboOrders";
            this.cbcClearTurboOrders.UseVisualStyleBackColor = true;
            // 
            // cbcCancelOrder
            // 
            resources.ApplyResources(this.cbcCancelOrder, "cbcCancelOrder");
            this.cbcCancelOrder.Name = "cbcCancelOrder";
            this.cbcCancelOrder.UseVisualStyleBackColor = true;
            // 
            // cbcModifyOrder
            // 
            resources.ApplyResources(this.cbcModifyOrder, "cbcModifyOrder");
            this.cbcModifyOrder.Name = "cbcModifyOrder";
            this.cbcModifyOrder.UseVisualStyleBackColor = true;
            // 
            // cbcNewCompoundOrder
            // 
            resources.ApplyResources(this.cbcNewCompoundOrder, "cbcNewCompoundOrder");
            this.cbcNewCompoundOrder.Name = "cbcNewCompoundOrder";
            this.cbcNewCompoundOrder.UseVisualStyleBackColor = true;
            // 
            // cbcNewOrder
            // 
            resources.ApplyResources(this.cbcNewOrder, "cbcNewOrder");
            this.cbcNewOrder.Name = "cbcNewOrder";
            this.cbcNewOrder.UseVisualStyleBackColor = true;
            // 
            // tpNotification
            // 
            this.tpNotification.Controls.Add(this.cbnVisibleOrdersOnly);
            this.tpNotification.Controls.Add(this.cbnOrderRejected);
            this.tpNotification.Controls.Add(this.cbnModifyOrCancelFailed);
            this.tpNotification.Controls.Add(this.cbnNewFill);
            resources.ApplyResources(this.tpNotification, "tpNotification");
            this.tpNotification.Name = "tpNotification";
            this.tpNotification.UseVisualStyleBackColor = true;
            // 
            // cbnVisibleOrdersOnly
            // 
            resources.ApplyResources(this.cbnVisibleOrdersOnly, "cbnVisibleOrdersOnly");
            this.cbnVisibleOrdersOnly.Name = "cbnVisibleOrdersOnly";
            this.cbnVisibleOrdersOnly.UseVisualStyleBackColor = true;
            // 
            // cbnOrderRejected
            // 
            resources.ApplyResources(this.cbnOrderRejected, "cbnOrderRejected");
            this.cbnOrderRejected.Name = "cbnOrderRejected";
            this.cbnOrderRejected.UseVisualStyleBackColor = true;
            // 
            // cbnModifyOrCancelFailed
            // 
            resources.ApplyResources(this.cbnModifyOrCancelFailed, "cbnModifyOrCancelFailed");
            this.cbnModifyOrCancelFailed.Name = "cbnModifyOrCancelFailed";
            this.cbnModifyOrCancelFailed.UseVisualStyleBackColor = true;
            // 
            // cbnNewFill
            // 
            resources.ApplyResources(this.cbnNewFill, "cbnNewFill");
            this.cbnNewFill.Name = "cbnNewFill";
            this.cbnNewFill.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ConfirmAndNotifyDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabControl);
            this.Name = "ConfirmAndNotifyDialog";
            this.tabControl.ResumeLayout(false);
            this.tpConfirmation.ResumeLayout(false);
            this.tpConfirmation.PerformLayout();
            this.tpNotification.ResumeLayout(false);
            this.tpNotification.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
