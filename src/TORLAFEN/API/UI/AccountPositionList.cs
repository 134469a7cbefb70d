using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The positions of the selected account (or of each account or block it holds): the average
    /// ones, or the detailed ones (one a fill). Load shows an account's positions; a position
    /// change of a shown account adds, updates or removes its row.
    /// </summary>
    public class AccountPositionList : BaseExtList<IPositionWrapper>
    {
        IMultiAssetAccountOrBlock _account;

        protected virtual bool Detailed => false;

        public AccountPositionList()
        {
            if (TORLAFENClient.Global != null)
            {
                if (Detailed)
                    TORLAFENClient.Global.OnDetailedPositionChanged += Global_OnPositionChanged;
                else
                    TORLAFENClient.Global.OnAvgPositionChanged += Global_OnPositionChanged;
            }
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnDetailedPositionChanged -= Global_OnPositionChanged;
                TORLAFENClient.Global.OnAvgPositionChanged -= Global_OnPositionChanged;
            }
            base.Dispose();
        }

        /// <summary>
        /// Shows the positions of the account or blocks; null empties the list.
        /// </summary>
        public void Load(IMultiAssetAccountOrBlock account)
        {
            _account = account;
            Load(Positions);
        }

        IEnumerable<IPositionWrapper> Positions
        {
            get
            {
                if (_account == null) yield break;
                foreach (IAccountOrBlock aob in _account.AccountOrBlocks)
                {
                    if (aob == null) continue;
                    IEnumerable<IPositionWrapper> positions = Detailed
                        ? ((AccountOrBlock)aob).DetailedPositions
                        : aob.AvgPositions;
                    foreach (IPositionWrapper position in positions)
                        yield return position;
                }
            }
        }

        void Global_OnPositionChanged(Account account, Position position)
        {
            if (_account == null || position == null) return;
            bool shown = false;
            foreach (IAccountOrBlock aob in _account.AccountOrBlocks)
                if (aob != null && (aob.Account == account || aob.AllocationBlock != null && aob.AllocationBlock.Items[account.ID] != null))
                    shown = true;
            if (!shown) return;
            // The rows are rebuilt from the account's positions: a new position adds a row, a
            // changed one shows its new figures and a deleted one goes.
            Load(Positions);
        }
    }

    /// <summary>
    /// The detailed positions of the selected account.
    /// </summary>
    public class DetailedPositionList : AccountPositionList
    {
        protected override bool Detailed => true;
    }
}
