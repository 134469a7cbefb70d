using System;
using System.ComponentModel;

namespace TORLAFEN.Data
{
    /// <summary>
    /// Represents the various account types.
    /// </summary>
    [Serializable]
    public enum AccountType
    {
        /// <summary>
        /// A standard customer account.
        /// </summary>
        Customer = 0,

        /// <summary>
        /// An futures account for a house futures account.
        /// </summary>
        House,

        /// <summary>
        /// CME 106-R account.
        /// </summary>
        CME106R,

        /// <summary>
        /// A wash trading account.
        /// </summary>
        Wash,

        /// <summary>
        /// A giveup trading account.
        /// </summary>
        Giveup,

        /// <summary>
        /// Standard forex account.
        /// </summary>
        StandardFX,

        /// <summary>
        /// Mini forex account.
        /// </summary>
        MiniFX,

        /// <summary>
        /// Equity account.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Equity,

        /// <summary>
        /// Universal account.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Universal,

        /// <summary>
        /// Micro forex account.
        /// </summary>
        MicroFX,

        // Other spellings of the types above.
        GiveUp = Giveup,
        Forex = StandardFX,
        FX = StandardFX,
        Future = House,
        PostAllocation = Wash,
        BD = Equity,

        // Further account types.
        Inventory = MicroFX + 1,
        FA,
        Master,
        ABMaster,
        SiblingForex,
        SpotCommodity,
        FuturesCFT,
        FuturesHREP,
        FuturesCOM,
        Castle,
        SavingsAccount,
        IB,
        NonTransaction
    }
}
