/*
 * Serializable fill record for pairing. Its shared comparer treats two transactions as equal
 * whenever their FillIDs match, ignoring every other field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data.Pairer
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Transaction
    {
        /// <summary>
        /// Pass to hash sets, dictionaries or Distinct to collapse records that share a fill ID.
        /// </summary>
        public static IEqualityComparer<Transaction> Comparer = new ComparerByFillID();

        [Tag(1)] public int FillID;
        [Tag(2)] public int AccountID;
        [Tag(3)] public int ContractID;
        [Tag(4)] public int Quantity;
        [Tag(5)] public DateTime Timestamp;
        [Tag(6)] public DateTime TradeDate;
        [Tag(7)] public double Price;
        [Tag(8)] public double ContractSize;
        [Tag(9)] public bool Active;
        [Tag(10)] public int CurrencyID;
        [Tag(11)] public int HiddenPairedQuantity;
        [Tag(12)] public OrderSide OrderSide;
        [Tag(13)] public FillType FillType;

        public override string ToString()
        {
            return string.Format("FillID: {0}", FillID);
        }

        #region Nested type: ComparerByFillID

        private class ComparerByFillID : IEqualityComparer<Transaction>
        {
            #region IEqualityComparer<Transaction> Members

            /// <summary>
            /// Both arguments are dereferenced, so neither may be null.
            /// </summary>
            public bool Equals(Transaction x, Transaction y)
            {
                return x.FillID == y.FillID;
            }

            /// <summary>
            /// The FillID itself serves as the hash, which matches Equals.
            /// </summary>
            public int GetHashCode(Transaction obj)
            {
                return obj.FillID;
            }

            #endregion
        }

        #endregion
    }
}
