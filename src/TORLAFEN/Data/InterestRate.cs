/*
 * Records a rate for one currency on a date; PrimaryKey returns CurrencyID only, so rates for
 * different dates share one key.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;


namespace TORLAFEN.Data {
    [EditorBrowsable(EditorBrowsableState.Never)] 
    public class InterestRate : IDEntityEx {
        [Tag(1)]
        public int CurrencyID;

        [Tag(2)]
        public DateTime Date;

        [Tag(3)]
        public double Rate;

        public override int PrimaryKey { get { return CurrencyID; } }
    }
}
