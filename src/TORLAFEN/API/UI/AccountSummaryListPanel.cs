/*
 * Shows the balances of the account currently selected in the shared Hub and reloads them whenever
 * that selection changes, but only while the panel is shown. OnShow attaches the list's Load to
 * the Hub's selection event and loads at once; OnHide detaches it. The all-currencies action
 * toggles a flag held by the list, and the action list's Update handler copies that flag back into
 * the action's check mark. For drag, drop and DDE links, each balance is named after the
 * account-or-block that owns it.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.Layout;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering;
using TORLAFEN.API;

namespace TORLAFEN.API.UI
{
    [BusinessPanel( "Account Summary", MultipleMode = MultipleMode.Allow )]
    public partial class AccountSummaryListPanel : qvAccountSummaryListPanel, IDropDragDdeLinkView
    {
        /// <summary>
        /// Forwards straight to the list, so the panel keeps no copy of the flag of its own.
        /// </summary>
        [XmlSerializable]
        public bool ForceAllCurrencies
        {
            get { return ListView.List.ForceAllCurrencies; }
            set { ListView.List.ForceAllCurrencies = value; }
        }

        public AccountSummaryListPanel() {
            InitializeComponent();

            actColumnSetup.Text = "Row setup...";
        }

        protected internal override void OnShow() {
            base.OnShow();
            
            this.Subscribe();
        }

        protected internal override void OnHide() {
            this.Unsubscribe();
            
            base.OnHide();
        }

        protected virtual void Subscribe() {
            // The handler is attached before the first load, so a selection change after this line
            // still reaches the list; a null selection is simply not loaded.
            this.Hub.SelectedAccount.OnPropertyChanged += this.ListView.List.Load;
            if(this.Hub.SelectedAccount.Value != null) {
                this.ListView.List.Load(this.Hub.SelectedAccount.Value);
            }
        }

        protected virtual void Unsubscribe() {
            this.Hub.SelectedAccount.OnPropertyChanged -= this.ListView.List.Load;
        }

        private Hub Hub {
            get { return TORLAFEN.API.UI.Hub.Instance; }
        }

        public override System.Windows.Forms.ContextMenuStrip ContextMenu {
            get { return contextMenuStrip; }
        }

        private void actAllCurrencies_Click(object sender, EventArgs e) {
            // Only flips the flag; the check mark catches up in actionList_Update.
            this.ForceAllCurrencies = !this.ForceAllCurrencies;
        }

        private void actionList_Update(object sender, EventArgs e) {
            this.actAllCurrencies.Checked = this.ForceAllCurrencies;
        }

        #region IDropDragDdeLinkView Members

        void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support) {
            // Link names are the owning block's Spec, plus "_" and the balance ID's name when the
            // balance has an ID, so Spec "A1" with ID "USD" gives "A1_USD". A balance matches a
            // block when it is that block's total or one of its per-ID balances; with no match the
            // name is empty.
            support.RegisterInverse<Balance, Views.BalanceList, AccountSummaryView>(ListView, balance => {
                foreach (IAccountOrBlock block in Hub.SelectedAccount.Value.AccountOrBlocks) {
                    if (balance == block.TotalBalance || block.Balances.Values.Contains(balance)) {
                        return block.Spec + (balance.ID != null ? "_" + balance.ID.Name : String.Empty);
                    }
                }
                return String.Empty;
            } , "bal");
        }

        #endregion
    }

    public partial class qvAccountSummaryListPanel : QuickViewPanel<BalanceListView>
    {
    }
}
