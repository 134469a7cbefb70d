/*
 * Declares a field-only marker attribute with an optional TimeLimit flag that defaults to false,
 * and a tagged balance record for an account and currency on a date.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    [AttributeUsage(AttributeTargets.Field)]
    public class CashAdjustmentAttribute : Attribute
    {
        public bool TimeLimit { get; set; }

        public CashAdjustmentAttribute(bool timeLimit = false)
        {
            TimeLimit = timeLimit;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Balance
    {
        [Tag(1)]
        public int AccountID;
        [Tag(2)]
        public int CurrencyID;
        [Tag(3)]
        public DateTime Date;
        [Tag(4)]
        public int ExternalID;
        [Tag(5)]
        public double Amount;
        [Tag(6)]
        public EquityBalance EquityBalance;
        /// <summary>
        /// Nullable, so an unset cash value stays distinct from a cash value of zero.
        /// </summary>
        [Tag(7)]
        public double? Cash;
        [Tag(8)]
        public long SnapshotID; 
        [Tag(9)] 
        public string Comment;
        [Tag(10)]
        public int RelatedFillID;
        [Tag(11)]
        public int RelatedContractID;
        [Tag(12)]
        public CashChangeReason ChangeReason;
        [Tag(13)]
        public int RelatedFundID;
    }
}
