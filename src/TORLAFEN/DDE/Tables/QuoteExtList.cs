/*
 * Two contract lists that keep quote subscriptions on the global client in step with their
 * contents. Adds, inserts and range adds subscribe the new contracts, removals unsubscribe first,
 * and Load unsubscribes the current contents before replacing them and subscribing the new ones.
 * QuoteList applies this over BaseQuoteList. QuoteExtList repeats the same logic over ExtList and
 * also raises row-change notifications when a contract's price or custom price format changes. It
 * loads every client contract at construction.
 */
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    public class QuoteList :
        API.UI.Views.BaseQuoteList
    {
        public override void Add(Contract item)
        {
            base.Add(item);
            TORLAFENClient.Global.Subscribe(item, false);
        }

        public override void AddRange(System.Collections.Generic.IEnumerable<Contract> col)
        {
            base.AddRange(col);
            Subscribe(col);
        }

        public override void Insert(int index, Contract item)
        {
            base.Insert(index, item);
            TORLAFENClient.Global.Subscribe(item, false);
        }

        public override bool Remove(Contract item)
        {
            // Unsubscribing runs before base.Remove, so it happens even if the item turns out not
            // to be in the list.
            TORLAFENClient.Global.Unsubscribe(item);
            return base.Remove(item);
        }

        public override void RemoveAt(int index)
        {
            // The contract is read before removal; after base.RemoveAt this index would hold
            // another item or be out of range.
            TORLAFENClient.Global.Unsubscribe(this[index]);
            base.RemoveAt(index);
        }

        public override void Load(System.Collections.Generic.IEnumerable<Contract> list)
        {
            // Runs over the old contents before base.Load replaces them; swapping the order would
            // unsubscribe the newly loaded contracts instead.
            Unsubscribe(this);
            base.Load(list);
            Subscribe(list);
        }

        void Unsubscribe(System.Collections.Generic.IEnumerable<Contract> col)
        {
            foreach (Contract c in col)
                TORLAFENClient.Global.Unsubscribe(c);
        }

        void Subscribe(System.Collections.Generic.IEnumerable<Contract> col)
        {
            foreach (Contract c in col)
                TORLAFENClient.Global.Subscribe(c, false);
        }
    }

    public class QuoteExtList : ExtList<Contract>
    {
        /// <summary>
        /// When true, hidden and PnL-only prices also raise row updates in Global_OnPriceChanged.
        /// </summary>
        protected bool PitUpdate;
        public QuoteExtList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
                Load(TORLAFENClient.Global.Contracts);
            }
        }

        void QuoteCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e)
        {
            // With no ContractPriceFormat the whole list is signalled as changed; otherwise only
            // the affected contract's row.
            if (e.ContractPriceFormat == null)
                RaiseListChanged();
            else
                Changed(e.ContractPriceFormat.Contract);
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

        void Global_OnPriceChanged(Contract Contract, Price Price)
        {
            // Example: a Hidden price with PitUpdate false is ignored; with PitUpdate true it
            // still raises Changed.
            if (PitUpdate || !(Price.Hidden || Price.PnLOnly))
                Changed(Contract);
        }

        public override void Changed(Contract item)
        {
            // A contract that is not in the list gives -1 and is skipped, so price events for
            // unlisted contracts raise nothing.
            int i = IndexOf(item);
            if (i >= 0) RaiseItemChanged(i, item);
        }

        public override void Add(Contract item)
        {
            base.Add(item);
            TORLAFENClient.Global.Subscribe(item, false);
        }

        public override void AddRange(System.Collections.Generic.IEnumerable<Contract> col)
        {
            base.AddRange(col);
            Subscribe(col);
        }

        public override void Insert(int index, Contract item)
        {
            base.Insert(index, item);
            TORLAFENClient.Global.Subscribe(item, false);
        }

        public override bool Remove(Contract item)
        {
            TORLAFENClient.Global.Unsubscribe(item);
            return base.Remove(item);
        }

        public override void RemoveAt(int index)
        {
            TORLAFENClient.Global.Unsubscribe(this[index]);
            base.RemoveAt(index);
        }

        public override void Load(System.Collections.Generic.IEnumerable<Contract> list)
        {
            // Old contents are unsubscribed before they are replaced, as in QuoteList.Load.
            Unsubscribe(this);
            base.Load(list);
            Subscribe(list);
        }

        void Unsubscribe(System.Collections.Generic.IEnumerable<Contract> col)
        {
            foreach (Contract c in col)
                TORLAFENClient.Global.Unsubscribe(c);
        }

        void Subscribe(System.Collections.Generic.IEnumerable<Contract> col)
        {
            foreach (Contract c in col)
                TORLAFENClient.Global.Subscribe(c, false);
        }
    }
}
