using System;
using System.Windows.Forms;
using System.Collections.Generic;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI;
using BRIRETO.CommLib;
using System.Linq;

namespace TORLAFEN.API.UI.Controls
{
    public partial class AccountSelector : UserControl
    {
        public bool IsReadOnly { get; set; }

        public AccountSelector()
        {
            InitializeComponent();

            TORLAFENClient.Global.OnLoginComplete += GlobalOnLoginComplete;
            Hub.Instance.SelectedAccount.OnPropertyChanged += HubOnSelectedAccountChanged;
            Hub.Instance.AllocationBlocks.OnPropertyChanged += HubOnAllocationBlocksChanged; 
        }

        private void GlobalOnLoginComplete()
        {
            ReloadAccounts(AssetClass);
        }

        private void HubOnAllocationBlocksChanged(AllocationBlockList value)
        {
            ReloadAccounts(AssetClass);
        }

        private void HubOnSelectedAccountChanged(IMultiAssetAccountOrBlock value)
        {
            AccountOrBlock = value.ToMaybe().Map(v => value[AssetClass]);
        }

        public Maybe<IAccountOrBlock> AccountOrBlock
        {
            get
            {
                return (actSelectAccount.SelectedCase as IAccountOrBlock).ToMaybe();
            }

            set
            {
                value.Match(
                    accountOrBlock =>
                    {
                        actSelectAccount.SelectedCase = accountOrBlock;
                        return accountOrBlock as object;
                    },
                    () =>
                    {
                        actSelectAccount.SelectedCase = null;
                        return null as object;
                    });

                OnSelectedAccountChanged(actSelectAccount.SelectedCase as IAccountOrBlock);
            }
        }

        private AssetClass AssetClass
        {
            get
            {
                return AssetClassConditions.GetPolicy(AssetPolicyType).AssetClass;
            }
        }

        AssetPolicyType _assetPolicyType;
        public AssetPolicyType AssetPolicyType
        {
            get { return _assetPolicyType; }
            set 
            {
                _assetPolicyType = value;
                ReloadAccounts(AssetClass);
            }
        }

        /// <summary>
        /// Keeps the control visible when only one account is available.
        /// </summary>
        public bool IsVisibleWhenSingleAccount { get; set; }

        private IEnumerable<IAccountOrBlock> GetAllocationBlocks(AssetClass assetClass)
        {
            if (Hub.Instance.AllocationBlocks.Value != null)
            {
                return Hub.Instance.AllocationBlocks.Value
                                    .Where(allocationBlock => allocationBlock.Valid)
                                    .Select(allocationBlock => new AccountOrBlock(allocationBlock) as IAccountOrBlock)
                                    .Where(accountOrBlock => AssetClassConditions.GetAssetClass(accountOrBlock) == assetClass);
            }
            else
            {
                return Tools.Empty<IAccountOrBlock>();
            }
        }

        private static IEnumerable<IAccountOrBlock> GetAccounts(AssetClass assetClass)
        {
            return Hub.Instance.GetAccounts(assetClass);

        }

        IAccountOrBlock GetSeparator()
        {
            return null;
        }

        private void ReloadAccounts(AssetClass assetClass)
        {
            IEnumerable<IAccountOrBlock> displayItems = GetAccountDisplayItems(assetClass);

            actSelectAccount.Cases = null;
            actSelectAccount.Cases = displayItems;

            if (Hub.Instance.SelectedAccount?.Value != null)
            {
                if (!AccountOrBlock.HasValue || !IsSelectedAccountAvailable)
                {
                    AccountOrBlock = Hub.Instance.SelectedAccount.Value[assetClass].ToMaybe();
                }
            }
        }

        private bool IsSelectedAccountAvailable
        {
            get
            {
                return actSelectAccount.Cases
                                        .Cast<IAccountOrBlock>()
                                        .Any(accountOrBlock => accountOrBlock != null && accountOrBlock.Equals(AccountOrBlock.Value));
            }
        }

        #region Actions (gui events)
        private void actionList_Update(object sender, EventArgs e)
        {
            Visible = HasMultipleAccounts() || IsVisibleWhenSingleAccount;

            actSelectAccount.Enabled = !IsReadOnly && TORLAFENClient.Global.CompleteConnected;

            var message = (AccountOrBlock.HasValue
                            ? AccountOrBlock
                            : (Hub.Instance.SelectedAccount?.Value?.Any).ToMaybe())
                            .Map(accountOrBlock => accountOrBlock.DisplayName)
                            .ValueOrDefault("?");

            actSelectAccount.Text = Resources.Localize("&Account: {0}", message);
        }

        private IEnumerable<IAccountOrBlock> GetAccountDisplayItems(AssetClass assetClass)
        {
            List<IAccountOrBlock> displayItems = new List<IAccountOrBlock>();

            displayItems.AddRange(GetAllocationBlocks(assetClass));

            if (displayItems.Any())
            {
                displayItems.Add(GetSeparator());
            }

            displayItems.AddRange(GetAccounts(assetClass));

            return displayItems;
        }

        private void actSelectAccount_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            if (Case != null)
            {
                AccountOrBlock = (Case as IAccountOrBlock).ToMaybe();
            }
        }

        private bool HasMultipleAccounts()
        {
            return Hub.Instance.AvailableAccounts.Count() > 1;
        }

        private void actSelectAccount_CaseDetails(TORLAFEN.UI.Actions.Action sender, ActionCaseDetails details)
        {
            var item = details.Case as IAccountOrBlock;
            details.Checked = AccountOrBlock.HasValue && AccountOrBlock.Value.Equals(item);
        }
        #endregion

        #region Events
        public event Action<IAccountOrBlock> SelectedAccountChanged;

        protected virtual void OnSelectedAccountChanged(IAccountOrBlock e)
        {
            SelectedAccountChanged?.Invoke(e);
        }

        internal void FireSelectedAccountChanged()
        {
            OnSelectedAccountChanged(AccountOrBlock.ValueOrNull());
        }
        #endregion
    }
}
