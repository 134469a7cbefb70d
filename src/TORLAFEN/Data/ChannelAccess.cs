/*
 * Flags for read and write access. All equals Read combined with Write (1 | 2 = 3).
 */
using System;

namespace TORLAFEN.Data
{
    [Flags]
    public enum ChannelAccess
    {
        NoAccess,
        Read = 1,
        Write = 2,
        All = 3
    }
}
