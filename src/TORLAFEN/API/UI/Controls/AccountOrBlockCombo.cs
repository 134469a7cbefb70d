/*
 * Provides a combo box whose entries are accounts or allocation blocks, kept sorted by display
 * name and shown with the account's trader when one is known. The backing list is filled from the
 * hub's AvailableAccountsNoDelimiters at construction, but only when a global client exists.
 * Afterwards it reloads whenever login completes, the traders configuration changes or the hub's
 * allocation blocks change. Dispose detaches those three handlers before the base disposal.
 */
using System;
using System.Collections.Generic;
using TORLAFEN;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Controls
{
    public class AccountOrBlockCombo : ExtListCombo<IAccountOrBlock, AccountOrBlockExtList>
    {
        
        public AccountOrBlockCombo()
            : base( Singleton<AccountOrBlockCombo.AccountOrBlockSelectorFormatter>.Instance )
        {
            m_Anywhere = true;
        }

        private class AccountOrBlockSelectorFormatter : Formatter<IAccountOrBlock>
        {
            public override string Format( IAccountOrBlock value )
            {
                // Both the account and its trader must be set. A display name A1 with trader T
                // formats as "A1 - T"; otherwise the result is just "A1".
                if( value.Account != null && value.Account.Trader != null )
                {
                    return string.Format("{0} - {1}", value.DisplayName, value.Account.Trader);
                }
                else
                {
                    return value.DisplayName;
                }
            }
        }
    }

    public class AccountOrBlockExtList : ExtList<IAccountOrBlock>
    {
        public AccountOrBlockExtList() 
            : base( new AllocationOrBlockNamedComparer() )
        {
            // Without a global client, no handlers are attached and nothing is loaded; Dispose
            // repeats this check.
            if( TORLAFENClient.Global != null )
            {
                TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
                TORLAFENClient.Global.OnTradersChanged += new OnConfigChangedEvent(Global_OnTradersChanged);
                Hub.Instance.AllocationBlocks.OnPropertyChanged += new TrackedProperty<AllocationBlockList>.OnPropertyChangedEvent(AllocationBlocks_OnPropertyChanged);
                Load( Hub.Instance.AvailableAccountsNoDelimiters );
            }
        }

        private void AllocationBlocks_OnPropertyChanged( AllocationBlockList value )
        {
            Reload();
        }

        public override void Dispose()
        {
            if( TORLAFENClient.Global != null )
            {
                // Unsubscribing lets the hub and client drop their references to this list, so it
                // stops reloading after disposal.
                Hub.Instance.AllocationBlocks.OnPropertyChanged -= new TrackedProperty<AllocationBlockList>.OnPropertyChangedEvent(AllocationBlocks_OnPropertyChanged);
                TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
                TORLAFENClient.Global.OnTradersChanged -= new OnConfigChangedEvent(Global_OnTradersChanged);
            }

 	         base.Dispose();
        }

        private void Global_OnTradersChanged()
        {
            Reload();
        }

        private void Global_OnLoginComplete()
        {
            Reload();
        }

        private class AllocationOrBlockNamedComparer : IComparer<IAccountOrBlock>
        {
            public int Compare( IAccountOrBlock x, IAccountOrBlock y )
            {
                // string.CompareTo compares culture-sensitively, so the order follows the current
                // culture.
                return x.DisplayName.CompareTo( y.DisplayName );
            }
        }
    }
}
