/*
 * Serves the histogram levels of a contract as DDE cells. Each cell reads its mode and level index
 * from its advised parameters, then shows either the volume or the price at that level. The
 * subobject holds one histogram subscription, which Subscribe opens and Unsubscribe cancels.
 */
using System;
using TORLAFEN.API;

namespace TORLAFEN.DDE.Tables
{
    [AdvisedValueParamsDependent]
    public class HistogramCell : ContractSubobjectCell<Histogram>
    {
        private readonly int Index;
        private readonly bool Size;
        public HistogramCell(Histogram Histogram, AdvisedValue AdvisedValue)
            : base(Histogram, AdvisedValue)
        {
            // Params[0] equal to SIZE, in any case, selects volume; any other text selects price.
            // Params[1] must parse as an integer, otherwise Int32.Parse throws.
            Size = AdvisedValue.Params[0].ToUpper() == "SIZE";
            string s = AdvisedValue.Params[1].ToUpper();
            this.Index = Int32.Parse(s);
        }

        public override void Refresh()
        {
            // A missing histogram, or an index at or past Count, blanks the cell.
            if (Parent.Hist != null && Index < Parent.Hist.Count)
            {
                if (Size)
                {
                    this.AdvisedValue.Data = Parent.Hist.GetVolumeAt(this.Index).ToString();
                }
                else
                {
                    // Prices are formatted with DDECulture, while volumes use the default
                    // ToString.
                    this.AdvisedValue.Data = Parent.Hist.GetPriceAt(this.Index).ToString(Manager.DDECulture);
                }
            }
            else
            {
                this.AdvisedValue.Data = String.Empty;
            }
        }
    }

    public class Histogram : ContractSubobject<HistogramCell>
    {
        private Subscription Subscription;
        public Histogram(Contract Contract) : base(Contract) { }

        internal TORLAFEN.API.Histogram Hist { get { return Contract.Histogram; } }

        protected override HistogramCell Create(AdvisedValue value)
        {
            return new HistogramCell(this, value);
        }

        protected override void Subscribe()
        {
            Subscription = TORLAFENClient.Global.SubscribeHistogram(Contract);
        }

        protected override void Unsubscribe()
        {
            if (Subscription != null)
            {
                TORLAFENClient.Global.CancelSubscription(Subscription);
                // Nulling the field makes a second Unsubscribe do nothing.
                Subscription = null;
            }
        }
    }
}
