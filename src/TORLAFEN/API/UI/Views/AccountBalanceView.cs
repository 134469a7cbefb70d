/*
 * Shows an account by name with its account columns, then the account's total balance through the
 * mini balance columns.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    public class AccountBalanceView : ExtView<Account>
    {
        public AccountBalanceView()
        :base(Singleton<NamedStyle<Account>>.Instance)
        {
			this.AddView(Singleton<AccountView>.Instance);
            this.AddView<Balance>(new Column<Balance>("Balance", "TotalBalance"), Singleton<MiniBalanceView>.Instance);
        }
    }
}
