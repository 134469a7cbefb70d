/*
 * Keeps one Histogram subobject per contract, created on demand by Create. Whenever the global
 * client reports a histogram, it refreshes the subobject for that subscription's contract. Dispose
 * detaches the handler.
 */
using TORLAFEN.API;

namespace TORLAFEN.DDE.Tables
{   
    public class TableHistogram : TableContractSubobjects<Histogram>
    {
        public TableHistogram(string TableName) : base(TableName)
        {
            TORLAFENClient.Global.OnHistogramReceived += Global_OnHistogramReceived; 
        }

        #region Histogram Events
        void Global_OnHistogramReceived(Subscription Subscription, API.Histogram Hist)
        {
            Refresh(Subscription.Contract);
        }
        #endregion

        protected override Histogram Create(Contract Contract)
        {
            return new Histogram(Contract);
        }
        
        public override void Dispose()
        {
            TORLAFENClient.Global.OnHistogramReceived -= Global_OnHistogramReceived;
            base.Dispose();
        }
    }
}
