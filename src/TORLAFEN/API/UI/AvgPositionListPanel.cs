/*
 * Lists average positions for the account selected in the Hub and offers exit, exit all, roll,
 * custom average price format and a task view for the selected row. OnShow hooks the list reload
 * to the Hub's selection and routes this panel's ExitPositions event to Hub.ExitPositions; OnHide
 * undoes both. GetExitPositions builds the set that the exit and roll actions act on.
 * actionList_Update calls the same method to enable them, so a button is enabled exactly when its
 * click has positions to work on.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    [BusinessPanel("Average Positions", MultipleMode = MultipleMode.Allow, SuperCategory = "Positions")]
    public partial class AvgPositionListPanel : qvAvgPositionListPanel, IDropDragDdeLinkView
    {
        public AvgPositionListPanel()
        {
            InitializeComponent();

            UpdateFilter();
        }

        #region Connect/Disconnect

        protected internal override void OnShow()
        {
            base.OnShow();

            this.Hub.SelectedAccount.OnPropertyChanged += ListView.List.Load;
            this.ExitPositions += Hub.ExitPositions;

            if (this.Hub.SelectedAccount.Value != null) {
                ListView.List.Load(this.Hub.SelectedAccount.Value);
            }
        }
        protected internal override void OnHide()
        {
            this.Hub.SelectedAccount.OnPropertyChanged -= ListView.List.Load;
            this.ExitPositions -= Hub.ExitPositions;

            base.OnHide();
        }

        #endregion

        #region Variables

        private Hub Hub
        {
            get { return TORLAFEN.API.UI.Hub.Instance; }
        }
        public void FocusToPosition(IPositionWrapper Position)
        {
            ListView.SelectedObject = Position;
        }
        #endregion

        #region Method

        private void UpdateFilter()
        {
        }

        /// <summary>
        /// Keeps non-null positions with non-zero net volume and notes each contract held under an
        /// allocation block. Plain account positions on such a contract are then dropped. For
        /// example, if block B and account X both hold contract C, only B's entry stays, while
        /// account Y's position in contract D, with no block, stays.
        /// </summary>
        private List<IPositionWrapper> GetExitPositions(bool OnlySelected) {
            List<IPositionWrapper> selPositions = new List<IPositionWrapper>();
            SortedList<Contract, int> reverseAccPositions = new SortedList<Contract, int>();
            int i = 0;
            foreach (IPositionWrapper pos in ListView.List) {
                // The && short-circuits, so i only counts up when OnlySelected is set, and it
                // counts every row before the null and volume checks so it keeps matching the row
                // index.
                if (OnlySelected && ListView.SelectedIndices.IndexOf(i++) <= -1) {
                    continue;
                }
                if (pos != null && pos.Net.Volume != 0) {
                    selPositions.Add(pos);
                    if (!reverseAccPositions.ContainsKey(pos.Contract) && pos.Account.AllocationBlock != null) {
                        reverseAccPositions.Add(pos.Contract, 0);
                    }
                }
            }
            // Walks backwards so RemoveAt does not shift items not yet visited.
            for (int i2 = selPositions.Count - 1; i2 >= 0; i2--) {
                if (selPositions[i2].Account.AllocationBlock == null && reverseAccPositions.ContainsKey(selPositions[i2].Contract)) {
                    selPositions.RemoveAt(i2);
                }
            }
            return selPositions;
        }
        
        private void actExit_Click(object sender, EventArgs e)
        {
            ExitPositions(GetExitPositions(true));
        }

        #region Event Log

        private void _ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListView.SelectedObject != null) {
                // Publishes the selected row's contract to Hub.SelectedContract; clearing the
                // selection leaves the previous contract in place.
                this.Hub.SelectedContract.Value = this.ListView.SelectedObject.Contract;
            }
        }

        private void actAvgPriceFormat_Click(object sender, EventArgs e)
        {
            // The list is only redrawn when the selector reports a change.
            if (PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.AvgCustomPriceFormat, this.ListView.SelectedObjects)) {
                this.ListView.RefreshList();                
            }
        }
        #endregion

        #endregion
        public override void HideUnaccessible() {
            base.HideUnaccessible();
            // Roll is shown only when the SecurityFuture bit is set in the entitled asset classes.
            actRoll.Visible = (AssetClassConditions.EntitledAssetClasses & AssetClass.SecurityFuture) != 0;
        }

        private void actionList_Update(object sender, EventArgs e) {
            actAvgPriceFormat.Enabled = ListView.SelectedObject != null;

            // Exit, roll and exit all need a fully connected client; otherwise all three are
            // switched off together.
            if (TORLAFENClient.Global.CompleteConnected) {
                List<IPositionWrapper> selPositions = GetExitPositions(true);
                this.actExit.Enabled = selPositions.Count > 0;
                // Roll needs exit to be possible and every selected candidate to be a security
                // future; Find returns null when none differs.
                actRoll.Enabled = this.actExit.Enabled && selPositions.Find(p => AssetClassConditions.GetAssetClass(p.Contract) != AssetClass.SecurityFuture) == null;

                List<IPositionWrapper> allPositions = GetExitPositions(false);
                // Exit all is also blocked when the Hub restricts exit all for the accounts behind
                // the candidates.
                this.actExitAll.Enabled = allPositions.Count > 0 && !Hub.IsExitAllRestricted(this.GetAccounts(allPositions));
            } else {
                actRoll.Enabled = actExit.Enabled = actExitAll.Enabled = false;
            }

            actPosTask.Enabled = ListView.SelectedObject != null;
        }

        /// <summary>
        /// Lazily yields each position's account, skipping positions whose account is null.
        /// </summary>
        private IEnumerable<Account> GetAccounts(ICollection<IPositionWrapper> positions)
        {
            foreach (var pos in positions) {
                if (pos.Account.Account != null) {
                    yield return pos.Account.Account;
                }
            }
        }

        #region IDropDragDdeLinkView Members

        public event TORLAFEN.API.UI.ExitPositionsEvent ExitPositions;

        void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
        {
            // Links are named account Spec, "_", then contract symbol, for example "ACC1_ABC";
            // each position also yields its contract.
            support.Register<IPositionWrapper, Contract, AccountPositionList>(this.ListView, pos => pos.Account.Spec + "_" + pos.Contract.Symbol, "acct", p => new[] { p.Contract }, "Account", "Symbol");
        }

        #endregion


        private void actExitAll_Click(object sender, EventArgs e)
        {
            ExitPositions(GetExitPositions(false));
        }

        private void actRoll_Click(object sender, EventArgs e)
        {
            // Rolls the same selected candidates that enable the roll action.
            API.UI.Hub.Instance.Roll(this.GetExitPositions(true));
        }

        private void actPosTask_Click(object sender, EventArgs e)
        {
            TaskManager.ShowManager(ListView.SelectedObject.Account.Account, ListView.SelectedObject.Contract, 1);
        }

    }

    public partial class qvAvgPositionListPanel : TORLAFEN.UI.QuickViewPanel<AvgPositionListView>
    {
    }

    /// <summary>
    /// Applies a Contract filter to positions through their field named "Contract".
    /// </summary>
    class PositionContractFilterAdapter : FieldFilter<Position, Contract>
    {
        public PositionContractFilterAdapter(Filter<Contract> ContractFilter) : base( "Contract", ContractFilter ) { }
    }
}
