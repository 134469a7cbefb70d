/*
 * Enumerates command states. Accepted, Complete and Confirmed are all aliases of Executed.
 */
using System;

namespace TORLAFEN.Data
{
    [Serializable]
    public enum CommandState
    {
        Sent = 0,
        Executed,
        Failed,
        Accepted = Executed,
        Complete = Executed,
        Confirmed = Executed
    }
}
