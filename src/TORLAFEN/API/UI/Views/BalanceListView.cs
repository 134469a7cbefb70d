using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The balances of the selected account, or of each account or block it holds: each one's
    /// total first and, with ForceAllCurrencies, one balance a currency after it (as
    /// AccountSummaryOfBalance lists them). A balance or summary change of a shown account
    /// refreshes its rows.
    /// </summary>
    public class BalanceList : BaseExtList<Balance>
    {
        IMultiAssetAccountOrBlock _account;
        bool _forceAllCurrencies;

        public BalanceList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnBalanceChanged += Global_OnBalanceChanged;
                TORLAFENClient.Global.OnAccountSummaryChanged += Global_OnBalanceChanged;
            }
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnBalanceChanged -= Global_OnBalanceChanged;
                TORLAFENClient.Global.OnAccountSummaryChanged -= Global_OnBalanceChanged;
            }
            base.Dispose();
        }

        public bool ForceAllCurrencies
        {
            get { return _forceAllCurrencies; }
            set
            {
                _forceAllCurrencies = value;
                Load(Balances);
            }
        }

        /// <summary>
        /// Shows the balances of the account or blocks; null empties the list.
        /// </summary>
        public void Load(IMultiAssetAccountOrBlock account)
        {
            _account = account;
            Load(Balances);
        }

        IEnumerable<Balance> Balances
        {
            get
            {
                if (_account == null) yield break;
                foreach (IAccountOrBlock aob in _account.AccountOrBlocks)
                {
                    if (aob == null) continue;
                    yield return aob.TotalBalance;
                    if (_forceAllCurrencies)
                        foreach (Balance balance in aob.Balances)
                            yield return balance;
                }
            }
        }

        void Global_OnBalanceChanged(Account account, Currency currency)
        {
            if (_account == null) return;
            foreach (IAccountOrBlock aob in _account.AccountOrBlocks)
            {
                if (aob == null || !(aob.Account == account || aob.AllocationBlock != null && aob.AllocationBlock.Items[account.ID] != null))
                    continue;
                // A currency seen for the first time adds a row; else the rows show the new
                // figures.
                if (Count != CountOf(Balances))
                    Load(Balances);
                else
                    foreach (Balance balance in this)
                        Changed(balance);
                return;
            }
        }

        static int CountOf(IEnumerable<Balance> balances)
        {
            int count = 0;
            foreach (Balance balance in balances) count++;
            return count;
        }
    }

    public class BalanceListView : InverseListView<Balance, BalanceList, AccountSummaryView>
    {
    }
}
