/*
 * Provides the right-aligned first column of a summary, which labels each balance row by its
 * currency name. The total row is shown as the localized word "Total" followed by the currency in
 * parentheses, e.g. "Total(USD)".
 */
using System.Windows.Forms;
using TORLAFEN.API.Bases;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryHeaderColumn<T> : ThisColumn<T> where T : Balance
    {
        public AccountSummaryHeaderColumn() : base(HorizontalAlignment.Right) { }

        public override string GetString(T item)
        {
            if (IsTotalBalance(item))
                return string.Format("{0}({1})", Resources.Localize("Total"), item.Currency.Name);
            return item.Currency.Name;
        }

        /// <summary>
        /// Compares the balance with ==, first against the account's TotalBalance. If there is no
        /// account, it compares against the allocation block's total instead. If the allocation
        /// block is null too, the null-conditional gives null, and the row is not treated as a
        /// total.
        /// </summary>
        protected static bool IsTotalBalance(Balance balance)
        {
            if (balance.Account == null)
                return balance.AllocationBlock?.TotalBalance == balance;
            return balance.Account.TotalBalance == balance;
        }
    }
}
