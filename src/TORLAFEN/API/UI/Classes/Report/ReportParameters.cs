/*
 * Carries the settings for one report as plain settable properties with no logic of its own: the
 * selected account, report name and title, flags for which selectors, date and time fields and
 * export buttons to show, an OrderID_TicketID value and the PeriodType.
 */
using TORLAFEN.API;

namespace TORLAFEN.API.UI.Classes.Report
{
    public class ReportParameters
    {
        public TORLAFEN.API.Account SelectedAccount { get; set; }
        public string ReportName { get; set; }
        public string Title { get; set; }
        public bool SelectAccount { get; set; }
        public bool SelectBaseSymbol { get; set; }
        public bool ShowDate { get; set; }
        public bool ShowTime { get; set; }
        public int OrderID_TicketID { get; set; }
        public bool ShowExportToTXTButton { get; set; }
        public bool ShowExportToZipButton { get; set; }
        public bool ShowExportToCsvButton { get; set; }
        public bool ShowExportToPdfButton { get; set; }
        public bool ShowExportToExcelButton { get; set; }
        public PeriodType PeriodType { get; set; }
    }
}
