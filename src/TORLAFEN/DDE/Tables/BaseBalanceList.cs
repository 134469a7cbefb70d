/*
 * Keeps a balance list in step with the global client. When a global client exists at
 * construction, it subscribes to the balance and account-summary events, and each event marks the
 * affected Balance as changed. Dispose detaches the same handlers before the base cleanup.
 */
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    public class BaseBalanceList : BaseExtList<Balance>
    {
        public BaseBalanceList() {
            if (TORLAFENClient.Global != null) {
                TORLAFENClient.Global.OnBalanceChanged += Global_OnBalanceChanged;
                TORLAFENClient.Global.OnAccountSummaryChanged += Global_OnAccountSummaryChanged;
            }
        }
        public override void Dispose() {
            if (TORLAFENClient.Global != null) {
                TORLAFENClient.Global.OnBalanceChanged -= Global_OnBalanceChanged;
                TORLAFENClient.Global.OnAccountSummaryChanged -= Global_OnAccountSummaryChanged;
            }
            base.Dispose();
        }
        private void Global_OnBalanceChanged(Account Account, Currency Currency) {
            // Only a balance that already exists for this currency is reported. A null lookup
            // result is ignored.
            var found = Account.Balances[Currency];
            if (found != null) {
                Changed(found);
            }
        }
        private void Global_OnAccountSummaryChanged(Account Account, Currency Currency) {
            // The currency argument is ignored here: any summary change reports the account's
            // total balance.
            Changed(Account.TotalBalance);
        }
    }
}
