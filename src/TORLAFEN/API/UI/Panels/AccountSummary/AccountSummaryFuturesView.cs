/*
 * Futures summary view, whose default column labels each balance row by its currency, or as the
 * total.
 */
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryFuturesView : AccountSummaryView
    {
        public AccountSummaryFuturesView()
        {
            DefaultColumn = new AccountSummaryHeaderColumn<Balance>();
        }
    }
}
