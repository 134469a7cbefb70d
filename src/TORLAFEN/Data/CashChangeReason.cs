using System;
using System.ComponentModel;
using System.Linq;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public enum CashChangeReason
    {
        /// <summary>
        /// Unknown reason may be as ether fatal error or invalid input validation on trader input.
        /// </summary>
        [CashAdjustment(false), Description("Other")]
        Unknown = 0,

        /// <summary>
        /// Initialization reason indicates initialization of the starting cash balance. 
        /// </summary>
        Initialization = 1,

        /// <summary>
        /// Transfer reason reflects a fund transfer to or from the account.
        /// </summary>
        [CashAdjustment(false), Description("Funds Received")]
        Transfer = 2,

        /// <summary>
        /// Transfer fee reason indicates the transfer fee that is charged when funds are transfered between accounts.
        /// </summary>
        TransferFee = 3,

        /// <summary>
        /// Commissions reason represents the commissions changes to cash.
        /// </summary>
        [CashAdjustment(false)]
        Commissions = 4,

        /// <summary>
        /// PnL reason represents the profit and loss changes in cash.
        /// </summary>
        PnL = 5,

        /// <summary>
        /// Rollover reason represents a rollover cash adjustment. 
        /// </summary>
        Rollover = 6,

        /// <summary>
        /// Settlement update reason represents changes in cash due to clearing settlement price changes.
        /// </summary>
        SettlementUpdate = 7,

        /// <summary>
        /// Order placement reason represents cash adjustments as the result of order placement. 
        /// </summary>
        [CashAdjustment(true), Description("Trade Placement")]
        Adjustment = 8, 
        
        /// <summary>
        /// The explicit numbers are stored values, so existing members must keep their numbers.
        /// </summary>
        Reconcilliation = 9,
        
        /// <summary>
        /// Revert Order Adjustment reason represents this cashadjustment object is reverting the affect of an earlier OrderAdjustment. This could be due to Order being expired, or order getting modified. The Amount in this cash adjustment will have opposite sign from that of the original OrderAdjustment
        /// </summary>
        RevertedAdjustment = 10,
        
         /// <summary>
        /// AccountTransfer
        /// </summary>
        [CashAdjustment(false)]
        AccountTransfer = 11,

        /// <summary>
        /// Liquidation is marked as not being a cash adjustment.
        /// </summary>
        [CashAdjustment(false)]
        Liquidation = 12,
    }
}
