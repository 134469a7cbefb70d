/*
 * Combo box of Account items that uses a nested formatter for its text and sets m_Anywhere on
 * construction. An account with no Trader is labelled with AccountOrBlock's DisplayName, and any
 * other account as "Spec - Trader". SetFilter sets the filter on m_List, and Populate calls
 * FillItems.
 */
using BRIRETO.Filtering.Filters;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
    public class AccountCombo : ExtListCombo<Account, AccountExtList>
    {
        public AccountCombo() : base(TORLAFEN.Singleton<AccountSelectorFormatter>.Instance) { m_Anywhere = true; }

        public void SetFilter(BRIRETO.Filtering.Filters.Filter<Account> filter)
        {
            m_List.Filter = filter;
        }


        private class AccountSelectorFormatter : Formatter<Account>
        {
            public override string Format(Account value)
            {
                if (ReferenceEquals(value.Trader, null))
                    return new AccountOrBlock(value).DisplayName;
                else
                    return string.Format("{0} - {1}", value.Spec, value.Trader);
            }
        }

        public void Populate()
        {
            FillItems();
        }
    }
}
