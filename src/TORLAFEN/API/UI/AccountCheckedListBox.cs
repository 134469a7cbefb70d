/*
 * Checked list box of accounts that puts checked items first and shows each Account by the display
 * name of an AccountOrBlock built around it.
 */
using System.Windows.Forms;
using TORLAFEN.UI.Controls;

using TORLAFEN.API;

namespace TORLAFEN.API.UI
{
    public class AccountCheckedListBox : FilteredExtCheckedListBox<Account>
    {
	    public AccountCheckedListBox()
        {
            CheckedFirst = true;
        }

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            Account account = e.ListItem as Account;
            if (account != null)
            {
                e.Value = new AccountOrBlock(account).DisplayName;
            }
        }
    }
}
