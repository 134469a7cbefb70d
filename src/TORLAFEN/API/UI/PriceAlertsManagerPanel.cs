using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Lists the price alerts that are set (market, level, message) and removes them; an alert
    /// leaves the list as it fires.
    /// </summary>
    [BusinessPanel("Price Alerts", MultipleMode = MultipleMode.Single, SuperCategory = "Alerts")]
    public class PriceAlertsManagerPanel : BasePanel
    {
        private readonly PriceAlertListView lvAlerts = new PriceAlertListView();
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
        private readonly Button btnAdd = new Button();
        private readonly Button btnRemove = new Button();
        private readonly Button btnRemoveAll = new Button();

        public PriceAlertsManagerPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the panel (or brings it forward).
        /// </summary>
        public static void ShowAlerts()
        {
            ViewManager.Manager.Activate(typeof(PriceAlertsManagerPanel));
        }

        private static PriceAlertList Alerts
        {
            get { return Global.GlobalConfig.PriceAlerts; }
        }

        protected internal override void OnShow()
        {
            base.OnShow();
            // Subscribed only while shown, so a hidden panel never reloads. Reload below picks up
            // changes made while hidden.
            Alerts.AlertAdded += Alerts_Changed;
            Alerts.AlertRemoved += Alerts_Changed;
            Alerts.AlertsCleared += Alerts_Changed;
            Reload();
        }

        protected internal override void OnHide()
        {
            Alerts.AlertAdded -= Alerts_Changed;
            Alerts.AlertRemoved -= Alerts_Changed;
            Alerts.AlertsCleared -= Alerts_Changed;
            base.OnHide();
        }

        /// <summary>
        /// All three events just rebuild the list from the current alerts.
        /// </summary>
        private void Alerts_Changed(object sender, EventArgs e)
        {
            // Alerts fire on the client's price ticks, which may come from another thread.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(Reload));
            else
                Reload();
        }

        private void Reload()
        {
            // The view gets a snapshot, so later changes to the alert list show only after the
            // next event.
            lvAlerts.List.Load(new List<PriceAlert>(Alerts));
            // Re-evaluated after every load, because a reload may leave no row selected.
            btnRemove.Enabled = lvAlerts.SelectedObject != null;
            btnRemoveAll.Enabled = !Alerts.Empty;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            Contract contract = Hub.Instance.SelectedContract.Value;
            if (contract == null)
            {
                MessageDialog.AlertLocalized(FindForm(), "Select a market first");
                return;
            }
            // Price 0 makes the dialog start at the market's last price.
            PriceAlert alert = PriceAlertEdit.CreateAlert(contract, 0);
            if (alert != null)
                Alerts.Add(alert);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Copy the selection first: each Remove raises AlertRemoved, which reloads the view
            // while the loop would still be reading it.
            foreach (PriceAlert alert in new List<PriceAlert>(lvAlerts.SelectedObjects))
                Alerts.Remove(alert);
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            if (MessageDialog.Confirm(FindForm(), Resources.Localize("Remove all price alerts?"), Text, true))
                Alerts.Clear();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            pnlButtons.Dock = DockStyle.Top;
            pnlButtons.Height = 30;
            btnAdd.Text = Resources.Localize("Add...");
            btnRemove.Text = Resources.Localize("Remove");
            btnRemoveAll.Text = Resources.Localize("Remove All");
            btnAdd.Click += btnAdd_Click;
            btnRemove.Click += btnRemove_Click;
            btnRemoveAll.Click += btnRemoveAll_Click;
            pnlButtons.Controls.AddRange(new Control[] { btnAdd, btnRemove, btnRemoveAll });
            lvAlerts.Dock = DockStyle.Fill;
            lvAlerts.FullRowSelect = true;
            lvAlerts.View = View.Details;
            lvAlerts.VirtualMode = true;
            lvAlerts.SelectedIndexChanged += (s, e) => btnRemove.Enabled = lvAlerts.SelectedObject != null;
            Controls.Add(lvAlerts);
            Controls.Add(pnlButtons);
            Name = "PriceAlertsManagerPanel";
            Text = Resources.Localize("Price Alerts");
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Asks for the level of a new price alert on a market: the price, whether the alert fires
    /// when the last price rises to it or falls to it, and the message shown when it fires.
    /// </summary>
    public class PriceAlertEdit : DialogBase
    {
        private readonly Contract _contract;
        private readonly PriceEditBox edPrice = new PriceEditBox();
        private readonly RadioButton rbAbove = new RadioButton();
        private readonly RadioButton rbBelow = new RadioButton();
        private readonly TextBox tbText = new TextBox();

        private PriceAlertEdit(Contract contract, double price)
        {
            _contract = contract;
            StoreParameters = false;
            InitializeComponent();
            // A market without a current price counts as last price 0.
            double last = contract.CurrentPrice != null ? contract.CurrentPrice.LastPrice : 0;
            // With no current price either, the level starts at 0 and "rises" is checked, because
            // 0 >= 0.
            if (price == 0)
                price = last;
            edPrice.setParameters(contract, price);
            // A level above the last price waits for the price to rise to it; below, to fall.
            rbAbove.Checked = price >= last;
            rbBelow.Checked = !rbAbove.Checked;
        }

        /// <summary>
        /// The new alert, or null when the dialog is cancelled.
        /// </summary>
        public static PriceAlert CreateAlert(Contract contract, double price)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");
            using (var dialog = new PriceAlertEdit(contract, price))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                // Sign is 1 when the price must rise to the level and -1 when it must fall.
                return new PriceAlert
                {
                    Contract = contract,
                    Price = dialog.Price,
                    Sign = dialog.rbAbove.Checked ? 1 : -1,
                    Text = dialog.tbText.Text.Trim()
                };
            }
        }

        private double Price
        {
            get { return edPrice.Price; }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Only an OK close is checked. Cancel or the close box always closes.
            base.OnClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            double price = Price;
            // NaN (an unreadable entry) or a price of 0 or less keeps the dialog open.
            if (double.IsNaN(price) || price <= 0)
            {
                MessageDialog.AlertLocalized(this, "Enter a price");
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Controls.Add(new Label { Text = Resources.Localize("Price:"), AutoSize = true, Location = new Point(10, 13) });
            edPrice.Location = new Point(110, 10);
            edPrice.Width = 120;
            rbAbove.Text = Resources.Localize("Price rises to it");
            rbAbove.AutoSize = true;
            rbAbove.Location = new Point(10, 40);
            rbBelow.Text = Resources.Localize("Price falls to it");
            rbBelow.AutoSize = true;
            rbBelow.Location = new Point(10, 64);
            Controls.Add(new Label { Text = Resources.Localize("Message:"), AutoSize = true, Location = new Point(10, 95) });
            tbText.Location = new Point(110, 92);
            tbText.Width = 200;
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(154, 124) };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 124) };
            Controls.AddRange(new Control[] { edPrice, rbAbove, rbBelow, tbText, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(320, 156);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            Text = Resources.Localize("Price Alert: {0}", _contract.Symbol);
            ResumeLayout(false);
        }
    }
}
