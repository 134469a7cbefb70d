/*
 * Loads report definitions XML from beside the executable, from an embedded resource or from a
 * stream, then rebuilds a report menu each time it opens. The rebuild filters reports by admin
 * flag, user type, wash accounts, FX entitlement and trading environment, and groups them by
 * ReportGroup. Clicking an item turns the report's input parameters and export elements into
 * ReportParameters and opens ReportDialog. Assign must hook the menu first, and until definitions
 * are loaded the menu only loses its dynamic items. SelectedAccount and SelectedOrder are read at
 * click time.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Classes.Report;

namespace TORLAFEN.API.UI
{
    public class Reports
    {
        readonly XmlDocument _reportDefinitions = new XmlDocument();

        public bool IsAdmin;
        public static Reports Instance{get{return Singleton<Reports>.Instance;}}

        public TrackedProperty<IMultiAssetAccountOrBlock> SelectedAccount;
        public TrackedProperty<Order> SelectedOrder;

        public void LoadLocally()
        {
            var location = Path.GetDirectoryName(Application.ExecutablePath);
            // The file must sit in the executable's directory.
            _reportDefinitions.Load(location + "\\ReportDefinitions.xml");
        }

        public void LoadResource()
        {
            LoadStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TORLAFEN.API.UI.ReportDefinitions.xml"));
        }

        public void LoadStream(Stream stream)
        {
            _reportDefinitions.Load(stream);
        }

        #region UI Management
        /// <summary>
        /// Number of leading fixed menu items kept across rebuilds.
        /// </summary>
        int _constItems;
        ToolStripDropDownItem _reportMenu;
        public void Assign(ToolStripDropDownItem reportMenu, int constItems)
        {
            _constItems = constItems;
            _reportMenu = reportMenu;
            // The menu is rebuilt lazily on every opening, so new definitions or connection state
            // show up the next time it opens.
            _reportMenu.DropDownOpening += ReportMenu_DropDownOpening;
        }

        void ReportMenu_DropDownOpening(object sender, EventArgs e)
        {
            // Removes items from the end down to _constItems so indices stay valid; with 7 items
            // and constItems 2, indices 6 to 2 are removed.
            for (int i = _reportMenu.DropDownItems.Count - 1; i >= _constItems; i--)
                _reportMenu.DropDownItems.RemoveAt(i);

            if (_reportDefinitions.DocumentElement != null)
                foreach (XmlNode report in _reportDefinitions.DocumentElement.SelectNodes("Reports/Report"))
                {
                    // Non-admins see only reports tagged with user type "All".
                    if (IsAdmin || report.SelectSingleNode("descendant::UserType[text()=\"All\"]") != null)
                    {
                        // Reports conditioned on wash accounts are hidden from non-admins when
                        // there are none.
                        if (!IsAdmin && report.SelectSingleNode("ShowFor/Conditions[contains(text(), \"OnlyWithWashAccounts\")]") != null &&
                            (TORLAFENClient.Global == null || TORLAFENClient.Global.WashAccounts == null || TORLAFENClient.Global.WashAccounts.Count == 0))
                            continue;

                        // FX-conditioned reports are hidden from everyone when FX is not among the
                        // entitled asset classes.
                        if (report.SelectSingleNode("ShowFor/Conditions[contains(text(), \"FX\")]") != null &&
                            (AssetClassConditions.EntitledAssetClasses & AssetClass.FX) == 0)
                            continue;

                        // SuperAdmin reports are never listed, even for admins.
                        if (report.SelectSingleNode("descendant::UserType[text()=\"SuperAdmin\"]") != null)
                            continue;

                        var showForNode = report.SelectSingleNode("ShowFor");
                        if (showForNode != null && showForNode.Attributes["AvailableEnvironments"] != null)
                        {
                            // The list is lowercased and split on ';'. An empty attribute allows
                            // every environment; otherwise UIGlobal.TradingEnvironment must match
                            // an entry.
                            var availEnvs = showForNode.Attributes["AvailableEnvironments"].Value.Trim().ToLower();
                            if (!string.IsNullOrEmpty(availEnvs) && !Tools.Contains(availEnvs.Split(';'), UIGlobal.TradingEnvironment))
                                continue;
                        }

                        string groupKey = "Others";
                        if (report.SelectSingleNode("descendant::ReportGroup") != null)
                            groupKey = report.SelectSingleNode("descendant::ReportGroup").InnerText;

                        // A non-recursive search by name reuses a group submenu already created in
                        // this rebuild.
                        var items = _reportMenu.DropDownItems.Find("miGroupReport_" + groupKey, false);
                        ToolStripMenuItem reportGroup;

                        if (items.Length > 0)
                            reportGroup = items[0] as ToolStripMenuItem;
                        else
                        {
                            reportGroup = new ToolStripMenuItem { Name = "miGroupReport_" + groupKey };
                            // The caption comes from the ReportGroups entry whose Value matches
                            // the key; otherwise the localized "Others" is used.
                            var item = _reportDefinitions.DocumentElement.SelectSingleNode("ReportGroups/ReportGroup[@Value='" + groupKey + "']");
                            reportGroup.Text = item != null ? item.InnerText : TORLAFEN.UI.Resources.Localize("Others");
                            _reportMenu.DropDownItems.Add(reportGroup);
                        }

                        var title = (report.SelectSingleNode("descendant::Title") as XmlElement).InnerXml;

                        var miReport = new ToolStripMenuItem { Text = TORLAFEN.UI.Resources.LocalizeIf(title) };
                        miReport.Click += miReport_Click;
                        // Enabled state is fixed when the menu opens, based on whether the
                        // connection was complete then.
                        miReport.Enabled = TORLAFENClient.Global != null && TORLAFENClient.Global.CompleteConnected;
                        // The click handler reads the report node back from Tag.
                        miReport.Tag = report;
                        reportGroup.DropDownItems.Add(miReport);
                    }
                }
        }

        private void miReport_Click(object sender, EventArgs e)
        {
            var miReport = sender as ToolStripMenuItem;
            var report = miReport.Tag as XmlElement;

            var name = report.SelectSingleNode("descendant::Name") as XmlElement;

            var reportParams = new ReportParameters();
            reportParams.ReportName = name.InnerXml;
            reportParams.Title = miReport.Text;

            // Values are compared in lowercase; unrecognised parameters are ignored.
            foreach (XmlElement inputParam in report.SelectNodes("descendant::InputParameter"))
            {
                switch (inputParam.Attributes["Value"].Value.ToLower())
                {
                    case "fromdate":
                    case "todate":
                        reportParams.ShowDate = true;
                        reportParams.ShowTime = true;
                        // A NoTime value other than "true" or "false" makes bool.Parse throw.
                        if (inputParam.Attributes["NoTime"] != null)
                            reportParams.ShowTime = !bool.Parse(inputParam.Attributes["NoTime"].Value);
                        var period = inputParam.Attributes["Period"];
                        // Unrecognised Period values leave PeriodType unchanged.
                        if (period != null)
                            switch (period.Value)
                            {
                                case "ForDailyReports":
                                    reportParams.PeriodType = PeriodType.Daily;
                                    break;
                                case "ForMonthlyReports":
                                    reportParams.PeriodType = PeriodType.Monthly;
                                    break;
                                case "ForIncome1099B":
                                    reportParams.PeriodType = PeriodType.Yearly;
                                    break;
                            }
                        break;
                    case "accountid":
                    case "accounts":
                        reportParams.SelectAccount = true;
                        break;
                    case "basecontract":
                        reportParams.SelectBaseSymbol = true;
                        break;
                    case "orderid_ticketid":
                        var order = (Order)SelectedOrder;
                        // With no order selected, the ticket number is 0.
                        reportParams.OrderID_TicketID = order == null ? 0 : order.TicketNumber;
                        break;
                }
            }
            // Preselection needs an account parameter and no AllAccountsByDefault condition.
            bool accountSelected = reportParams.SelectAccount && report.SelectSingleNode("ShowFor/Conditions[contains(text(), \"AllAccountsByDefault\")]") == null;
            // No account is selected after log-on until the user picks one: the dialog then starts at all accounts.
            reportParams.SelectedAccount = accountSelected && SelectedAccount.Value != null ? SelectedAccount.Value.Any.Account : null;

            // Each export button depends only on whether the matching element appears anywhere
            // under the report.
            reportParams.ShowExportToTXTButton = report.SelectNodes("descendant::TXT").Count > 0;
            reportParams.ShowExportToZipButton = report.SelectNodes("descendant::ZIP").Count > 0;
            reportParams.ShowExportToCsvButton = report.SelectNodes("descendant::CSV").Count > 0;
            reportParams.ShowExportToPdfButton = report.SelectNodes("descendant::PDF").Count > 0;
            reportParams.ShowExportToExcelButton = report.SelectNodes("descendant::XLS").Count > 0;

            ReportDialog.ShowReport(reportParams);
        }
        #endregion
    }
}
