/*
 * Holds account records whose fields carry Tag numbers for ProtoSharp serialization, plus rules
 * that pick an omnibus string by secured mode and derive a parent account. Account inherits its ID
 * and caching helpers from NamedEntityEx, and its Key is Spec, so the string cache indexes
 * accounts by Spec rather than by a Name field.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class AccountClearer
    {
        [Tag(10)]
        public int UserAccountID;
        [Tag(11)]
        public int ExchangeID;
        [Tag(12)]
        public int ClearingHouseID;
    }

    public class Account : NamedEntityEx
    {
        public const string ProhibitedOmnibus = "PROHIBITED";

        [Tag(2)]
        public int UserID;
        [Tag(3)]
        public string Spec;
        [Tag(4)]
        public AccountType Type;
        [Tag(5)]
        public double InitialAmount;
        [Tag(6)]
        public int ClearingID;
        [Tag(7)]
        public bool Active;
        [Tag(8)]
        public string Omnibus;
        [Tag(9)]
        public string FirmID;
        [Tag(10)]
        public bool IsMargined;
        [Tag(11)]
        public string ubix_party;
        [Tag(13)]
        public bool ReadOnly;
        [Tag(14)]
        public int RiskProviderID;
        [Tag(15)]
        public string SecuredOmnibus;
        [Tag(16)]
        public string HoldingAccount;
        [Tag(17)]
        public PostAllocationPermission PostAllocationPermission;
        [Tag(18)]
        public int BaseCurrencyID;
        [Tag(19)]
        public int ClearingHouseUBIXMapID;
        [Tag(20)]
        public MarginAccountType MarginAccountType;
        [Tag(21)]
        public bool MarginCallExempt;
        [Tag(22)]
        public int InitialCurrencyID;
        
        /// <summary>
        /// A blank Omnibus or SecuredOmnibus is first rewritten to null on the object itself, so
        /// the ?? fallback below treats "" like a missing value. Giveup accounts return Omnibus in
        /// every mode, possibly null. Otherwise Secured yields SecuredOmnibus or "PROHIBITED",
        /// Segregated yields Omnibus, and any other mode yields "PROHIBITED". For example, a
        /// non-giveup account with SecuredOmnibus "" in Secured mode gets "PROHIBITED".
        /// </summary>
        public string GetOmnibus(SecuredMode securedMode)
        {
            if (string.IsNullOrEmpty(Omnibus))
                Omnibus = null;
            if (string.IsNullOrEmpty(SecuredOmnibus))
                SecuredOmnibus = null;
            if (Type == AccountType.Giveup)
                return Omnibus;
            if (securedMode == SecuredMode.Secured)
                return SecuredOmnibus ?? ProhibitedOmnibus;
            if (securedMode == SecuredMode.Segregated)
                return Omnibus;
            return ProhibitedOmnibus;
        }

        /// <summary>
        /// True exactly when GetOmnibus(SecuredMode.Secured) would not fall back to
        /// ProhibitedOmnibus.
        /// </summary>
        public bool IsSecuredAllowed
        {
            get { return Type == AccountType.Giveup || !String.IsNullOrEmpty(SecuredOmnibus); }
        }

        public override string Key
        {
            get { return Spec; }
        }

        /// <summary>
        /// ubix_party is returned only for margined accounts when it is non-blank and differs from
        /// Spec. For example, Spec "A1" with ubix_party "A1" or "  " gives null. The null check
        /// runs before Trim, so a null value never reaches it.
        /// </summary>
        public string ParentAccount
        {
            get
            {
                return IsMargined && !string.IsNullOrEmpty(ubix_party) && ubix_party != Spec && ubix_party.Trim().Length > 0 
                    ? ubix_party : null;
            }
        }
    }
}
