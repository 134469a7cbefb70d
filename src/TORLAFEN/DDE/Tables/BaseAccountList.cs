/*
 * Account list that subscribes to the global client's traders-changed event when built, if a
 * client exists, and detaches it in Dispose. The handler is empty.
 */
using TORLAFEN.API;

namespace TORLAFEN.DDE.Tables
{
	public class BaseAccountList : BaseExtList<Account>
	{
        public BaseAccountList()
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnTradersChanged += Global_OnTradersChanged;
        }

        private void Global_OnTradersChanged()
        {
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnTradersChanged -= Global_OnTradersChanged;
            base.Dispose();
        }
	}
}
