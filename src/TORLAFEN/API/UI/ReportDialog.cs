using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORLAFEN.API.UI.Classes.Report;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The window of one report of the Reports menu: it asks for what the report's definition
    /// names (period, account, base symbol) and downloads the report from the web server in a
    /// format the definition offers; each download shows as a button that opens the file.
    /// </summary>
    public class ReportDialog : Form
    {
        /// <summary>The page of the web server that renders reports.</summary>
        public const string ReportPage = "/Reports/Report.aspx";

        private readonly ReportParameters _parameters;
        private readonly ComboBox cbPeriod = new ComboBox();
        private readonly DateTimePicker dtpFrom = new DateTimePicker();
        private readonly DateTimePicker dtpTo = new DateTimePicker();
        private readonly ComboBox cbAccount = new ComboBox();
        private readonly TextBox tbBaseSymbol = new TextBox();
        private readonly FlowLayoutPanel pnlFormats = new FlowLayoutPanel();
        private readonly StatusStrip ssDownloads = new StatusStrip();

        public ReportDialog(ReportParameters parameters)
        {
            _parameters = parameters;
            InitializeComponent();
        }

        public static ReportDialog ShowReport(ReportParameters parameters)
        {
            var dialog = new ReportDialog(parameters);
            dialog.Show(UIGlobal.MainForm);
            return dialog;
        }

        public ReportParameters Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// The form fields the report page reads: the report's name and the chosen values.
        /// </summary>
        public string GetQuery(string format)
        {
            // Only user text is escaped. The format comes from the fixed button names.
            var values = new List<string> { "ReportName=" + Uri.EscapeDataString(_parameters.ReportName ?? string.Empty) };
            if (_parameters.ShowDate)
            {
                DateTime from = dtpFrom.Value, to = dtpTo.Value;
                // A selected period computes the range from the picker values.
                var period = cbPeriod.SelectedItem as PeriodItem;
                if (period != null)
                    period.GetPeriod(ref from, ref to);
                // Invariant culture keeps the fields in this fixed pattern whatever the user's
                // culture. Time is sent only when the report shows it.
                string dateFormat = _parameters.ShowTime ? "yyyy-MM-ddTHH:mm:ss" : "yyyy-MM-dd";
                values.Add("FromDate=" + from.ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture));
                values.Add("ToDate=" + to.ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture));
            }
            // "All accounts" is a string item, not an Account, so no AccountID is sent.
            if (_parameters.SelectAccount && cbAccount.SelectedItem is Account)
                values.Add("AccountID=" + ((Account)cbAccount.SelectedItem).ID);
            if (_parameters.SelectBaseSymbol && tbBaseSymbol.Text.Length > 0)
                values.Add("BaseContract=" + Uri.EscapeDataString(tbBaseSymbol.Text));
            // 0 means no order or ticket.
            if (_parameters.OrderID_TicketID != 0)
                values.Add("OrderID_TicketID=" + _parameters.OrderID_TicketID);
            values.Add("Format=" + format);
            return string.Join("&", values.ToArray());
        }

        private void Download(string format)
        {
            // The folder is in Documents, named by the app's short title or "Reports".
            // CreateDirectory does nothing if it exists.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), UIGlobal.Labeling != null && !string.IsNullOrEmpty(UIGlobal.Labeling.ShortAppTitle) ? UIGlobal.Labeling.ShortAppTitle : "Reports");
            Directory.CreateDirectory(folder);
            var button = new DownloadTSButton(new Uri(Global.LoginSettings.WebServerUrl.TrimEnd('/') + ReportPage), folder, GetQuery(format), null);
            // A cancelled download takes its button off the strip.
            button.OnCancel += (s, e) => ssDownloads.Items.Remove(button);
            ssDownloads.Items.Add(button);
            button.DownloadFile();
        }

        private void cbPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            var period = cbPeriod.SelectedItem as PeriodItem;
            // No period or Custom lets the user edit the dates.
            bool custom = period == null || period.ID == PeriodItemType.Custom;
            dtpFrom.Enabled = dtpTo.Enabled = custom;
            // LastTradeDate leaves the disabled pickers as they are. Other periods write their
            // range into them.
            if (!custom && period.ID != PeriodItemType.LastTradeDate)
            {
                DateTime from = dtpFrom.Value, to = dtpTo.Value;
                period.GetPeriod(ref from, ref to);
                dtpFrom.Value = from;
                dtpTo.Value = to;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Text = _parameters.Title;
            int y = 10;
            if (_parameters.ShowDate)
            {
                Controls.Add(new Label { Text = Resources.Localize("Period:"), AutoSize = true, Location = new Point(10, y + 3) });
                cbPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
                cbPeriod.DisplayMember = "Name";
                cbPeriod.Location = new Point(110, y);
                cbPeriod.Width = 200;
                var periods = new PeriodItemCollection(_parameters.PeriodType);
                foreach (PeriodItem item in periods)
                    cbPeriod.Items.Add(item);
                cbPeriod.SelectedIndexChanged += cbPeriod_SelectedIndexChanged;
                Controls.Add(cbPeriod);
                y += 28;
                string format = _parameters.ShowTime ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd";
                foreach (var picker in new[] { dtpFrom, dtpTo })
                {
                    Controls.Add(new Label { Text = Resources.Localize(picker == dtpFrom ? "From:" : "To:"), AutoSize = true, Location = new Point(10, y + 3) });
                    picker.Format = DateTimePickerFormat.Custom;
                    picker.CustomFormat = format;
                    picker.Location = new Point(110, y);
                    picker.Width = 200;
                    Controls.Add(picker);
                    y += 28;
                }
                var defaultType = periods.GetDefaultPeriodItemType();
                cbPeriod.SelectedItem = periods.Find(p => p.ID == defaultType);
            }
            if (_parameters.SelectAccount)
            {
                Controls.Add(new Label { Text = Resources.Localize("Account:"), AutoSize = true, Location = new Point(10, y + 3) });
                cbAccount.DropDownStyle = ComboBoxStyle.DropDownList;
                cbAccount.Location = new Point(110, y);
                cbAccount.Width = 200;
                cbAccount.Items.Add(Resources.Localize("All accounts"));
                if (TORLAFENClient.Global != null)
                    foreach (Account account in TORLAFENClient.Global.Accounts)
                        cbAccount.Items.Add(account);
                cbAccount.SelectedItem = _parameters.SelectedAccount;
                if (cbAccount.SelectedIndex < 0)
                    cbAccount.SelectedIndex = 0;
                Controls.Add(cbAccount);
                y += 28;
            }
            if (_parameters.SelectBaseSymbol)
            {
                Controls.Add(new Label { Text = Resources.Localize("Base symbol:"), AutoSize = true, Location = new Point(10, y + 3) });
                tbBaseSymbol.Location = new Point(110, y);
                tbBaseSymbol.Width = 200;
                Controls.Add(tbBaseSymbol);
                y += 28;
            }
            pnlFormats.Location = new Point(10, y + 4);
            pnlFormats.Size = new Size(300, 30);
            var formats = new List<string>();
            if (_parameters.ShowExportToPdfButton) formats.Add("PDF");
            if (_parameters.ShowExportToExcelButton) formats.Add("XLS");
            if (_parameters.ShowExportToCsvButton) formats.Add("CSV");
            if (_parameters.ShowExportToTXTButton) formats.Add("TXT");
            if (_parameters.ShowExportToZipButton) formats.Add("ZIP");
            if (formats.Count == 0) formats.Add("HTML");
            foreach (string format in formats)
            {
                string chosen = format;
                var button = new Button { Text = format, Width = 52 };
                button.Click += (s, e) => Download(chosen);
                pnlFormats.Controls.Add(button);
            }
            Controls.Add(pnlFormats);
            Controls.Add(ssDownloads);
            ClientSize = new Size(320, y + 64);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
