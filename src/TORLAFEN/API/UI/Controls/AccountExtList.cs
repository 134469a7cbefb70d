using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
    /// <summary>
    /// The client's accounts, loaded again after each login, as the account combos list them.
    /// </summary>
    public class AccountExtList : ExtList<Account>
    {
        public AccountExtList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
                Load(TORLAFENClient.Global.Accounts);
            }
        }

        private void Global_OnLoginComplete()
        {
            Load(TORLAFENClient.Global.Accounts);
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            base.Dispose();
        }
    }

    /// <summary>
    /// The client's traders, loaded again after each login and each change of the traders.
    /// </summary>
    public class TraderExtList : ExtList<Trader>
    {
        public TraderExtList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
                TORLAFENClient.Global.OnTradersChanged += Global_OnTradersChanged;
                Load(TORLAFENClient.Global.Traders);
            }
        }

        private void Global_OnLoginComplete()
        {
            Load(TORLAFENClient.Global.Traders);
        }

        private void Global_OnTradersChanged()
        {
            Load(TORLAFENClient.Global.Traders);
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
                TORLAFENClient.Global.OnTradersChanged -= Global_OnTradersChanged;
            }
            base.Dispose();
        }
    }
}
