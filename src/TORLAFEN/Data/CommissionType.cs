using System;

namespace TORLAFEN.Data
{
    /// <summary>
    /// Represents wether a contract uses an electronic or a pit commissioning strategy.
    /// </summary>
    [Serializable]
    public enum CommissionType
    {
        /// <summary>
        /// Represents electronic commissioning.
        /// </summary>
        Electronic = 0,

        /// <summary>
        /// Represents pit commissioning.
        /// </summary>
        Pit
    }
}
