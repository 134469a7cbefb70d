/*
 * Enumerates two average-price limit modes. None and Limit are alternate names that share the
 * values of Standard and AveragePriceLimit.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public enum AvgPxLimitType
    {
        Standard,
        AveragePriceLimit,
        None = Standard,
        Limit = AveragePriceLimit
    }
}
