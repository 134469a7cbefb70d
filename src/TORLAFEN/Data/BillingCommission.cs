/*
 * Tagged records of billing amounts keyed by user: commissions per base contract and commission
 * type, user fees per base contract with a Pit flag, and software fees per software ID. Every
 * record except the software fee also carries a currency ID.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class CommissionRecord
    { 
        [Tag(1)]
        public int UserID;
        [Tag(2)]
        public int BaseContractID;
        [Tag(3)]
        public CommissionType Type; 
        [Tag(4)]
        public double Commissions;
        [Tag(5)]
        public int CurrencyID;
        [Tag(6)]
        public int FeeMask;
    }

    public class UserFeeRecord
    {
        [Tag(1)]
        public int UserID;
        [Tag(2)]
        public int BaseContractID;
        [Tag(3)]
        public bool Pit;
        [Tag(4)]
        public int CurrencyID;
        [Tag(5)]
        public double Value;
    }

    public class SoftwareFeeRecord
    {
        [Tag(1)]
        public int UserID;
        [Tag(2)]
        public int SoftwareID;
        [Tag(3)]
        public double Value;
    }
}
