/*
 * Keeps an ordered list of contracts in step with the global client's price and price-format
 * events. Each event is turned into an item-changed notification for the affected row. When no
 * single contract is affected, a whole-list change is raised instead. The constructor subscribes
 * only when TORLAFENClient.Global exists, and Dispose unsubscribes under the same check before
 * calling the base Dispose.
 */
using System;

using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    public class BaseQuoteList: BaseExtList<Contract>
    {
        /// <summary>
        /// When true, every price change refreshes its row, including hidden and PnL-only prices
        /// that are otherwise ignored.
        /// </summary>
        protected bool PitUpdate = false;

        public BaseQuoteList() : base() {
            if (TORLAFENClient.Global != null) {
                TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
            }
        }

        /// <summary>
        /// A null ContractPriceFormat means the format change is not tied to one contract, so the
        /// whole list is re-announced; otherwise only that contract's row is notified.
        /// </summary>
        void QuoteCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e) {
            if (e.ContractPriceFormat == null) {
                RaiseListChanged();
                return;
            }
            Changed(e.ContractPriceFormat.Contract);
        }

        public override void Dispose() {
            if (TORLAFENClient.Global != null) {
                TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormat_Changed;
            }
            base.Dispose();
        }

        public void SetContract(int indx, Contract contract)
        {
            this[indx] = contract;
        }

        /// <summary>
        /// Swaps the row with the one above it, so indx must be at least 1. Both positions raise
        /// item-changed so a view redraws the two swapped rows.
        /// </summary>
        public void MoveUp(int indx)
        {
            Contract temp = this[indx];
            this[indx] = this[indx - 1];
            this[indx - 1] = temp;
            base.RaiseItemChanged(indx, this[indx]);
            base.RaiseItemChanged(indx - 1, this[indx - 1]);
        }

        /// <summary>
        /// Mirror of MoveUp: indx + 1 must still be a valid index.
        /// </summary>
        public void MoveDown(int indx)
        {
            Contract temp = this[indx];
            this[indx] = this[indx + 1];
            this[indx + 1] = temp;
            base.RaiseItemChanged(indx, this[indx]);
            base.RaiseItemChanged(indx + 1, this[indx + 1]);
        }
        
        private void Global_OnPriceChanged(Contract Contract, Price Price)
        {
            // A visible price that is not PnL-only always refreshes the row; hidden or PnL-only
            // prices refresh it only while PitUpdate is set.
            if (PitUpdate || (!Price.Hidden && !Price.PnLOnly))
                Changed(Contract);
        }

        /// <summary>
        /// Contracts for which IndexOf returns a negative index are ignored, so events for
        /// contracts not in this list cause no redraw.
        /// </summary>
        public override void Changed(Contract item)
        {
            int i = this.IndexOf(item);
            if (i >= 0)
                this.RaiseItemChanged(i, item);
        }
    }
}
