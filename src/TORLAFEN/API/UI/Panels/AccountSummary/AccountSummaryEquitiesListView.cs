/*
 * Declares the equities summary list, which shows equity balance rows in an extendable list using
 * the equities view's columns.
 */
namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryEquitiesListView : AccountSummaryListView<EquityBalance, TORLAFEN.UI.View.BaseExtList<EquityBalance>, AccountSummaryEquitiesView> { }
}
