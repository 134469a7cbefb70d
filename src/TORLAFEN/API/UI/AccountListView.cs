/*
 * Shows accounts in a list with columns for the account itself, its name, and the name of its
 * trader.
 */
using TORLAFEN.API;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.Bases;

namespace TORLAFEN.API.UI
{
	public class AccountListView : ExtListView<Account, ExtList<Account>>
	{
		public AccountListView()
		: base(new ExtView<Account>(new ThisColumn<Account>(),
			new Column<Account, string>("Account Name", Column<Account, string>.DefaultStyle, "Name"),
			new Column<Account, string>("User", Column<Account, string>.DefaultStyle, new DelegateField<Account, string>(GetUser))))
		{
		}

		private static string GetUser(Account account)
		{
            // An account with no trader gets an empty string, so its User cell is blank.
            return account.Trader == null ? "" : account.Trader.Name;
		}
	}
}
