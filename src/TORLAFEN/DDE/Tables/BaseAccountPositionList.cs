/*
 * Passes average-position changes to a base list as freshly wrapped positions. It subscribes only
 * when the global client exists and unsubscribes in Dispose before base disposal. Unlike
 * AccountPositionList it loads nothing itself and ignores login.
 */
using TORLAFEN.API;
using TORLAFEN.API.UI;

namespace TORLAFEN.DDE.Tables
{
    internal class BaseAccountPositionList : BaseExtList<IPositionWrapper>
    {
        public BaseAccountPositionList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnAvgPositionChanged += GlobalOnAvgPositionChanged;
            }
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnAvgPositionChanged -= GlobalOnAvgPositionChanged;
            }
            base.Dispose();
        }

        void GlobalOnAvgPositionChanged(Account account, Position position)
        {
            Changed(new OrdinaryPositionWrapper(position));
        }
    }
}
