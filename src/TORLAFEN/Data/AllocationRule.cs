using System;
using System.ComponentModel;

namespace TORLAFEN.Data
{
    /// <summary>
    /// Represents algorithm used for allocation.
    /// </summary>
    [Serializable]
    public enum AllocationRule
    {
        /// <summary>
        /// Represents a fill allocation algorithm that will give fill preference to lowest priced bid and the lowest numbered account.
        /// </summary>
        LowestLowest = 0,

        /// <summary>
        /// Represents a fill allocation algorithm that will give fill preference to lowest priced bid and the highest numbered account.
        /// </summary>
        LowestHighest = 1,

        /// <summary>
        /// Represents a fill allocation algorithm that will give fill preference to lowest numbered account (and lowest-priced bid).
        /// </summary>
        LowAcctLowPrice = 2,

        /// <summary>
        /// Represents a fill allocation algorithm that will give fill preference to lowest numbered account (and highest-priced bid).
        /// </summary>
        LowAcctHighPrice = 3,

        /// <summary>
        /// Obsoleted. Please use LowAcctHighPrice.
        /// </summary>
        [Obsolete("Please use LowAcctHighPrice")]
        HighAcctLowPrice = 4,

        /// <summary>
        /// Obsoleted. Please use LowAcctLowPrice.
        /// </summary>
        [Obsolete("Please use LowAcctLowPrice")]
        HighAcctHighPrice = 5,

        /// <summary>
        /// Represents a fill allocation algorithm that will give fill preference to accounts according to the account priority list.
        /// </summary>
        APS = 6,

        /// <summary>
        /// Represents a fill allocation that indicates user allocation occurs after the trade is placed (Post Allocation).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PostAllocation = 1000,

        /// <summary>
        /// Represents a fill allocation that indicates user allocation occurs after the trade is placed (Post Allocation) that uses APS for sequencing allocation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PostAllocationAPS = 1001
    }
}
