/*
 * Keeps an ordered watch list of contract rows and header rows and feeds live prices into it. A
 * map from contract to row indexes is rebuilt on each list change, so a price update touches only
 * the rows that show that contract. A counter holds off that rebuild while a price update is
 * raising its own change. Sort orders contracts only within the groups that headers close. A
 * change in the custom price format refreshes the whole list, or one row of a single contract.
 */
using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    public class QuoteList : BaseExtList<ContractOrHeader>
    {
        /// <summary>
        /// Maps a contract to every row index that shows it, so a contract listed twice has two
        /// indexes.
        /// </summary>
        private readonly Dictionary<Contract, List<int>> _ContractIndexes = new Dictionary<Contract, List<int>>();
        /// <summary>
        /// Nonzero while a price update raises a row change. QuoteList_ListChanged then returns
        /// early instead of rebuilding the map.
        /// </summary>
        private readonly InterlockedCounter _suppressListChanged = new InterlockedCounter();
        /// <summary>
        /// When set, prices flagged Hidden or PnLOnly also reach the trackers.
        /// </summary>
        protected bool PitUpdate;

        public QuoteList()
            : base(ExtListEventsFactory<ContractOrHeader>.RegularEventsFactory)
        {
            ListChanged += QuoteList_ListChanged;
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
            }
        }

        private void QuoteCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e)
        {
            if (e.ContractPriceFormat == null)
                RaiseListChanged();
            else
            {
                // The row is found through IndexOf on a new wrapper, so only the first matching
                // row is refreshed.
                Changed(new ContractOrHeader(e.ContractPriceFormat.Contract));
            }
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormat_Changed;
            }
            base.Dispose();
        }

        public void SetContract(int indx, ContractOrHeader contract)
        {
            this[indx] = contract;
        }

        /// <summary>
        /// Swaps the row with the one above it, so indx must be at least 1. MoveDown needs a row
        /// below. Both rows are then reported as changed.
        /// </summary>
        public void MoveUp(int indx)
        {
            ContractOrHeader h = this[indx];
            this[indx] = this[indx - 1];
            this[indx - 1] = h;
            RaiseItemChanged(indx, this[indx]);
            RaiseItemChanged(indx - 1, this[indx - 1]);
        }

        public void MoveDown(int indx)
        {
            ContractOrHeader h = this[indx];
            this[indx] = this[indx + 1];
            this[indx + 1] = h;
            RaiseItemChanged(indx, this[indx]);
            RaiseItemChanged(indx + 1, this[indx + 1]);
        }

        private void Global_OnPriceChanged(Contract contract, Price price)
        {
            // Without PitUpdate, hidden and P/L-only prices are dropped before they reach any
            // tracker.
            if (!PitUpdate && (price.Hidden || price.PnLOnly)) return;
            List<int> indx;
            if (!_ContractIndexes.TryGetValue(contract, out indx)) return;
            foreach (int i in indx)
            {
                ContractOrHeader c = this[i];
                c.Tracker.AddPrice(price);
                // If ChangedAt raises ListChanged, the raised count makes the handler return
                // early. Otherwise it would clear and rebuild the index map that this loop is
                // reading. The finally block restores the count even if a listener throws.
                _suppressListChanged.Increment();
                try
                {
                    ChangedAt(i, c);
                }
                finally
                {
                    _suppressListChanged.Decrement();
                }
            }
        }

        private void QuoteList_ListChanged(BaseExtList<ContractOrHeader> sender, ListEventAction<ContractOrHeader> args)
        {
            // Any other change rebuilds the map from scratch by scanning all rows, skipping null
            // rows and headers.
            if (!_suppressListChanged.Zero)
                return;
            _ContractIndexes.Clear();
            for (int i = 0; i < Count; i++)
            {
                var contract = this[i];
                if (contract != null && contract.IsContract)
                {
                    Contract c = contract.contract;
                    if (!_ContractIndexes.ContainsKey(c))
                        _ContractIndexes.Add(c, new List<int>());
                    _ContractIndexes[c].Add(i);
                }
            }
        }

        public override void Changed(ContractOrHeader item)
        {
            int indx = IndexOf(item);
            if (indx >= 0)
                ChangedAt(indx, item);
        }

        /// <summary>
        /// Example: [B, A, H1, D, C] with header H1 becomes [A, B, H1, C, D]. The items before each
        /// header are sorted and placed ahead of it, and the items after the last header are sorted
        /// and appended at the end.
        /// </summary>
        public override void Sort(IComparer<ContractOrHeader> comparer)
        {
            if (Count < 2)
                return;

            List<ContractOrHeader> list_out = new List<ContractOrHeader>(Count);
            List<ContractOrHeader> list_in = new List<ContractOrHeader>(Count);
            foreach (ContractOrHeader item in this)
            {
                if (item != null && item.IsHeader)
                {
                    // The items collected since the previous header are sorted, and the header is
                    // appended after them to close the group.
                    list_in.Sort(comparer);
                    list_in.Add(item);
                    list_out.AddRange(list_in);
                    list_in.Clear();
                }
                else
                    list_in.Add(item);
            }
            Clear();
            AddRange(list_out);
            list_in.Sort(comparer);
            AddRange(list_in);
            // One change notification for the whole new order lets QuoteList_ListChanged rebuild
            // the index map.
            RaiseListChanged();
        }
    }
}
