using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.ExtListView;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The orders of the client as a tree (an order's children under it), in the standard order
    /// columns.
    /// </summary>
    public class OrderListView : TreeListView<AbstractOrderListItem, Views.OrderList, StandardOrderView>
    {
    }

    /// <summary>
    /// Base of the order list panels (working, completed, strategy orders): a derived panel names
    /// the orders it shows through GetOrderFilter; the panel shows those of them that belong to
    /// the account selected in the Hub and pass the user's filter.
    /// </summary>
    public class OrderListPanel : FilteredListPanel<AbstractOrderListItem, Views.OrderList, OrderListView>
    {
        /// <summary>
        /// Passes the accounts of the account or block that the tracked property holds now; none
        /// while it holds nothing.
        /// </summary>
        public class AccountOrBlockTrackedFilter : Filter<Account>
        {
            private readonly TrackedProperty<IMultiAssetAccountOrBlock> _accountOrBlock;

            public AccountOrBlockTrackedFilter(TrackedProperty<IMultiAssetAccountOrBlock> accountOrBlock)
            {
                _accountOrBlock = accountOrBlock;
            }

            public override bool Test(Account account)
            {
                return account != null && _accountOrBlock.Value != null && TORLAFEN.API.UI.Hub.AccountFilter(_accountOrBlock.Value, account);
            }
        }

        /// <summary>
        /// An order passes when its account (or its block) is the selected one.
        /// </summary>
        private class SelectedAccountOrderFilter : Filter<AbstractOrderListItem>
        {
            public override bool Test(AbstractOrderListItem item)
            {
                var selected = TORLAFEN.API.UI.Hub.Instance.SelectedAccount.Value;
                if (selected == null)
                    return false;
                foreach (IAccountOrBlock accountOrBlock in selected.AccountOrBlocks)
                    if (TORLAFEN.API.UI.Hub.AccountOrBlockFilter(accountOrBlock, item.Account, item.AllocationBlock)
                        || item.Account != null && TORLAFEN.API.UI.Hub.AccountFilter(accountOrBlock, item.Account))
                        return true;
                return false;
            }
        }

        private Filter<AbstractOrderListItem> _userFilter;
        private IContainer components;
        protected ImageList imageList;

        public OrderListPanel()
        {
            components = new Container();
            imageList = new ImageList(components);
            UpdateFilter();
        }

        protected Hub Hub
        {
            get { return TORLAFEN.API.UI.Hub.Instance; }
        }

        /// <summary>
        /// The orders this panel lists; all by default.
        /// </summary>
        protected virtual Filter<AbstractOrderListItem> GetOrderFilter()
        {
            return Singleton<NoFilter<AbstractOrderListItem>>.Instance;
        }

        /// <summary>
        /// The user's filter; the list shows the orders that pass it, the panel's own order
        /// filter and the selected account.
        /// </summary>
        public override Filter<AbstractOrderListItem> Filter
        {
            get { return _userFilter; }
            set
            {
                _userFilter = value;
                UpdateFilter();
            }
        }

        /// <summary>
        /// Rebuilds the list's filter after the panel's order filter or the selected account
        /// changed.
        /// </summary>
        protected void UpdateFilter()
        {
            Filter<AbstractOrderListItem> filter = new AndFilter<AbstractOrderListItem>(GetOrderFilter(), Singleton<SelectedAccountOrderFilter>.Instance);
            if (_userFilter != null && !(_userFilter is NoFilter<AbstractOrderListItem>))
                filter = filter.And(_userFilter);
            base.Filter = filter;
        }

        private void SelectedAccount_OnPropertyChanged(IMultiAssetAccountOrBlock value)
        {
            UpdateFilter();
        }

        protected internal override void OnShow()
        {
            base.OnShow();
            Hub.SelectedAccount.OnPropertyChanged += SelectedAccount_OnPropertyChanged;
            UpdateFilter();
        }

        protected internal override void OnHide()
        {
            Hub.SelectedAccount.OnPropertyChanged -= SelectedAccount_OnPropertyChanged;
            base.OnHide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
