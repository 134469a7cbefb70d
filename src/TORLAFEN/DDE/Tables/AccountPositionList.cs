/*
 * Keeps a list of wrappers for every account's average positions, loaded at construction and kept
 * current from client events. When the global client exists, the constructor subscribes to
 * average-position changes and login completion, then loads all positions, and Dispose detaches
 * both handlers before base disposal. Without a global client the list stays empty and subscribes
 * to nothing.
 */
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal class AccountPositionList : ExtList<IPositionWrapper>
    {
        public AccountPositionList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnAvgPositionChanged += Global_OnAvgPositionChanged;
                TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
                Load(Positions);
            }
        }

        /// <summary>
        /// After login the list is rebuilt through Reload rather than patched row by row.
        /// </summary>
        void Global_OnLoginComplete()
        {
            Reload();
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnAvgPositionChanged -= Global_OnAvgPositionChanged;
                TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            }
            base.Dispose();
        }

        /// <summary>
        /// Lazily walks each account's average positions and wraps each in a new wrapper, so every
        /// enumeration yields fresh wrapper objects.
        /// </summary>
        IEnumerable<IPositionWrapper> Positions
        {
            get
            {
                foreach (Account account in TORLAFENClient.Global.Accounts)
                    foreach (Position position in account.AvgPositions)
                        yield return new OrdinaryPositionWrapper(position);
            }
        }

        void Global_OnAvgPositionChanged(Account account, Position position)
        {
            Changed(new OrdinaryPositionWrapper(position));
        }
    }
}
