/*
 * Resolves names of the form account or account_currency to balances for a named table.
 */
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal class TableNamedBalances : NamedExtTable<Balance, BaseBalanceList, AccountSummaryView>
    {
        private readonly IFindAccount _findAccount;

        public TableNamedBalances(string name, IOnLoginCompleteEvent onLoginCompleteEvent, IFindAccount findAccount)
            : base(name, onLoginCompleteEvent)
        {
            _findAccount = findAccount;
        }
        protected override Maybe<Balance> Find(string id)
        {
            // Splits at the first underscore. ABC_USD gives account ABC and currency USD, while
            // ABC or ABC_ selects the account's total balance.
            int DelimiterIndex = id.IndexOf("_");
            string accountSpec = DelimiterIndex > -1 ? id.Substring(0, DelimiterIndex) : id;
            string CurrencySym = DelimiterIndex > -1 ? id.Substring(DelimiterIndex + 1) : null;
            var account = _findAccount.Find(accountSpec);
            // The account found must have exactly the requested Spec; otherwise the name is
            // treated as unknown.
            if (account == null || account.Spec != accountSpec) {
                return Maybe<Balance>.None;
            }
            if (string.IsNullOrEmpty(CurrencySym)) {
                return account.TotalBalance.ToMaybe();
            }
            var currency = TORLAFENClient.Global.Currencies[CurrencySym];
            // An unknown currency symbol gives no balance.
            return currency != null ? account.Balances[currency].ToMaybe() : Maybe<Balance>.None;
        }
    }
}
