/*
 * A filtered, position-addressed table of accounts shown through AccountView, with no smart filter
 * delegates.
 */
using TORLAFEN.API;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.DDE.Tables
{
    internal class TableAccounts : FilteredExtTable<Account, AccountExtList, AccountView>
    {
        public TableAccounts(string name, string filter) : base(name, filter)
        {
        }
    }
}
