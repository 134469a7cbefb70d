/*
 * Adapters that hand account lookup to Manager and route login-complete subscriptions directly
 * onto the global client's event.
 */
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.DDE.Tables;

namespace TORLAFEN.DDE
{
    internal class DdeFindAccount : IFindAccount
    {
        #region IFindAccount Members

        public IAccountOrBlock Find(string accountId)
        {
            return Manager.FindAccount(accountId);
        }

        #endregion
    }

    internal class DdeOnLoginCompleteEvent : IOnLoginCompleteEvent
    {
        public event OnLoginCompleteEvent OnLoginComplete
        {
            add { TORLAFENClient.Global.OnLoginComplete += value; }
            remove { TORLAFENClient.Global.OnLoginComplete -= value; }
        }
    }
}
